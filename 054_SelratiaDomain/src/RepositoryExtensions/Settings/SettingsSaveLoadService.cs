/*
 * Loads one settings row per requested user and settings type, and repairs duplicate rows while
 * doing so. LoadSettingsByUserIdsAndTypeAsync builds a filter on user names and type, queries the
 * repository, and passes the rows to CleanSettingsAsync. CleanSettingsAsync keeps the first row
 * for each user and uses a factory-made empty holder for users that have no row. It then marks any
 * extra rows as deleted and saves them in one batch. TrySaveAsync persists a single entity, and
 * the two CreateIfEmpty overloads replace a caller's null reference with a new holder.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Factory;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class SettingsSaveLoadService(
    ISettingsRepository settingsRepository,
    IColibriLoggerSingleton logger,
    ISettingsFactory settingsFactory)
{
    /// <summary>
    /// Wraps the batch load in a one-element list. The batch load adds one entry per requested id,
    /// so the result is the user's first stored row or a factory-made empty holder.
    /// </summary>
    public async Task<Domain.DbEntities.Settings.Settings?> LoadSettingsByUserIdAndTypeAsync(string userId, SettingsType settingsType, CancellationToken ct = default)
    {
        var listOfSettings = await LoadSettingsByUserIdsAndTypeAsync([userId], settingsType, ct).ConfigureAwait(false);
        return listOfSettings.FirstOrDefault();
    }
    
    public async Task<IList<Domain.DbEntities.Settings.Settings>> LoadSettingsByUserIdsAndTypeAsync(IReadOnlyCollection<string> userIds, SettingsType settingsType, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        // An empty id list returns an empty list before any filter is built or the repository is
        // called.
        if (userIds.Count == 0) return [];

        var filter = new SettingsFilterSet();
        filter.AddUserNames(userIds);
        filter.AddSettingsType(settingsType);

        // Cancellation is checked before and after the query, so a cancelled token stops the work
        // before the query runs and before the clean-up step can delete duplicates.
        ct.ThrowIfCancellationRequested();
        var retrievedSettings = await settingsRepository.GetByFilterAsync(filter, ct).ConfigureAwait(false);
        ct.ThrowIfCancellationRequested();
        
        var cleanedSettings = await CleanSettingsAsync(userIds, retrievedSettings, settingsType, ct).ConfigureAwait(false);

        return cleanedSettings;
    }

    /// <summary>
    /// Walks userIds in order, so the result holds one entry per requested id in that order,
    /// whatever order the rows arrived in. Example: ids [a, b] with rows a1 and a2 give [a1, empty
    /// holder for b]; a2 is then marked deleted and saved.
    /// </summary>
    public async Task<IList<Domain.DbEntities.Settings.Settings>> CleanSettingsAsync(IReadOnlyCollection<string> userIds, IList<Domain.DbEntities.Settings.Settings> list, SettingsType settingsType, CancellationToken ct = default)
    {
        List<Domain.DbEntities.Settings.Settings> cleanedSettings = [];
        List<Domain.DbEntities.Settings.Settings> settingsToBeDeleted = [];

        // Grouping once by UserName lets each requested id look up its rows; ids are matched
        // against the UserName keys.
        var groupedByUserName = list.GroupBy(i => i.UserName).ToList();

        foreach (var userId in userIds)
        {

            // Group keys are distinct, so SingleOrDefault finds at most one group; when there is
            // no group, the user gets an empty list.
            var settings = groupedByUserName.SingleOrDefault(i => i.Key == userId)?.ToList() ?? [];

            if (settings.Count == 0)
            {
                logger.DebugFormat("Could not find settings for user '{0}'.", userId);
                var createdEmptySettings = settingsFactory.CreateEmptySettingsHolder(userId, settingsType);

                // Replaces the holder only if the factory returned null; otherwise the holder is
                // kept as it is.
                CreateIfEmpty(ref createdEmptySettings, userId, settingsType);
                cleanedSettings.Add(createdEmptySettings);
                continue;
            }

            if (settings.Count == 1)
            {
                cleanedSettings.Add(settings[0]);
                continue;
            }

            logger.DebugFormat($"Detected duplicate settings for user '{{0}}' and type '{{1}}' and will delete them.", userId, settingsType);
            // The first row in repository order is kept, and every later row for the same user is
            // queued for deletion.
            cleanedSettings.Add(settings[0]);
            for (var i = 1; i < settings.Count; i++)
            {
                settingsToBeDeleted.Add(settings[i]);
            }
        }

        // Deletion happens once, after all users are processed, and only when duplicates were
        // found.
        if (settingsToBeDeleted.Count > 0)
        {
            foreach (var settingToBeDeleted in settingsToBeDeleted)
            {
                settingToBeDeleted.SetTrackingStateToDeleted();
            }

            // The count that SaveAsync returns only drives the logging below; the cleaned list is
            // returned either way.
            var deletedRowCount = await settingsRepository.SaveAsync(settingsToBeDeleted, ct).ConfigureAwait(false);
            if (deletedRowCount != settingsToBeDeleted.Count - 1)
                logger.ErrorFormat($"Something went wrong while deleting duplicated settings. Expected {{0}} affected rows but got {{1}}.", settingsToBeDeleted.Count - 1, deletedRowCount);
            else
                logger.DebugFormat("Deleted {0} redundant settings.", deletedRowCount);

        }

        return cleanedSettings;
    }

    /// <summary>
    /// Returns true without touching the store when the tracking state is Unchanged. Otherwise it
    /// returns true if at least one row was affected, so a count other than one warns but can still
    /// succeed.
    /// </summary>
    public async Task<bool> TrySaveAsync(Domain.DbEntities.Settings.Settings settings, CancellationToken ct = default)
    {
        if (settings.TrackingState == TrackingState.Unchanged)
        {
            logger.Debug("No need to save Settings, they are unchanged.");
            return true;
        }

        var numberOfRowsSaved = await settingsRepository.SaveAsync(settings, ct).ConfigureAwait(false);

        logger.DebugFormat($"Saved {nameof(Domain.DbEntities.Settings.Settings)} of type '{{0}}' for user '{{1}}'.", settings.SettingsType, settings.UserName);

        if (numberOfRowsSaved != 1)
            logger.WarnFormat($"Something went wrong during save, it did not affect 1 row but {{0}} rows!", numberOfRowsSaved);

        return numberOfRowsSaved != 0;
    }

    /// <summary>
    /// The Guid overload applies the same null-only replacement for settings identified by an
    /// object id. The ref parameter lets the caller's variable receive the new holder.
    /// </summary>
    public void CreateIfEmpty(ref Domain.DbEntities.Settings.Settings settings, Guid settingsOid, SettingsType settingsType)
    {
        if (settings != null) return;
        logger.DebugFormat("Could not find Settings for '{0}' and will create new ones.", settingsOid);

        settings = settingsFactory.CreateEmptySettingsHolder(settingsOid, settingsType);
    }

    public void CreateIfEmpty(ref Domain.DbEntities.Settings.Settings settings, string userId, SettingsType settingsType)
    {
        if (settings != null) return;
        logger.DebugFormat("Could not find settings for user '{0}' and will create new ones.", userId);

        settings = settingsFactory.CreateEmptySettingsHolder(userId, settingsType);
    }
}
