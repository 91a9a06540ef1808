/*
 * Deletes price lists by flagging each allowed list as Deleted in parallel and then saving the
 * whole input list. The single-item overload wraps its argument in an array and delegates to the
 * list overload. The result is true when SaveAsync reports any affected rows, and false when it
 * reports none or a ColibriDbUpdateConcurrencyException is caught.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PriceListRepositoryDeleteExtension
  {
    /// <summary>
    /// Unlike the other delete extensions here, no custom properties are removed.
    /// </summary>
    public static async Task<bool> DeleteAsync(
      this IPriceListRepository priceListRepository,
      IList<PriceList> priceLists,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress,
      IColibriLogger logger,
      IParallelOptionsProvider parallelOptionsProvider)
    {
      try
      {
        ParallelOptions parallelOptions = new ParallelOptions
        {
          MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism()
        };
        // The degree of parallelism comes from the provider. Lists that fail IsDeleteAllowed keep
        // their current tracking state.
        Parallel.ForEach(priceLists, parallelOptions, priceList =>
        {
          if (!IsDeleteAllowed(priceList))
          {
            logger.DebugFormat("Delete of PriceList ({0}) not allowed.", priceList.Oid);
          }
          else
          {
            priceList.SetTrackingStateToDeleted();
          }
        });



        // The full input list is saved, not only the flagged items, so any other pending state on
        // the lists is saved too.
        var affectedRows = await priceListRepository.SaveAsync(priceLists, cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} PriceList affected {1} row(s).", priceLists.Count, affectedRows);

        return affectedRows != 0;
      }
      catch (ColibriDbUpdateConcurrencyException ex)
      {
        logger.Error("Could not delete PriceList!", ex);
        return false;
      }
    }

    public static async Task<bool> DeleteAsync(
      this IPriceListRepository priceListRepository,
      PriceList priceList,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress,
      IColibriLogger logger,
      IParallelOptionsProvider parallelOptionsProvider)
    {
      return await priceListRepository.DeleteAsync(new PriceList[] { priceList }, cancellationToken, progress, logger, parallelOptionsProvider).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns true for every price list, so each list passed in gets flagged.
    /// </summary>
    public static bool IsDeleteAllowed(this PriceList priceList)
    {
      return true;
    }
  }
}
