/*
 * Deletes a batch of results, then deletes the standards and samples those results point to. Each
 * result is checked by its own concurrently running task, which marks it deleted and collects its
 * target, physical and predicted sample keys into per-call sets. After all checks finish, the
 * marked results are saved in one call. The collected samples are then deleted in a fixed order:
 * target standards, predicted samples, physical samples. Last come the custom properties. The
 * returned flag reflects only the result save; failures in the sample and property steps are just
 * logged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
    public static class ResultRepositoryDeleteExtension
    {
        /// <summary>
        /// For example, three results that share one target sample key yield one key in the target
        /// set, so that standard is loaded and deleted once. An empty list starts no tasks, skips
        /// every step and returns true. Exceptions other than the concurrency exception caught
        /// below propagate to the caller.
        /// </summary>
        public static async Task<bool> DeleteAsync(this IResultRepository resultRepository, IList<Result> results, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            IColibriLogger logger = ObjectFactory.CreateLogger(typeof (ResultRepositoryDeleteExtension));

            ISampleRepository sampleRepository = ObjectFactory.Create<ISampleRepository>();
            IStandardRepository standardRepository = ObjectFactory.Create<IStandardRepository>();
            IMasterStandardRepository masterStandardRepository = ObjectFactory.Create<IMasterStandardRepository>();
            IParallelOptionsProvider parallelOptionsProvider = ObjectFactory.Create<IParallelOptionsProvider>();
            IBrandRepository brandRepository = ObjectFactory.Create<IBrandRepository>();
            IPropertyRepository propertyRepository = ObjectFactory.Create<IPropertyRepository>();

            try
            {
                bool success = true;
                ConcurrentBag<Result> resultsThatCanBeDeleted = new ConcurrentBag<Result>();

                HashSet<Guid> targetSampleOids = new HashSet<Guid>();
                HashSet<Guid> physicalSampleOids = new HashSet<Guid>();
                HashSet<Guid> predictedSampleOids = new HashSet<Guid>();
                
                List<Task> tasks = new List<Task>();
                foreach (Result result in results)
                {
                    // The tasks are started without being awaited one by one, so the checks can
                    // overlap. Their continuations may run on pool threads at the same time, which
                    // is why the sets are locked and the bag is concurrent.
                    tasks.Add(CheckForDeletionAsync(cancellationToken, progress, result, targetSampleOids, physicalSampleOids, predictedSampleOids, resultsThatCanBeDeleted));
                }
                // The sets and the bag must not be read before every check has finished, since any
                // check can still be adding to them.
                await Task.WhenAll(tasks).ConfigureAwait(false);
                // now all Results are marked as Delete
                List<Result> resultList = resultsThatCanBeDeleted.ToList();
                if (resultList.Count > 0)
                {
                    // Saving here persists the deleted tracking state set by each check. It has to
                    // happen before the sample deletions below.
                    int affectedRows = await resultRepository.SaveAsync(resultList, cancellationToken).ConfigureAwait(false);
                    logger.DebugFormat("Delete of {0} Result(s) affected {1} row(s).", resultsThatCanBeDeleted.Count, affectedRows);
                    // Zero affected rows marks the whole call as failed. The sample and property
                    // steps still run afterwards.
                    success &= affectedRows != 0;
                }

                // now we also have to delete related samples
                if (targetSampleOids.Count > 0)
                {
                    // Standards are loaded fresh by the collected keys. A failed delete only logs
                    // a warning and does not change the returned flag.
                    IList<Standard> targetSamples = await standardRepository.GetByOidsAsync(targetSampleOids, false, cancellationToken).ConfigureAwait(false);
                    if (!await standardRepository.DeleteAsync(sampleRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, targetSamples, cancellationToken, progress).ConfigureAwait(false))
                    {
                        logger.WarnFormat("We could not delete {0} TargetSample(s).", targetSamples.Count());
                    }
                }
                if (predictedSampleOids.Count > 0)
                {
                    // Predicted samples go through the same load-then-delete path as the standards
                    // and are also only warned about on failure.
                    IList<Sample> predictedSamples = await sampleRepository.GetByOidsAsync(predictedSampleOids, false, cancellationToken).ConfigureAwait(false);
                    if (!await sampleRepository.DeleteAsync(predictedSamples, logger, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false))
                    {
                        logger.WarnFormat("We could not delete {0} PredictedSample(s).", predictedSamples.Count());
                    }
                }

                // the physical samples are special: We delete a physical sample not explicetely (1 : 1-relationship) 
                // but there are some samples that are never deletable. We have to try to delete it anyway. - If it
                // fails, it isn't a problem.
                if (physicalSampleOids.Count > 0)
                {
                    // A failure here is logged at debug level only, matching the comment above
                    // that some physical samples cannot be deleted.
                    IList<Sample> physicalSamples = await sampleRepository.GetByOidsAsync(physicalSampleOids, false, cancellationToken).ConfigureAwait(false);
                    if (!await sampleRepository.DeleteAsync(physicalSamples, logger, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false))
                    {
                        logger.Debug("We could not delete PhysicalSample(s), but this is Ok.");
                    }
                }

                if (resultList.Count > 0)
                {
                    // Only results whose Sequence equals 1 are passed for custom property
                    // deletion, and this runs after all sample deletions.
                    if (!await resultRepository.DeleteCustomPropertiesAsync(propertyRepository, resultList.Where(x => x.Sequence == 1).ToList(), cancellationToken, progress).ConfigureAwait(false))
                    {
                        logger.Warn("Could not delete all custom properties of Result '{0}' ({1}).");
                    }
                }
                // This is true unless the result save affected no rows, whatever happened to the
                // samples and properties.
                return success;
            }
            catch (ColibriDbUpdateConcurrencyException ex)
            {
                // Any work already saved before this exception, such as the result save, is not
                // rolled back here.
                logger.Warn(ex);
                return false;
            }
        }

        /// <summary>
        /// These locks are static, so concurrent batch deletions contend on them even though each
        /// call has its own sets. HashSet itself is not thread-safe, so each set needs its lock.
        /// </summary>
        private static readonly object TargetSampleOidsLock = new object();
        private static readonly object PhysicalSampleOidsLock = new object();
        private static readonly object PredictedSampleOidsLock = new object();

        /// <summary>
        /// A result is queued for deletion only after every one of its sample keys has been
        /// recorded. A refused result leaves its samples untouched.
        /// </summary>
        private static async Task CheckForDeletionAsync(CancellationToken cancellationToken, IProgress<ProgressInformation> progress, Result result, HashSet<Guid> targetSampleOids, HashSet<Guid> physicalSampleOids, HashSet<Guid> predictedSampleOids, ConcurrentBag<Result> resultsThatCanBeDeleted)
        {
            IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ResultRepositoryDeleteExtension));
            // When this returns false, the result is neither marked deleted nor queued, and its
            // sample keys are not collected.
            if (!await result.IsDeleteAllowedAsync(cancellationToken, progress).ConfigureAwait(false))
            {
                logger.WarnFormat("We may not delete the Result '{0}' ({1}).", result.Name, result.Oid);
                return;
            }
            // The tracking state is changed on the passed-in instance itself, so the caller's
            // object reflects the deletion even before the save.
            result.SetTrackingStateToDeleted();
            result.Folder = null;

            // Each sample key is nullable; a result without one contributes nothing to that set.
            if (result.TargetSampleOid != null)
            {
                lock (TargetSampleOidsLock)
                {
                    targetSampleOids.Add(result.TargetSampleOid.Value);
                }
            }

            if (result.PhysicalSampleOid != null)
            {
                lock (PhysicalSampleOidsLock)
                {
                    physicalSampleOids.Add(result.PhysicalSampleOid.Value);
                }
            }

            if (result.PredictedSampleOid != null)
            {
                lock (PredictedSampleOidsLock)
                {
                    predictedSampleOids.Add(result.PredictedSampleOid.Value);
                }
            }

            // If the same result appears twice in the input, it is added to the bag twice, while
            // its sample keys collapse into single set entries.
            resultsThatCanBeDeleted.Add(result);
        }

        /// <summary>
        /// Wraps the single result in a one-element array so it follows exactly the batch path,
        /// including the sample cleanup.
        /// </summary>
        public static async Task<bool> DeleteAsync(this IResultRepository resultRepository, Result result, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            return await resultRepository.DeleteAsync(new[] {result}, cancellationToken, progress).ConfigureAwait(false);
        }

        private static async Task<bool> TryDeleteStandardSampleAsync(Result result, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            IColibriLogger logger = ObjectFactory.CreateLogger(typeof (ResultRepositoryDeleteExtension));
            IResultRepository resultRepository = ObjectFactory.Create<IResultRepository>();
            ISampleRepository sampleRepository = ObjectFactory.Create<ISampleRepository>();
            IStandardRepository standardRepository = ObjectFactory.Create<IStandardRepository>();
            ISubstrateRepository substrateRepository = ObjectFactory.Create<ISubstrateRepository>();
            IMasterStandardRepository masterStandardRepository = ObjectFactory.Create<IMasterStandardRepository>();
            IParallelOptionsProvider parallelOptionsProvider = ObjectFactory.Create<IParallelOptionsProvider>();
            IBrandRepository brandRepository = ObjectFactory.Create<IBrandRepository>();
            IPropertyRepository propertyRepository = ObjectFactory.Create<IPropertyRepository>();

            try
            {
                Standard standardSample = result.StandardSample;
                if (standardSample == null)
                {
                    // no standard sample -> success
                    return true;
                }
                SampleFilterSet filter = new SampleFilterSet();
                filter.AddPrimaryKeys(standardSample.Oid);

                IList<Sample> samples = await sampleRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
                Sample reloadedStandardSample = samples.First(); // there must be ONE and ONLY ONE instance

                int folderSampleCount = reloadedStandardSample.FolderSamples.Count;
                if (folderSampleCount > 0)
                {
                    logger.DebugFormat("StandardSample {0} is still used in {1} Folder(s). We are not allowed to delete it.", standardSample.Oid, folderSampleCount);
                    return false;
                }

                ResultFilterSet resultFilter = new ResultFilterSet();
                resultFilter.AddStandardSamplePks(standardSample.Oid);
                int resultCount = await resultRepository.CountAsync(resultFilter, cancellationToken).ConfigureAwait(false);
                if (resultCount > 1)
                {
                    logger.DebugFormat("StandardSample {0} is still used in {1} Result(s) (this means: more than 1). We are not allowed to delete it.", standardSample.Oid, resultCount);
                    return false;
                }

                int substrateUsageCount = await substrateRepository.CountAsync(new FilterSet(standardSample.Oid), cancellationToken).ConfigureAwait(false);
                if (substrateUsageCount != 0)
                {
                    // must be == 0
                    logger.DebugFormat("StandardSample {0} is used {1} time(s) as substrate. Veeeery strange. We are not allowed to delete it.", standardSample.Oid, substrateUsageCount);
                    return false;
                }

                int breakdownsCount = reloadedStandardSample.Breakdowns.Count;
                if (breakdownsCount > 0)
                {
                    logger.DebugFormat("StandardSample {0} is still used {1} time(s) as full-tone. We are not allowed to delete it.", standardSample.Oid, breakdownsCount);
                    return false;
                }

                // master standards, those can be touched by "a result"
                // so we check here, normally there should be a count of zero
                int masterStandardUsageCount = await masterStandardRepository.CountAsync(new SampleFilterSet(new[] { standardSample.Oid }), cancellationToken).ConfigureAwait(false);
                if (masterStandardUsageCount > 0)
                {
                    logger.DebugFormat("StandardSample {0} is still used {1} time(s) as master-standard. We are not allowed to delete it.", standardSample.Oid, masterStandardUsageCount);
                    return false;
                }

                if (!await standardRepository.DeleteAsync(sampleRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, standardSample, cancellationToken, progress).ConfigureAwait(false))
                {
                    logger.Debug("We could not delete StandardSample, that is not ok.");
                }
                return true;
            }
            catch (ColibriDbUpdateConcurrencyException ex)
            {
                logger.Warn(ex);
                return false;
            }
        }

        public static async Task<bool> IsDeleteAllowedAsync(this Result result, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            // The token is passed to Task.Run, so a token already cancelled makes the await throw.
            // That exception passes through Task.WhenAll and out of the batch DeleteAsync, since
            // only the concurrency exception is caught there.
            return await Task.Run(() => 
            {
                return true;
            }, cancellationToken).ConfigureAwait(false);
        }
    }
}
