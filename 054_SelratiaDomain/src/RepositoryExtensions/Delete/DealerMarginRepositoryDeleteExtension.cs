/*
 * Marks dealer margins as deleted in parallel and saves them in one call. Each margin first goes
 * through IsDeleteAllowed; refused margins are logged and left with their tracking state
 * untouched. They still stay in the list passed to SaveAsync. The result is true only if that save
 * affected rows, and a concurrency conflict is logged and returns false.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;


namespace Selratia.Domain.RepositoryExtensions.Delete
{
    public static class DealerMarginRepositoryDeleteExtension
    {
        /// <summary>
        /// Returns true if at least one row was affected. Returns false and logs the error on a concurrency conflict.
        /// </summary>
        /// <param name="dealerMarginRepository"></param>
        /// <param name="dealerMargins"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteAsync(this IDealerMarginRepository dealerMarginRepository, IList<DealerMargin> dealerMargins,
            CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            var logger = ObjectFactory.CreateLogger(typeof(DealerMarginRepositoryDeleteExtension ));
            
            try
            {
                // The degree of parallelism comes from the injected provider and caps the marking
                // loop only.
                var parallelOptions = new ParallelOptions
                {
                    MaxDegreeOfParallelism = ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism()
                };

                Parallel.ForEach(dealerMargins, parallelOptions, dealerMargin =>
                {
                    // Runs concurrently for each margin, so this check and the logger are called
                    // from several threads at once.
                    if (!dealerMargin.IsDeleteAllowed(cancellationToken, progress))
                    {
                        logger.DebugFormat("Delete of DealerMargin ({0}) not allowed.", dealerMargin.Oid);
                        return;
                    }

                    dealerMargin.SetTrackingStateToDeleted();
                });
                

                // The original list is saved, including any margins whose delete was refused
                // above.
                var cntChanged = await dealerMarginRepository.SaveAsync(dealerMargins, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} DealerMargin affected {1} row(s).", dealerMargins.Count, cntChanged);
                // Example: 4 margins marked and 4 rows affected returns true; 0 rows affected
                // returns false, with no early return for an empty list.
                var bSuccess = cntChanged != 0;
                return bSuccess;
            }
            catch (ColibriDbUpdateConcurrencyException e)
            {
                logger.Error("Could not delete DealerMargin!", e);
                return false;
            }
        }

        /// <summary>
        /// Returns true if at least one row was affected. Returns false and logs the error on a concurrency conflict.
        /// </summary>    /// <param name="dealerMarginRepository"></param>
        /// <param name="dealerMargin"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteAsync(this IDealerMarginRepository dealerMarginRepository, DealerMargin dealerMargin,
            CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            // Wraps the single margin in a one-element array and reuses the list overload.
            var res = await dealerMarginRepository.DeleteAsync(new[] {dealerMargin}, cancellationToken, progress).ConfigureAwait(false);
            return res;
        }


        /// <summary>
        /// Returns true for any margin and ignores its arguments, so the check in DeleteAsync never
        /// skips a margin.
        /// </summary>
        public static bool IsDeleteAllowed(this DealerMargin dealerMargin, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            return true;
        }
    }
}
