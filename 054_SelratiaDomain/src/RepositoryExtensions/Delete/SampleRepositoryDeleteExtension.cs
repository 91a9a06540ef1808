/*
 * Deletes a mixed list of samples by first sorting each entry into master standards, standards or
 * plain samples, and skipping dependent standards with a debug message. Each group runs the same
 * sequence: look up which of its oids are still in use, mark the unused entities as deleted while
 * queueing the used ones, save the group, then delete its custom properties. After all three
 * groups, the queued used entities only have their folder removed and are saved again. The row
 * counts of every save are summed, and the method reports success when that sum is non-zero.
 */
using Selratia.Localization.Abstractions;
using Selratia.Domain.Exceptions;
namespace Selratia.Domain.RepositoryExtensions.Delete;

using System.Collections.Concurrent;


using Selratia.Domain.Interfaces.Persistence.Repositories;

using Selratia.Domain.Interfaces.Services;

using Selratia.Framework.Interfaces;


using DbEntities.SampleAggregate;

using Exceptions;


using global::Selratia.Domain.Constants;

public static class SampleRepositoryDeleteExtension
{
    /// <summary>
    /// Deletes what it can of the given samples and returns true when the combined saves report at
    /// least one affected row. Entities that are still in use are not deleted; they are detached
    /// from their folder instead. Only a ColibriDbUpdateConcurrencyException is caught and turned
    /// into false; any other exception reaches the caller.
    /// </summary>
    public static async Task<bool> DeleteAsync(
        this ISampleRepository sampleRepository,
        IList<Sample> samples,
        IColibriLogger    logger,
        IStandardRepository standardRepository,
        IMasterStandardRepository masterStandardRepository,
        IParallelOptionsProvider parallelOptionsProvider,
        IResultRepository resultRepository,
        IBrandRepository brandRepository,
        IPropertyRepository propertyRepository,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation>?   progress)
    {
        // Reports the Deleting progress entry before any lookup or save starts.
        progress?.Report(
            new ProgressInformation(
                LiteralsResx.Deleting,
                ProgressInfoType.Ok,
                0,
                1,
                3));
        try
        {
            // Running total of the rows reported by every SaveAsync call below; it decides the
            // return value.
            var affectedRows = 0;

            // Concurrent collections are needed because the Parallel.ForEach bodies below add to
            // them from several threads at once; a bag keeps no order.
            var realSamples = new ConcurrentBag<Sample>();
            var realStandards = new ConcurrentBag<Standard>();
            var realMasterStandards = new ConcurrentBag<MasterStandard>();
            // Collects the entities of every group that are still in use, so they can be handled
            // together after all deletions.
            var usedSamples = new ConcurrentQueue<Sample>();

            var parallelOptions = new ParallelOptions
                                  {
                                      MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism(),
                                  };
            // The type checks run in this order, so an entry matching more than one type lands in
            // the first matching branch; every other Sample falls through to the plain-sample
            // group.
            Parallel.ForEach(samples, parallelOptions, sample =>
                                                       {
                                                           if (sample is MasterStandard masterStandard)
                                                           {
                                                               realMasterStandards.Add(masterStandard);
                                                           }
                                                           else if (sample is DependentStandard dependent)
                                                           {
                                                               // A dependent standard is only logged and added to
                                                               // no group, so it is neither deleted nor counted.
                                                               logger.DebugFormat($"Cannot delete {nameof(DependentStandard)} '{{0}}' ({{1}}) directly, it has to be deleted via its {nameof(MasterStandard)} ({{2}}).",
                                                                                  dependent.Name,
                                                                                  dependent.Oid,
                                                                                  dependent.MasterSample?.Oid);
                                                           }

                                                           else if (sample is Standard standard)
                                                           {
                                                               realStandards.Add(standard);
                                                           }

                                                           else
                                                           {
                                                               realSamples.Add(sample);
                                                           }
                                                       });

            // Each group is processed only when it has members, so an empty group causes no lookup
            // and no save.
            if (realMasterStandards.Count > 0)
            {
                logger.DebugFormat("Try to delete {0} master standards.", realMasterStandards.Count);
                var masterStandardOids = realMasterStandards.Select(i => i.Oid).ToArray();
                // Asks for the oids among the master standards that are referenced elsewhere;
                // membership in this result decides delete versus keep below.
                var used = await AbstractSampleRepositoryDeleteExtension.GetUsedSamplesAsync(
                                              resultRepository,
                                              brandRepository,
                                              sampleRepository,
                                              masterStandardOids,
                                              cancellationToken,
                                              progress)
                                      .ConfigureAwait(false);

                // Reloads the master standards from their repository by oid; the reloaded
                // instances, not the passed ones, are modified and saved.
                var masterStandards = await masterStandardRepository.GetByOidsAsync(
                                                                        masterStandardOids,
                                                                        true,
                                                                        false,
                                                                        cancellationToken)
                                                                    .ConfigureAwait(false);

                // For an entry that is not in use, the substrate is cleared before it is marked
                // deleted; used entries stay unchanged and go to the shared queue.
                Parallel.ForEach(masterStandards, parallelOptions, masterStandard =>
                                                                   {
                                                                       if (used.Contains(masterStandard.Oid))
                                                                       {
                                                                           logger.DebugFormat($"{nameof(MasterStandard)} '{{0}} ({{1}}) is used elsewhere!'",
                                                                                              masterStandard.Name,
                                                                                              masterStandard.Oid);
                                                                           usedSamples.Enqueue(masterStandard);
                                                                       }

                                                                       else
                                                                       {
                                                                           masterStandard.SetSubstrate(null);
                                                                           masterStandard.SetTrackingStateToDeleted();
                                                                       }
                                                                   });

                var masterStandardsList = masterStandards.ToList();
                // The whole reloaded list is saved, used entries included, and the reported row
                // count is added to the total.
                var rows = await masterStandardRepository.SaveAsync(masterStandardsList, cancellationToken)
                                                         .ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} {2}(s) affected {1} row(s).", masterStandardsList.Count, rows, nameof(MasterStandard));
                affectedRows += rows;

                // Custom property deletion runs on the full list as well; a false result only
                // produces a warning and does not change the return value.
                if (!await sampleRepository
                          .DeleteCustomPropertiesAsync(propertyRepository,
                                                       masterStandardsList,
                                                       cancellationToken,
                                                       progress)
                          .ConfigureAwait(false))
                {
                    logger.Warn($"Could not delete all custom properties of {nameof(MasterStandard)}s.");
                }
            }


            if (realStandards.Count > 0)
            {
                logger.DebugFormat("Try to delete {0} standards.", realStandards.Count);
                // Despite its name this array holds the oids of the plain standards, used both for
                // the usage lookup and for the reload.
                var masterStandardOids = realStandards.Select(i => i.Oid).ToArray();
                var used = await AbstractSampleRepositoryDeleteExtension.GetUsedSamplesAsync(
                                              resultRepository,
                                              brandRepository,
                                              sampleRepository,
                                              masterStandardOids,
                                              cancellationToken,
                                              progress)
                                      .ConfigureAwait(false);

                var reloaded = await standardRepository.GetByOidsAsync(
                                                            masterStandardOids,
                                                            false,
                                                            cancellationToken)
                                                        .ConfigureAwait(false);

                // Gathers the oids of the whitebases referenced by the reloaded standards, so
                // their own usage can be checked.
                var oids = reloaded
                          .Where(s => s.Whitebase is not null)
                          .Select(s => s.Whitebase!.Oid)
                          .ToArray();

                // The second usage lookup runs only when at least one standard has a whitebase;
                // otherwise an empty collection makes every whitebase check below false.
                var usedWhitebases =
                    oids.Length > 0
                        ? await AbstractSampleRepositoryDeleteExtension.GetUsedSamplesAsync(
                                            resultRepository,
                                            brandRepository,
                                            sampleRepository,
                                            oids,
                                            cancellationToken,
                                            progress)
                                       .ConfigureAwait(false)
                        : [];

                Parallel.ForEach(reloaded, parallelOptions, standard =>
                                                            {
                                                                if (used.Contains(standard.Oid))
                                                                {
                                                                    logger.DebugFormat($"{nameof(Standard)} '{{0}} ({{1}}) is used elsewhere!'",
                                                                                       standard.Name,
                                                                                       standard.Oid);
                                                                    usedSamples.Enqueue(standard);
                                                                }

                                                                else
                                                                {
                                                                    standard.Substrate = null;

                                                                    // A whitebase is detached before its standard is
                                                                    // marked deleted only when the whitebase is itself
                                                                    // in use; an unused whitebase stays attached.
                                                                    if (standard.Whitebase is not null && usedWhitebases.Contains(standard.Whitebase.Oid))
                                                                    {
                                                                        standard.Whitebase = null; // if it is used we cannot delete it
                                                                    }

                                                                    standard.SetTrackingStateToDeleted();
                                                                }
                                                            });

                var standardsList = reloaded.ToList();
                var rows = await standardRepository.SaveAsync(standardsList, cancellationToken)
                                                   .ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} {2}(s) affected {1} row(s).", standardsList.Count, rows, nameof(Standard));

                affectedRows += rows;

                if (!await sampleRepository.DeleteCustomPropertiesAsync(propertyRepository, standardsList, cancellationToken, progress)
                                           .ConfigureAwait(false))
                {
                    logger.Warn("Could not delete all custom properties of standards.");
                }
            }

