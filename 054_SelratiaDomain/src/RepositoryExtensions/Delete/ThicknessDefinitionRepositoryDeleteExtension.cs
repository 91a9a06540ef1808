/*
 * Deletes thickness definitions through their repository. Each item is marked deleted, the batch
 * is saved, and then the items' custom properties are removed through the property repository. The
 * single-item overload wraps its argument in a list and defers to the list overload, so both share
 * one path and result.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using System.Collections.Concurrent;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
    public static class ThicknessDefinitionRepositoryDeleteExtension
    {
        public static async Task<bool> DeleteAsync(this IThicknessDefinitionRepository thicknessDefinitionRepository,
        ThicknessDefinition thicknessDefinition, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            return await DeleteAsync(thicknessDefinitionRepository, new List<ThicknessDefinition> { thicknessDefinition },
            cancellationToken, progress).ConfigureAwait(false);

        }

        public static async Task<bool> DeleteAsync(this IThicknessDefinitionRepository thicknessDefinitionRepository,
        IList<ThicknessDefinition> thicknessDefinitions, CancellationToken cancellationToken,
        IProgress<ProgressInformation> progress)
        {
            // The logger and property repository are resolved per call from the service locator
            // rather than passed in.
            IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ThicknessDefinitionRepositoryDeleteExtension));
            IPropertyRepository propertyRepository = ObjectFactory.Create<IPropertyRepository>();

            try
            {
                ParallelOptions parallelOptions = new ParallelOptions
                {
                    MaxDegreeOfParallelism = ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism()
                };
                ConcurrentBag<ThicknessDefinition> readyForDeletion = new ConcurrentBag<ThicknessDefinition>();

                // Marking runs in parallel, capped by the configured degree. The ConcurrentBag
                // collects items safely across threads but does not keep input order, so the saved
                // list may be ordered differently.
                Parallel.ForEach(thicknessDefinitions, parallelOptions, (ThicknessDefinition thicknessDefinition) =>
            {
                thicknessDefinition.SetTrackingStateToDeleted();
                readyForDeletion.Add(thicknessDefinition);
            });

                List<ThicknessDefinition> thicknessDefinitionsList = readyForDeletion.ToList();
                // Nothing is written until every item is marked, so the save sees the whole batch
                // in deleted state.
                int affectedRows = await thicknessDefinitionRepository.SaveAsync(thicknessDefinitionsList, cancellationToken)
                                                                            .ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} thicknessDefinition(s) affected {1} row(s).", readyForDeletion.Count,
                                    affectedRows);

                bool success = await thicknessDefinitionRepository.DeleteCustomPropertiesAsync(propertyRepository,
                                                                                                thicknessDefinitionsList,
                                                                                                cancellationToken, progress).ConfigureAwait(false);

                // A failed custom-property cleanup is only logged; the method still reports
                // success because the entities were already saved as deleted.
                if (!success)
                {
                    logger.DebugFormat("Could not delete custom property(ies) of {0} ThicknessDefinition(s).", readyForDeletion.Count);
                }

                return true;
            }

            catch (ColibriDbUpdateConcurrencyException ex)
            {
                // Only concurrency conflicts are turned into false. Any other exception from
                // marking, saving or property cleanup propagates to the caller.
                logger.ErrorFormat("Error during deletion of {0} product templates: {1}", thicknessDefinitions.Count, ex);
                return false;
            }
        }
    }
}
