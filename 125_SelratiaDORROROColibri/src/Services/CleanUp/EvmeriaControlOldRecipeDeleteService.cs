/*
 * Deletes recipes created automatically for the configured Evmeria Control user once they pass a
 * given age, at most once every six hours. The time of the last round is kept as an
 * invariant-culture string in a Status record with a fixed Oid. DeleteOldRecipesAsync reads that
 * time first and skips the round if it is too recent. Otherwise it selects the user's results by
 * modification date, keeps those whose Memo carries the auto-created marker, loads the matching
 * recipes and deletes them group by group. The new round time is written back only after all
 * groups have been processed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.DORRORO.Colibri.Domain.Constants;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;

namespace Selratia.DORRORO.Colibri.Services.CleanUp
{
    public class EvmeriaControlOldRecipeDeleteService : IEvmeriaControlOldRecipeDeleteService
    {
        private readonly IRecipeRepository recipeRepository;
        private readonly IResultRepository resultRepository;
        private readonly IStatusRepository statusRepository;
        private readonly IStandardRepository standardRepository;
        private readonly IMasterStandardRepository masterStandardRepository;
        private readonly IParallelOptionsProvider parallelOptionsProvider;
        private readonly ISampleRepository sampleRepository;
        private readonly IBrandRepository brandRepository;
        private readonly IPropertyRepository propertyRepository;

        private readonly IColibriLoggerSingleton logger;

        private readonly IEvmeriaControlConfig config;

        public EvmeriaControlOldRecipeDeleteService(IRecipeRepository recipeRepository, IColibriLoggerSingleton logger, IEvmeriaControlConfig config, IResultRepository resultRepository, IStatusRepository statusRepository, IStandardRepository standardRepository, ISampleRepository sampleRepository, IMasterStandardRepository masterStandardRepository, IParallelOptionsProvider parallelOptionsProvider, IBrandRepository brandRepository, IPropertyRepository propertyRepository)
        {
            this.recipeRepository = recipeRepository;
            this.logger = logger;
            this.config = config;
            this.resultRepository = resultRepository;
            this.statusRepository = statusRepository;
            this.standardRepository = standardRepository;
            this.sampleRepository = sampleRepository;
            this.masterStandardRepository = masterStandardRepository;
            this.parallelOptionsProvider = parallelOptionsProvider;
            this.brandRepository = brandRepository;
            this.propertyRepository = propertyRepository;
        }

        /// <summary>
        /// olderThan is measured against each result's modification date in UTC. Errors inside one
        /// group are logged and do not stop the remaining groups.
        /// </summary>
        public async Task DeleteOldRecipesAsync(TimeSpan olderThan, IProgress<ProgressInformation> progress, CancellationToken ct = default)
        {
            // If no timestamp is stored, or it cannot be parsed, the earliest time is returned, so
            // the first run goes on, deletes and records its time. If reading fails, the current
            // time is returned and this round is skipped.
            var lastRound = await GetLastTimeWhenDeletionWasTriggeredAsync(ct).ConfigureAwait(false);

            var timeSinceDeletionIsToRecent = DateTime.UtcNow - lastRound; 
            
            // Example: a last round at 08:00 UTC and a current time of 12:00 UTC give 4 hours,
            // which is below 6, so nothing happens. DateTime.MinValue from a missing timestamp
            // gives a span far above 6 hours, so the round runs.
            if(timeSinceDeletionIsToRecent < TimeSpan.FromHours(6))
            {
                logger.DebugFormat($"The last time we deleted the automatically created recipes was at '{lastRound}', so we don't do it now.");
                return;
            }

            // Only the third value, the user name, is used here, and every other output is
            // discarded.
            config.GetFromConfig(out var _, out _, out var evmeriaControlUserName, out var _, out _, out _,
                out _, out _, out _, out _);
            // Without a configured user nothing is deleted and no timestamp is written, so the
            // next call checks again.
            if (string.IsNullOrWhiteSpace(evmeriaControlUserName))
            {
                return;
            }
            
            var filterModel = new ResultFilterSet();
            var deleteResultsOlderThan = DateTime.UtcNow - olderThan;
            logger.DebugFormat($"We will try to delete the recipes from user '{evmeriaControlUserName}' that are older than '{deleteResultsOlderThan}'.");
            // Example: with olderThan set to 30 days, only results last modified more than 30 days
            // before now qualify.
            filterModel.ModificationDateBefore = deleteResultsOlderThan; 
            filterModel.AddColibriUserId(evmeriaControlUserName);
            filterModel.ForNavigation = true; 
            
            var resultsOnlyWithId = await resultRepository.GetByFilterAsync(filterModel, ct).ConfigureAwait(false);
            // Only results whose Memo contains the marker qualify, so results with a null Memo are
            // never deleted. The HashSet drops duplicate Oids before the recipe lookup.
            var resultsIds = new HashSet<Guid>(resultsOnlyWithId.Where(i => i.Memo != null && i.Memo.Contains("|AutoCreatedTempRecipeWithRestrictedLifeTime|")).Select(i => i.Oid));
            var recipesToDelete = await recipeRepository.GetByFilterAsync(new ResultFilterSet(resultsIds), ct).ConfigureAwait(false);
            
            logger.DebugFormat($"Found '{recipesToDelete.Count}' recipes to delete because they are too old.");
            // An empty match returns before the timestamp is written, so the six-hour wait does
            // not start and the next call queries again.
            if (recipesToDelete.Count == 0)
            {
                return;
            }
            
            // Recipes are handled in the groups produced by SplitInChunks(5). Each group has its
            // own try block, so one failing group does not stop the others.
            var chunks = recipesToDelete.SplitInChunks(5).ToList();
            foreach (var recipeChunk in chunks)
            {
                var recipeChunkToBeDeleted = new List<Recipe>();
                try
                {
                    foreach (var recipeToDelete in recipeChunk)
                    {
                        // Null recipes and recipes without a last result are skipped silently,
                        // because the user check below needs that result.
                        if(recipeToDelete?.LastSequenceResult == null)
                            continue;
                        
                        // This is a second check on top of the query filter: the result's user
                        // must contain the configured name as a substring. A mismatch is logged as
                        // a warning and the recipe is left in place.
                        if (string.IsNullOrWhiteSpace(recipeToDelete.LastSequenceResult.ColibriUser) || !recipeToDelete.LastSequenceResult.ColibriUser.Contains(evmeriaControlUserName))
                        {
                            logger.WarnFormat($"Recipe '{recipeToDelete.Oid}' ({recipeToDelete.Name}) does not have the correct user-name ({recipeToDelete.LastSequenceResult.ColibriUser}), so we will not delete it. This means we have a problem with the filter mechanism.");
                            continue;
                        }
                        
                        logger.DebugFormat($"Will delete recipe '{recipeToDelete.Oid}' ({recipeToDelete.Name}) because it is too old.");
                        recipeChunkToBeDeleted.Add(recipeToDelete);
                    }
                    
                    if(recipeChunkToBeDeleted.Count == 0)
                        continue;
                    
                    // Deletes the whole group in one repository call and hands it the logger, the
                    // other repositories, the token and progress. A false result is only logged.
                    var deletingResult = await recipeRepository.DeleteAsync(recipeChunkToBeDeleted, logger, sampleRepository, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, ct, progress).ConfigureAwait(false);
                    if (deletingResult)
                    {
                        logger.DebugFormat($"Successfully deleted '{recipeChunkToBeDeleted.Count}' recipes that were too old.");
                    }
                    else
                    {
                        logger.DebugFormat($"Deletion failed for some recipes that were too old.");
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Could not delete the old recipes of this group.", e);
                }
            }

            logger.Debug("Finished round for deleting old recipes.");

            // The time is recorded even when some groups failed, so recipes that could not be
            // deleted wait for the next round six hours later.
            var setSuccessful = await SetLastTimeWhenDeletionWasTriggeredAsync(DateTime.UtcNow, ct).ConfigureAwait(false);
            if (!setSuccessful)
            {
                logger.Warn("Could not change the date when the deletion was triggered last time.");
            }
        }

        /// <summary>
        /// Loads the Status record with the fixed Oid, or creates one, then stores the time and
        /// saves the record. Any exception is logged and reported as false instead of being thrown.
        /// </summary>
        public async Task<bool> SetLastTimeWhenDeletionWasTriggeredAsync(DateTime dateTime, CancellationToken ct = default)
        {
            Check.ArgumentNullCheck(dateTime, nameof(dateTime), nameof(SetLastTimeWhenDeletionWasTriggeredAsync));

            try
            {
                var status = await statusRepository.GetSingleAsync(EvmeriaControlConstants.RecipeDeletionLastTimeTriggeredOid, ct).ConfigureAwait(false) ??
                             new Status { Oid = EvmeriaControlConstants.RecipeDeletionLastTimeTriggeredOid };

                // Invariant culture keeps the stored text independent of the machine locale.
                // GetLastTimeWhenDeletionWasTriggeredAsync parses with the same culture, so it can
                // read the text back.
                status.StatusValue = dateTime.ToString(CultureInfo.InvariantCulture);
                
                await statusRepository.SaveAsync(status, ct).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return false;
            }
        }

        private async Task<DateTime> GetLastTimeWhenDeletionWasTriggeredAsync(CancellationToken ct)
        {
            try
            {
                var status = await statusRepository.GetSingleAsync(EvmeriaControlConstants.RecipeDeletionLastTimeTriggeredOid, ct).ConfigureAwait(false);
                // AssumeUniversal reads the stored value as UTC and AdjustToUniversal keeps it in
                // UTC, which matches the DateTime.UtcNow used when the value was written and when
                // it is compared.
                if (DateTime.TryParse(status?.StatusValue ?? "", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime timeParsed))
                {
                    return timeParsed;
                }
                
                logger.Debug("There is no info whether or when the delete mechanism has been triggered last time.");
                return DateTime.MinValue;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return DateTime.UtcNow;
            }
        }
    }
}