            if (realSamples.Count > 0)
            {
                logger.DebugFormat("Try to delete {0} samples.", realSamples.Count);
                // Plain samples are not reloaded; the instances from the caller are checked,
                // modified and saved directly.
                var used = await AbstractSampleRepositoryDeleteExtension.GetUsedSamplesAsync(
                                              resultRepository,
                                              brandRepository,
                                              sampleRepository,
                                              realSamples.Select(i => i.Oid).ToArray(),
                                              cancellationToken,
                                              progress)
                                      .ConfigureAwait(false);

                Parallel.ForEach(realSamples, parallelOptions, sample =>
                                                               {
                                                                   if (used.Contains(sample.Oid))
                                                                   {
                                                                       logger.DebugFormat($"{nameof(Standard)} '{{0}} ({{1}}) is used elsewhere!'",
                                                                                          sample.Name,
                                                                                          sample.Oid);
                                                                       usedSamples.Enqueue(sample);
                                                                   }

                                                                   else
                                                                   {
                                                                       // Unused samples lose their substrate and are marked
                                                                       // deleted, as in the other groups.
                                                                       sample.Substrate = null;
                                                                       sample.SetTrackingStateToDeleted();
                                                                   }
                                                               });
                // Like the other groups, every sample of the group is passed to SaveAsync, whether
                // it was marked deleted or not.
                var rows = await sampleRepository.SaveAsync(realSamples.ToList(), cancellationToken)
                                                 .ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} {2}(s) affected {1} row(s).", realSamples.Count, rows, nameof(Sample));

