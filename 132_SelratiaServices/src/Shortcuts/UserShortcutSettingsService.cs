/*
 * Validates a user's command shortcut settings and loads or saves them through the settings
 * repository. QuicklyValidate and CheckAndUpdateAsync both start with CheckKeyCodes, which records
 * problems in a dictionary keyed by each entry's Oid. QuicklyValidate then inspects only in-memory
 * fields and answers yes or no. CheckAndUpdateAsync dispatches on command type and looks up linked
 * color qualities or recipes in parallel tasks that all write to that same dictionary. Each
 * recorder calls CreateValueListIfNeeded before adding a part, and entries whose lookup succeeds
 * get their EntityName overwritten from the loaded entity.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Shortcuts
{
    public class UserShortcutSettingsService : IUserShortcutSettingsService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IRecipeRepository recipeRepository;
        private readonly ISettingsRepository settingsRepository;

        public UserShortcutSettingsService(IColibriLoggerSingleton logger, IColorQualityRepository colorQualityRepository, IRecipeRepository recipeRepository, ISettingsRepository settingsRepository)
        {
            this.logger = logger;
            this.colorQualityRepository = colorQualityRepository;
            this.recipeRepository = recipeRepository;
            this.settingsRepository = settingsRepository;
        }

        public async Task<List<UserCommandShortcutsSettings>> LoadUserCommandShortcutsSettingsForCurrentUserAsync(CancellationToken cancellationToken)
        {
            return await settingsRepository.LoadUserCommandShortcutsSettingsForCurrentUserAsync(CancellationToken.None);
        }

        public async Task<bool> SaveUserCommandShortcutsSettingsForCurrentUserAsync(List<UserCommandShortcutsSettings> settings, CancellationToken cancellationToken)
        {
            return await settingsRepository.SaveUserCommandShortcutsSettingsForCurrentUserAsync(settings, cancellationToken);
        }
        /// <summary>
        /// Fast yes/no check with no repository access: it fails on any key-code problem, then
        /// requires every entry to have a defined CommandTypeEnum and a non-empty EntityOid.
        /// Undefined entries therefore fail here, although CheckAndUpdateAsync accepts them when
        /// they carry no key code or entity; an empty list returns true.
        /// </summary>
        public bool QuicklyValidate(IList<UserCommandShortcutsSettings> userShortcutSettings)
        {
            Check.ArgumentNullCheck(userShortcutSettings, nameof(userShortcutSettings), nameof(QuicklyValidate));
            ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> invalidPartsPerShortcutSettings = new ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>>();
            CheckKeyCodes(userShortcutSettings, invalidPartsPerShortcutSettings);
            // Any entry recorded by CheckKeyCodes is enough to reject, so the recorded parts
            // themselves are not inspected.
            if (!invalidPartsPerShortcutSettings.IsEmpty)
            {
                return false;
            }

            foreach (UserCommandShortcutsSettings commandUserShortcutSettings in userShortcutSettings)
            {
                // An entry passes only when its type is defined, EntityOid has a value and that
                // value is not Guid.Empty; for example, a NewRecipeFromTemplate entry with a null
                // EntityOid falls through to return false.
                if ((commandUserShortcutSettings.CommandTypeEnum != CommandTypeEnum.Undefined) && commandUserShortcutSettings.EntityOid.HasValue)
                {
                    if (Guid.Empty != commandUserShortcutSettings.EntityOid)
                    {
                        continue;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// check the user shortcut settings and update them. <br/>
        /// For example, if an open colorquality or recipe command is linked, ensure that the linked entity exist with the good type.
        /// </summary>
        public async Task<Dictionary<Guid, List<InvalidCommandShortcutsSettingsPart>>> CheckAndUpdateAsync(IList<UserCommandShortcutsSettings> userShortcutSettings, CancellationToken cancellationToken)
        {
            // The result maps an entry Oid to its invalid parts, and entries without problems get
            // no key, so an empty dictionary means everything passed; valid linked entries are
            // also modified in place.
            Check.ArgumentNullCheck(userShortcutSettings, nameof(userShortcutSettings), nameof(CheckAndUpdateAsync));
            ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> invalidPartsPerShortcutSettings = new ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>>();
            CheckKeyCodes(userShortcutSettings, invalidPartsPerShortcutSettings);

            // Color-quality and recipe lookups are started without awaiting so they run together,
            // while Undefined entries are checked synchronously inside the loop.
            List<Task> tasks = new List<Task>();
            foreach (UserCommandShortcutsSettings commandUserShortcutSettings in userShortcutSettings)
            {
                switch (commandUserShortcutSettings.CommandTypeEnum)
                {
                    case CommandTypeEnum.OpenColorQualityFromColorQualityTemplate:
                        tasks.Add(CheckAndFromColorQualityTemplateCommandShortcutsSettingsUpdateAsync(commandUserShortcutSettings, invalidPartsPerShortcutSettings, cancellationToken));
                        break;
                    case CommandTypeEnum.NewRecipeFromTemplate:
                        tasks.Add(CheckAndUpdateFromRecipeCommandShortcutsSettingsAsync(commandUserShortcutSettings, invalidPartsPerShortcutSettings, cancellationToken));
                        break;
                    case CommandTypeEnum.Undefined:
                        CheckAndUpdateUndefinedSettings(commandUserShortcutSettings, invalidPartsPerShortcutSettings);
                        break;
                    default:
                        // Any other command type aborts the whole check with an exception instead
                        // of being reported as an invalid part.
                        throw new ArgumentOutOfRangeException(nameof(commandUserShortcutSettings), commandUserShortcutSettings, "Unsupported OpenCommandUserShortcutSettings type.");
                }
            }
            // Every lookup must finish before the copy below, or parts recorded by unfinished
            // tasks would be missing from the result.
            await Task.WhenAll(tasks);
            // Copied into a plain Dictionary so callers receive a snapshot rather than the shared
            // concurrent one.
            return new Dictionary<Guid, List<InvalidCommandShortcutsSettingsPart>>(invalidPartsPerShortcutSettings, EqualityComparer<Guid>.Default);
        }

        /// <summary>
        /// Two passes that flag only KeyCodeId. The first flags entries with no key code whose
        /// CommandType is not Undefined. The second flags every entry whose non-empty key code is
        /// shared, so key codes "A", "A", "B" flag the first two entries and not the third. The
        /// passes never flag the same entry, because the second skips empty key codes.
        /// </summary>
        private static void CheckKeyCodes(IList<UserCommandShortcutsSettings> userShortcutSettings, ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> invalidPartsPerShortcutSettings)
        {
            foreach (UserCommandShortcutsSettings commandUserShortcutSettings in userShortcutSettings
                .Where(u => string.IsNullOrEmpty(u.KeyCodeId) && (u.CommandType != CommandType.Undefined)))
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, commandUserShortcutSettings.Oid);
                invalidPartsPerShortcutSettings[commandUserShortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.KeyCodeId);
            }

            foreach (UserCommandShortcutsSettings commandUserShortcutSettings in userShortcutSettings
                .Where(u => !string.IsNullOrEmpty(u.KeyCodeId)).GroupBy(u => u.KeyCodeId).Where(g => g.Count() > 1).SelectMany(g => g.ToList()))
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, commandUserShortcutSettings.Oid);
                invalidPartsPerShortcutSettings[commandUserShortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.KeyCodeId);
            }
        }

        /// <summary>
        /// Flags EntityToOpenOid when the Oid is missing or empty, when cancellation was requested
        /// by the time the lookup returns, when no color quality is found, or when it is not a
        /// template; only a loaded template copies its Name into EntityName.
        /// </summary>
        private async Task CheckAndFromColorQualityTemplateCommandShortcutsSettingsUpdateAsync(UserCommandShortcutsSettings shortcutSettings, ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> invalidPartsPerShortcutSettings, CancellationToken cancellationToken)
        {
            if (!shortcutSettings.EntityOid.HasValue || (Guid.Empty == shortcutSettings.EntityOid))
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                return;
            }
            ColorQuality colorQuality = await colorQualityRepository.GetSingleAsync(shortcutSettings.EntityOid.Value, cancellationToken);
            // Checked after the lookup returns, so a cancelled run marks the entry invalid even if
            // an entity was loaded.
            if (cancellationToken.IsCancellationRequested)
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                logger.ErrorFormat("CheckAndCorrect canceled for {0}", shortcutSettings.EntityOid);
                return;
            }
            if (colorQuality == null)
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                logger.ErrorFormat("Cannot load colorquality with oid {0}", shortcutSettings.EntityOid);
                return;
            }
            if (!colorQuality.IsTemplate)
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                logger.ErrorFormat("colorquality {0} ({1}) is not a template", colorQuality.Name, shortcutSettings.EntityOid);
                return;
            }
            shortcutSettings.EntityName = colorQuality.Name;
        }

        /// <summary>
        /// Same sequence as the color-quality check, but the recipe only has to exist; no template
        /// flag is tested before its Name is copied into EntityName.
        /// </summary>
        private async Task CheckAndUpdateFromRecipeCommandShortcutsSettingsAsync(UserCommandShortcutsSettings shortcutSettings, ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> invalidPartsPerShortcutSettings, CancellationToken cancellationToken)
        {
            if (!shortcutSettings.EntityOid.HasValue || (Guid.Empty == shortcutSettings.EntityOid))
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                return;
            }
            Recipe recipe = await recipeRepository.GetSingleAsync(shortcutSettings.EntityOid.Value, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                logger.ErrorFormat("CheckAndCorrect canceled for {0}", shortcutSettings.EntityOid);
                return;
            }
            if (recipe == null)
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
                logger.ErrorFormat("Cannot load recipe with oid {0}", shortcutSettings.EntityOid);
                return;
            }
            shortcutSettings.EntityName = recipe.Name;
        }

        /// <summary>
        /// An Undefined entry must be blank: a key code flags KeyCodeId, and an entity name or any
        /// EntityOid value, even Guid.Empty, flags EntityToOpenOid. An entry with a duplicated key
        /// code gets KeyCodeId from CheckKeyCodes and again here, so one part list can hold the
        /// same value twice.
        /// </summary>
        private static void CheckAndUpdateUndefinedSettings(UserCommandShortcutsSettings shortcutSettings, ConcurrentDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> invalidPartsPerShortcutSettings)
        {
            if (!string.IsNullOrEmpty(shortcutSettings.KeyCodeId))
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.KeyCodeId);
            }
            if ((!string.IsNullOrEmpty(shortcutSettings.EntityName)) || shortcutSettings.EntityOid.HasValue)
            {
                CreateValueListIfNeeded(invalidPartsPerShortcutSettings, shortcutSettings.Oid);
                invalidPartsPerShortcutSettings[shortcutSettings.Oid].Add(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
            }
        }

        /// <summary>
        /// Ensures a list exists under key so callers can index and Add without a
        /// KeyNotFoundException; an existing list is kept, so parts from several checks accumulate
        /// for one entry.
        /// </summary>
        private static void CreateValueListIfNeeded(IDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> dictionary, Guid key)
        {
            if (dictionary.ContainsKey(key))
            {
                return;
            }

            dictionary[key] = new List<InvalidCommandShortcutsSettingsPart>();
        }
    }
}
