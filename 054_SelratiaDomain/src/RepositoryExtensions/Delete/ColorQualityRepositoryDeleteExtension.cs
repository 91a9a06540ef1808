/*
 * Deletes color qualities chunk by chunk, together with the job sequences, job conditions and
 * custom properties they own. For each chunk it gathers the child oids, reloads those children
 * through their own repositories, marks them deleted and saves them. It then deletes the chunk's
 * custom properties, empties the color qualities' collections and target, and saves the color
 * qualities as deleted. A single running row count across every save decides the boolean result.
 * Only ColibriDbUpdateConcurrencyException is caught; it stops the remaining chunks, while saves
 * already done for earlier chunks have run.
 */
using Selratia.Domain.Exceptions;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class ColorQualityRepositoryDeleteExtension
{
    /// <summary>
    /// Size passed to SplitInChunks; each loop pass loads and saves the children and color
    /// qualities of one chunk only.
    /// </summary>
    private const int ChunkSize = 20;

    /// <summary>
    /// Returns true if at least one row was affected. Returns false and logs the error on a concurrency conflict.
    /// </summary>
    /// <param name="colorQualityRepository"></param>
    /// <param name="colorQualities"></param>
    /// <returns></returns>
    public static async Task<bool> DeleteAsync(this IColorQualityRepository colorQualityRepository, IList<ColorQuality> colorQualities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // Logger and property repository are resolved once per call and shared by every chunk.
        var logger = Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger(typeof(ColorQualityRepositoryDeleteExtension));
        var propertyRepository = Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IPropertyRepository>();
            
        try
        {
            // Running total across all chunks and all entity kinds, not only color quality rows.
            var res = 0;
            var colorQualityChunks = colorQualities.SplitInChunks(ChunkSize).ToList();
            logger.DebugFormat("Trying to delete {0} entities.", colorQualities.Count);
            var counter = 0;
            //NOTE:
            //Stay in the foreach loop! Do NOT try to delete all ColorQualityEntities by calling this.SaveAsync(colorQualities...) or
            //else it could end up in a deadlock.
            foreach (var colorQualityChunk in colorQualityChunks)
            {
                // Reported once per chunk before its work starts; counter is the chunk number,
                // while the total passed is the entity count plus one.
                progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, ++counter, colorQualities.Count + 1));
                //Gather all jobsequence oids first so that we can delete them later on
                var conditionOids = new HashSet<Guid>();
                // Hash sets drop oids shared by several color qualities, so each child is loaded
                // and deleted once.
                var jobSequenceOids = new HashSet<Guid>();
                var colorQualityChunkList = colorQualityChunk.ToList();
                foreach (var colorQuality in colorQualityChunkList)
                {
                    jobSequenceOids.UnionWith(colorQuality.JobSequences.Select(s => s.Oid));
                    conditionOids.UnionWith(colorQuality.Conditions.Select(s => s.Oid));
                }
                    
                //Delete all jobsequences
                var jobSequenceFilterSet = new JobSequenceFilterSet(jobSequenceOids);
                // Children are reloaded by oid through the filter set, and the reloaded instances
                // are the ones marked deleted and saved, not the objects held in the color
                // qualities' collections.
                var sequencesReloaded = await JobSequenceRepository().GetByFilterAsync(jobSequenceFilterSet, cancellationToken).ConfigureAwait(false);
                foreach (var jobSequence in sequencesReloaded)
                {
                    jobSequence.SetTrackingStateToDeleted();
                }

                // Job sequences are saved as deleted before the conditions and before the color
                // qualities themselves.
                var jobSequencesDeleted = await JobSequenceRepository().SaveAsync(sequencesReloaded, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} JobSequences affected {1} row(s).", sequencesReloaded.Count, jobSequencesDeleted);
                res += jobSequencesDeleted;

                //Delete all conditions
                var jobConditionFilterSet = new JobConditionFilterSet(conditionOids);
                var conditions = await JobConditionRepository().GetByFilterAsync(jobConditionFilterSet, cancellationToken).ConfigureAwait(false);
                foreach (var condition in conditions)
                {
                    condition.SetTrackingStateToDeleted();
                }

                var jobConditionsDeleted = await JobConditionRepository().SaveAsync(conditions, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} JobConditions affected {1} row(s).", conditions.Count, jobConditionsDeleted);
                res += jobConditionsDeleted;
                // Custom properties are deleted before the references to them are cleared below; a
                // false result only leads to the warning further down and does not stop the chunk.
                var bDeleteCustomProperties = await colorQualityRepository.DeleteCustomPropertiesAsync(propertyRepository, colorQualityChunkList, cancellationToken, progress).ConfigureAwait(false);

                //Deassign the custom property lists, otherwise the colorqualities would still have a reference of the 
                //custom properties that are going to be deleted.
                foreach (var colorQuality in colorQualityChunkList)
                {
                    colorQuality.DomainCustomProperties.Clear();
                    colorQuality.Properties.ClearIKnowWhatIAmDoing();
                }

                if (!bDeleteCustomProperties)
                {
                    logger.Warn("Could not delete all custom properties.");
                }
            
                foreach (var colorQuality in colorQualityChunkList)
                {
                    // Collections and the target are emptied before the tracking state is set, so
                    // the color qualities no longer reference the children already deleted above.
                    colorQuality.Properties.ClearIKnowWhatIAmDoing();
                    colorQuality.JobSequences.ClearIKnowWhatIAmDoing();
                    colorQuality.Conditions.ClearIKnowWhatIAmDoing();
                    colorQuality.JobEvaluations.ClearIKnowWhatIAmDoing();
                    colorQuality.SetTarget(null);
                    colorQuality.SetTrackingStateToDeleted();
                }

                var cntDeleted = res;
                // Example: chunk one deletes 3 sequences, 2 conditions and 20 color qualities,
                // giving 25; chunk two adds its rows on top of that.
                cntDeleted += await colorQualityRepository.SaveAsync(colorQualityChunkList, cancellationToken).ConfigureAwait(false);
                res = cntDeleted;

                // The logged row count is the running total from res, not only this chunk's color
                // quality rows.
                logger.DebugFormat("Delete of {0} ColorQuality affected {1} row(s).", colorQualityChunkList.Count, res);
            }

            // True if any save in any chunk affected at least one row.
            return res != 0;
        }
        catch (ColibriDbUpdateConcurrencyException e)
        {
            // Other exception types are not caught here and propagate to the caller.
            logger.Error("Could not delete ColorQualities!", e);
            return false;
        }
    }

    /// <summary>
    /// Returns true if at least one row was affected. Returns false and logs the error on a concurrency conflict.
    /// </summary>    /// <param name="colorQualityRepository"></param>
    /// <param name="colorQuality"></param>
    /// <returns></returns>
    public static async Task<bool> DeleteAsync(this IColorQualityRepository colorQualityRepository, ColorQuality colorQuality, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // Wraps the single entity in a one-element array so it goes through the same chunked path.
        var res = await colorQualityRepository.DeleteAsync(new[] { colorQuality }, cancellationToken, progress).ConfigureAwait(false);
        return res;
    }

    /// <summary>
    /// Resolved from the object factory at each call; the loop calls it twice per chunk, once to
    /// load and once to save.
    /// </summary>
    private static IJobSequenceRepository JobSequenceRepository()
    {
        return Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IJobSequenceRepository>();
    }

    private static IJobConditionRepository JobConditionRepository()
    {
        return Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IJobConditionRepository>();
    }
}