                affectedRows += rows;

                if (!await sampleRepository.DeleteCustomPropertiesAsync(propertyRepository, realSamples.ToList(), cancellationToken, progress)
                                           .ConfigureAwait(false))
                {
                    logger.Warn("Could not delete all custom properties of samples.");
                }
            }

            // Snapshot of the queue, taken after all three groups, holding every entity that was
            // found to be in use.
            var used2 = usedSamples.ToArray();

            foreach (var sample in used2)
            {
                logger.DebugFormat("Removing folder from used sample '{0}' ({1}).", sample.Name, sample.Oid);
                // Used entities are kept but detached from their folder, which is the only change
                // made to them here.
                sample.RemoveFolder();
            }

            // This save always runs, even with an empty array, and its rows join the total; for
            // example a master standard save of 1 row plus this save of 1 row gives a total of 2
            // and a result of true.
            var rows2 = await sampleRepository.SaveAsync(used2, cancellationToken);
            affectedRows += rows2;

            logger.DebugFormat("Totally {0} row(s) affected.", affectedRows);

            // True when at least one save reported a change; for example, if every save reports 0
            // rows, the result is false.
            return affectedRows != 0;
        }
        catch (ColibriDbUpdateConcurrencyException e)
        {
            // Logs the concurrency failure and returns false, discarding the rows already counted.
            logger.Error($"Error during delete of {nameof(Sample)}!", e);
            return false;
        }
    }

    /// <summary>
    /// Single-sample form that wraps the sample in a one-element collection and delegates to the
    /// list overload, so it gets the same grouping, usage checks and result.
    /// </summary>
    public static async Task<bool> DeleteAsync(
        this ISampleRepository sampleRepository,
        Sample            sample,
        IColibriLogger    logger,
        IStandardRepository standardRepository,
        IMasterStandardRepository masterStandardRepository,
        IParallelOptionsProvider parallelOptionsProvider,
        IResultRepository resultRepository,
        IBrandRepository brandRepository,
        IPropertyRepository propertyRepository,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation>?   progress)
    {
        return await sampleRepository.DeleteAsync(
                                         [sample],
                                         logger,
                                         standardRepository,
                                         masterStandardRepository,
                                         parallelOptionsProvider,
                                         resultRepository,
                                         brandRepository,
                                         propertyRepository,
                                         cancellationToken,
                                         progress)
                                     .ConfigureAwait(false);
    }
}
