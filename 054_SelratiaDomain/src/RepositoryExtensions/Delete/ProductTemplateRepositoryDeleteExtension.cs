/*
 * Marks product templates for deletion, saves them through the repository, then removes their
 * custom properties, reporting progress and logging the outcome. The single-template overload
 * wraps its argument in a one-element array and forwards to the list overload, which does all the
 * work. Marking runs in parallel, limited by the provider's degree of parallelism, before the one
 * SaveAsync call. Custom-property cleanup starts only after that save has returned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
    public static class ProductTemplateRepositoryDeleteExtension    {
    /// <summary>
    /// Forwards to the list overload. The array satisfies IList, so the behaviour and result are
    /// the same as deleting a one-item list.
    /// </summary>
    public static async Task<bool> DeleteAsync(this IProductTemplateRepository productTemplateRepository,
     ProductTemplate productTemplate,
     CancellationToken cancellationToken,
     IProgress<ProgressInformation> progress,
     IColibriLogger logger, IParallelOptionsProvider parallelOptionsProvider, IPropertyRepository propertyRepository)
    {
      return await productTemplateRepository.DeleteAsync(new[] { productTemplate }, cancellationToken, progress, logger, parallelOptionsProvider, propertyRepository).ConfigureAwait(false);
    }

    public static async Task<bool> DeleteAsync(this IProductTemplateRepository productTemplateRepository,
        IList<ProductTemplate> productTemplates,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation> progress,
        IColibriLogger logger, IParallelOptionsProvider parallelOptionsProvider, IPropertyRepository propertyRepository)
    {
      // progress may be null; the null-conditional operator then skips every report.
      progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3));


      try
      {
        ParallelOptions options = new ParallelOptions() { MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism() };
        // A ConcurrentBag is used because the parallel body adds from several threads at once. As
        // a result, the order of the list built from it need not match the input order.
        ConcurrentBag<ProductTemplate> readyForDeletion = new ConcurrentBag<ProductTemplate>();
        Parallel.ForEach(productTemplates, options, productTemplate =>
        {
          productTemplate.SetTrackingStateToDeleted();
          readyForDeletion.Add(productTemplate);
        });
        List<ProductTemplate> productTemplateList = readyForDeletion.ToList();
        int res = await productTemplateRepository.SaveAsync(productTemplateList, cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} product template(s) affected {1} row(s).", readyForDeletion.Count, res);

        progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 3));
        if (!await productTemplateRepository.DeleteCustomPropertiesAsync(propertyRepository, productTemplateList, cancellationToken, progress).ConfigureAwait(false))
        {
        logger.DebugFormat("Could not delete custom property(ies) of {0} ProductTemplate(s).", readyForDeletion.Count);
        }
        // Returns true whatever the saved row count, and even when custom-property cleanup fails,
        // which is only logged at debug level. Only a ColibriDbUpdateConcurrencyException yields
        // false; other exceptions reach the caller.
        return true;
      }
      catch (ColibriDbUpdateConcurrencyException e)
      {
       logger.ErrorFormat("Error during deletion of {0} product templates: {1}", productTemplates.Count, e);
        return false;
      }
    }
  }
}
