/*
 * Keeps one label per user group through a label repository. SaveLabelAsync loads the group's
 * label rows by OID. A single row is updated in place unless it already holds the chosen label.
 * Several rows are all marked deleted and saved, and then one new row is inserted. With no rows it
 * inserts straight away. GetLabelAsync returns the first stored label, or the enum's default when
 * there is none.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;

namespace Selratia.Database
{
  public class SelratiaUserGroupService
  {
    public SelratiaUserGroupService(IColibriUserGroupLabelRepository selratiaUserGroupLabelRepository, IColibriLogger logger)
    {
      _selratiaUserGroupLabelRepository = selratiaUserGroupLabelRepository;
      _logger = logger;
    }

    public async Task SaveLabelAsync(
      Guid selratiaUserGroupOid,
      ColibriUserGroupLabelType selectedLabel,
      CancellationToken ct = default)
    {
      var filterSet = new ColibriUserGroupLabelFilterSet();
      filterSet.AddColibriUserGroupOid(selratiaUserGroupOid);
      
      var existingLabelGroups = await _selratiaUserGroupLabelRepository
        .GetByFilterAsync(filterSet, ct).ConfigureAwait(false);

      // The update path runs only when exactly one row exists.
      if (existingLabelGroups.Count == 1)
      {
        // Returns without writing when the label already matches, so saving the same choice again
        // costs only the query.
        if (existingLabelGroups[0].Label == selectedLabel)
        {
          _logger.Debug("Already same label.");
          
          return;
        }
        
        existingLabelGroups[0].Label = selectedLabel;

        var numberOfLabelsRowsSaved = await _selratiaUserGroupLabelRepository
          .SaveAsync(existingLabelGroups[0], ct).ConfigureAwait(false);
        
        _logger.DebugFormat("Label row saved: {0}", numberOfLabelsRowsSaved);
        
        return;
      }

      // All rows for the group are removed before the insert below, which leaves a single row for
      // the group.
      if (existingLabelGroups.Count > 1)
      {
        foreach (var existingLabelGroup in existingLabelGroups)
        {
          existingLabelGroup.SetTrackingStateToDeleted();
        }

        var numberOfLabelsRowsDeleted = await _selratiaUserGroupLabelRepository
          .SaveAsync(existingLabelGroups, ct).ConfigureAwait(false);
        
        _logger.DebugFormat("Label rows deleted: {0}", numberOfLabelsRowsDeleted);
      }
    
      // Reached with no existing row, or after several rows were deleted.
      var labelGroup = new ColibriUserGroupLabel()
      {
        ColibriUserGroupOid = selratiaUserGroupOid,
        Label = selectedLabel
      };
      
      // The returned row count is only logged.
      var numberOfNewLabelsRowsSaved = Task.Run(() => _selratiaUserGroupLabelRepository.SaveAsync(labelGroup, ct), ct).Result;
      
      _logger.DebugFormat("Label rows saved: {0}", numberOfNewLabelsRowsSaved);
    }

    public async Task<ColibriUserGroupLabelType> GetLabelAsync(Guid selratiaUserGroupOid,
      CancellationToken ct = default)
    {
      var filterSet = new ColibriUserGroupLabelFilterSet();
      filterSet.AddColibriUserGroupOid(selratiaUserGroupOid);
      
      var labelGroups = await _selratiaUserGroupLabelRepository
        .GetByFilterAsync(filterSet, ct).ConfigureAwait(false);

      // A null result or an empty list gives the enum's default value; with several rows, the
      // first one in the repository's order wins.
      return labelGroups?.FirstOrDefault()?.Label ?? default;
    }
    
    private readonly IColibriUserGroupLabelRepository _selratiaUserGroupLabelRepository;
    private readonly IColibriLogger _logger;
  }
}
