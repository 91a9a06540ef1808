/*
 * Deletes patches charts by checking each chart concurrently, saving those flagged as Deleted, and
 * then removing their custom properties. Charts that pass the check are collected in a concurrent
 * bag that the check tasks share. The single-item overload wraps its chart in a one-element array
 * and delegates to the list overload. A caught ColibriDbUpdateConcurrencyException returns false;
 * otherwise the result depends on the saved row count.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PatchesChartRepositoryDeleteExtension
  {
    /// <summary>
    /// There is no emptiness check. An empty list starts no tasks, and an empty list is still
    /// passed to SaveAsync.
    /// </summary>
    public static async Task<bool> DeleteAsync(
      this IPatchesChartRepository patchesChartRepository,
      IList<PatchesChart> patchesCharts,
      IColibriLogger logger,
      IPropertyRepository propertyRepository,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      try
      {
        // Progress is reported once, at the start.
        progress?.Report(new ProgressInformation(LiteralsResx.DeletingColorCharts));

        var patchesChartsThatCanBeDeleted = new ConcurrentBag<PatchesChart>();

        var tasks = new List<Task>();
        // All check tasks are created first and awaited together. The bag is filled from whichever
        // threads finish the checks.
        foreach (var patchesChart in patchesCharts)
        {
          //Check if PatchesChart can be deleted. Multithreaded check to reduce execution time.
          tasks.Add(CheckDeletionAsync(logger, cancellationToken, progress, patchesChart, patchesChartsThatCanBeDeleted));
        }        

        //Wait for all tasks to be completed
        await Task.WhenAll(tasks).ConfigureAwait(false);

        //Save all patches charts that can be deleted
        var patchesChartsThatCanBeDelectedAsList = patchesChartsThatCanBeDeleted.ToList();
        // The bag is copied to a list once, and the same list is used both for the save and for
        // the custom property removal.
        int affectedRows = await patchesChartRepository.SaveAsync(patchesChartsThatCanBeDelectedAsList, cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} PatchesChart(s) affected {1} row(s).", patchesChartsThatCanBeDeleted.Count, affectedRows);


        // This runs after the save, so a concurrency exception during the save leaves the
        // properties in place. A failure here only logs a warning.
        if (!await patchesChartRepository.DeleteCustomPropertiesAsync(propertyRepository, patchesChartsThatCanBeDelectedAsList, cancellationToken, progress).ConfigureAwait(false))
          logger.Warn("Could not delete all custom properties.");

        // For example, two charts with SaveAsync returning 2 give true, and a return of 0 gives
        // false.
        return affectedRows != 0;
      }
      catch (ColibriDbUpdateConcurrencyException ex)
      {
        logger.Error("Could not delete patches charts!", ex);
        return false;
      }
    }

    /// <summary>
    /// Charts that fail the check are logged at debug level and never reach the bag, so they are
    /// not saved.
    /// </summary>
    private static async Task CheckDeletionAsync(IColibriLogger logger, CancellationToken cancellationToken, IProgress<ProgressInformation> progress, PatchesChart patchesChart, ConcurrentBag<PatchesChart> patchesChartsThatCanBeDeleted)
    {
      //Check if color chart can be deleted. Multithreaded check to reduce execution time.
      bool canDelete = await patchesChart.IsDeleteAllowedAsync(cancellationToken, progress).ConfigureAwait(false);
      if (!canDelete)
      {
        logger.DebugFormat("May not delete PatchesChart '{0}' ({1}).", patchesChart.Name, patchesChart.Oid);
      }
      else
      {
        // The chart is flagged before it is added, so every chart in the bag is already marked
        // Deleted when it is saved.
        patchesChart.SetTrackingStateToDeleted();
        patchesChartsThatCanBeDeleted.Add(patchesChart);
      }
    }

    public static async Task<bool> DeleteAsync(
      this IPatchesChartRepository patchesChartRepository,
      PatchesChart patchesChart,
      IColibriLogger logger,
      IPropertyRepository propertyRepository,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      return await patchesChartRepository.DeleteAsync(new PatchesChart[1]
      {
        patchesChart
      }, logger, propertyRepository, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns true for each chart, but a token that is already cancelled makes the await throw.
    /// </summary>
    private static async Task<bool> IsDeleteAllowedAsync(this PatchesChart patchesChart, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
      return await Task.Run(() =>
      {
        return true;

      }, cancellationToken);
    }
  }
}
