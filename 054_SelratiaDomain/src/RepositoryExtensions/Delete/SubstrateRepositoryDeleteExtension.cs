/*
 * Deletes substrates that are not referenced elsewhere, leaving the referenced ones untouched. It
 * first looks up which substrate oids are in use, then marks each unused, non-null substrate as
 * deleted in parallel and collects it. Only those collected substrates are saved and have their
 * custom properties deleted, with progress reported before the lookup and after the save. The
 * result is true when the save reports affected rows, and false for a zero count or a caught
 * concurrency exception.
 */
using Selratia.Localization.Abstractions;
using Selratia.Domain.Exceptions;
namespace Selratia.Domain.RepositoryExtensions.Delete;

using System.Collections.Concurrent;

using Abstractions.Factory;

using Interfaces.Persistence.Repositories;

using Interfaces.Services;

using DbEntities.SampleAggregate;

using Framework.Interfaces;


using global::Selratia.Domain.Constants;

using global::Selratia.Domain.Exceptions;


public static class SubstrateRepositoryDeleteExtension
{
    /// <summary>
    /// Unlike the sample delete path, the logger and the degree of parallelism come from the
    /// service locator, and used substrates are neither changed nor saved.
    /// </summary>
    public static async Task<bool> DeleteAsync(
        this ISubstrateRepository substrateRepository,
        IResultRepository resultRepository,
        IBrandRepository brandRepository,
        ISampleRepository sampleRepository,
        IPropertyRepository propertyRepository,
        IList<Substrate>       substrates,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation>?   progress)
    {
        var logger = ServiceLocator.ObjectFactory.CreateLogger(typeof(SubstrateRepositoryDeleteExtension));

        progress?.Report(
            new ProgressInformation(
                LiteralsResx.Deleting,
                ProgressInfoType.Ok,
                0,
                1,
                3));
        try
        {
            // One usage lookup over all substrate oids; a substrate whose oid is in this result is
            // kept.
            var used = await AbstractSampleRepositoryDeleteExtension.GetUsedSamplesAsync(
                                                 resultRepository,
                                                 brandRepository,
                                                 sampleRepository,
                                                 substrates.Select(i => i.Oid)
                                                           .ToArray(),
                                                 cancellationToken,
                                                 progress)
                                             .ConfigureAwait(false);


            // Limits the parallel loop below to the degree reported by the resolved
            // IParallelOptionsProvider.
            var parallelOptions = new ParallelOptions
                                  {
                                      MaxDegreeOfParallelism = ServiceLocator.ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism(),
                                  };


            // A concurrent bag because several loop iterations add to it at the same time; the
            // order of its contents is not fixed.
            var substratesThatCanBeDeleted = new ConcurrentBag<Substrate>();

            Parallel.ForEach(substrates, parallelOptions, substrate =>
                                                          {
                                                              // Null entries in the list are skipped and never
                                                              // reach the save.
                                                              if (substrate is null)
                                                              {
                                                                  return;
                                                              }

                                                              // A used substrate is only logged; it is not marked
                                                              // and not added, so the save below does not include
                                                              // it.
                                                              if (used.Contains(substrate.Oid))
                                                              {
                                                                  logger.DebugFormat("May not delete substrate '{0}' ({1}).", substrate.Name, substrate.Oid);
                                                              }
                                                              else
                                                              {
                                                                  substrate.SetTrackingStateToDeleted();
                                                                  substratesThatCanBeDeleted.Add(substrate);
                                                              }
                                                          });


            // The list is built once and given both to the save and to the custom property
            // deletion, so both see the same substrates.
            var substratesList = substratesThatCanBeDeleted.ToList();
            var rows = await substrateRepository.SaveAsync(substratesList, cancellationToken)
                                                .ConfigureAwait(false);

            logger.DebugFormat("Delete of {0} {2}(s) affected {1} row(s).", substratesThatCanBeDeleted.Count, rows, nameof(Substrate));

            // The second progress report is sent only after the save has returned.
            progress?.Report(
                new ProgressInformation(
                    LiteralsResx.Deleting,
                    ProgressInfoType.Ok,
                    0,
                    2,
                    3));

            // A failed custom property deletion is logged at debug level only and does not change
            // the result.
            if (!await substrateRepository.DeleteCustomPropertiesAsync(propertyRepository, substratesList, cancellationToken, progress)
                                          .ConfigureAwait(false))
            {
                logger.DebugFormat("Could not delete custom properties of {0} substrates.", substratesThatCanBeDeleted.Count);
            }

            // The result depends only on the save; for example, when every substrate is in use and
            // the save reports 0 rows, the result is false.
            return rows != 0;
        }

        catch (ColibriDbUpdateConcurrencyException e)
        {
            // Only a ColibriDbUpdateConcurrencyException is turned into false here; other
            // exceptions reach the caller.
            logger.Error("Could not delete substrates.", e);
            return false;
        }
    }

    /// <summary>
    /// Single-substrate form that passes a one-element list to the list overload and returns its
    /// result.
    /// </summary>
    public static async Task<bool> DeleteAsync(
        this ISubstrateRepository substrateRepository,
        IResultRepository resultRepository,
        IBrandRepository brandRepository,
        ISampleRepository sampleRepository,
        IPropertyRepository propertyRepository,
        Substrate         substrate,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation>?   progress)
    {
        return await substrateRepository.DeleteAsync(
                                            resultRepository,
                                            brandRepository,
                                            sampleRepository,
                                            propertyRepository,
                                            [substrate],
                                            cancellationToken,
                                            progress)
                                        .ConfigureAwait(false);
    }
}
