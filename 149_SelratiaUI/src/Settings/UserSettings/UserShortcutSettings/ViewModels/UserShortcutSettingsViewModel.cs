/*
 * Backs the page where the current user edits up to twelve command shortcuts. InitializeAsync
 * reads the permission flags, loads the stored shortcuts, wraps each permitted one in a detail
 * view model and pads with new blank entries. The entries, the rows keyed by Oid and the bound
 * collection are filled together, so they stay in the same order. SaveCommand sends the shared
 * entry list to the service for checking, marks invalid parts on the matching rows, and stores
 * only entries of permitted types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Serialization;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Settings.UserSettings.UserShortcutSettings.ViewModels;

public class UserShortcutSettingsViewModel : ColibriViewModel
{
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLogger logger;
    private readonly IUserShortcutSettingsService userShortcutSettingsService;
    private readonly IUserShortcutSettingsUiService userShortcutSettingsUiService;
    /// <summary>
    /// Total rows the page shows; kept entries are padded up to this count with new blank entries.
    /// </summary>
    private const int MaxNumberOfUserCommandShortcutsSettings = 12;
    private string title;
    /// <summary>
    /// Maps each entry's Oid to its row so check results, which are keyed by Oid, reach the right
    /// row.
    /// </summary>
    private Dictionary<Guid, ShortcutSettingsDetailsViewModel> shortcutSettingsViewModelsByUserCommandShortcutsSettingsOid;
    private bool loading;
    /// <summary>
    /// The entries sent to the service for checking and saving; each row is initialized with the
    /// entry at the same position.
    /// </summary>
    private List<UserCommandShortcutsSettings> shortcutSettings;
    private ImprovedObservableCollection<ShortcutSettingsDetailsViewModel> shortcutSettingsViewModels;
    private bool colorQualityTemplateShortcutsAllowed;
    private bool recipeShortcutsAllowed;

    public UserShortcutSettingsViewModel(
        IObjectFactory objectFactory,
        IColibriLogger logger,
        IUserShortcutSettingsService userShortcutSettingsService,
        IUserShortcutSettingsUiService userShortcutSettingsUiService)
    {
        this.objectFactory = objectFactory;
        this.logger = logger;
        this.userShortcutSettingsService = userShortcutSettingsService;
        this.userShortcutSettingsUiService = userShortcutSettingsUiService;
        Title = LiteralsResx.UserShortcutsSettings;
    }

    public async Task InitializeAsync()
    {
        try
        {
            // Both flags are read first because the switch below and every row's Initialize depend
            // on them.
            colorQualityTemplateShortcutsAllowed = userShortcutSettingsUiService
                .ColorQualityTemplateShortcutsAllowedForCurrentUser();
            recipeShortcutsAllowed = userShortcutSettingsUiService.RecipeShortcutsAllowedForCurrentUser();

            // Fresh containers on each call, so running this again rebuilds the rows instead of
            // appending to old ones.
            shortcutSettingsViewModelsByUserCommandShortcutsSettingsOid = new();
            shortcutSettings = new();

            List<UserCommandShortcutsSettings> userCommandShortcutsSettingsList
                = await userShortcutSettingsService.LoadUserCommandShortcutsSettingsForCurrentUserAsync(CancellationToken.None);
            ImprovedObservableCollection<ShortcutSettingsDetailsViewModel> shortcutSettingsViewModelCollection = new();

            foreach (UserCommandShortcutsSettings userCommandShortcutsSettings in userCommandShortcutsSettingsList)
            {
                switch (userCommandShortcutsSettings.CommandTypeEnum)
                {
                    case CommandTypeEnum.Undefined:
                        // Undefined entries are logged and dropped, so they take no row and the
                        // padding below fills the gap.
                        logger.ErrorFormat("Undefined shortcut loaded. It will be skipped. " +
                                           "That must not append if the list is correctly validated.");
                        break;
                    case CommandTypeEnum.OpenColorQualityFromColorQualityTemplate:
                        // Entries of a type the user may not use are skipped without a message and
                        // are not kept for saving.
                        if (colorQualityTemplateShortcutsAllowed)
                        {
                            AddShortcutSettingsViewModel(userCommandShortcutsSettings,
                                shortcutSettingsViewModelCollection);
                        }
                        break;
                    case CommandTypeEnum.NewRecipeFromTemplate:
                        if (recipeShortcutsAllowed)
                        {
                            AddShortcutSettingsViewModel(userCommandShortcutsSettings,
                                shortcutSettingsViewModelCollection);
                        }

                        break;
                    default:
                        // Any other type aborts loading; the catch below then shows the error and
                        // leaves the page with no rows.
                        throw new ArgumentOutOfRangeException(nameof(userCommandShortcutsSettings.CommandTypeEnum),
                                                              userCommandShortcutsSettings.CommandTypeEnum, "Unknown command type.");
                }
            }

            // Counts only the kept entries. For example, 5 loaded with 1 undefined and 1 not
            // permitted leaves 3, so 9 blank entries are added to reach 12. With 12 or more kept,
            // none are added.
            for (int c = shortcutSettings.Count; c < MaxNumberOfUserCommandShortcutsSettings; c++)
            {
                AddShortcutSettingsViewModel(UserCommandShortcutsSettings.CreateNew(), shortcutSettingsViewModelCollection);
            }

            // Assigned only after all rows exist, so the bound collection appears once, complete.
            ShortcutSettingsViewModels = shortcutSettingsViewModelCollection;
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Colibri, nameof(InitializeAsync));
            ShortcutSettingsViewModels = new ImprovedObservableCollection<ShortcutSettingsDetailsViewModel>();
        }
    }

    private void AddShortcutSettingsViewModel(
        UserCommandShortcutsSettings userCommandShortcutsSettings,
        ICollection<ShortcutSettingsDetailsViewModel> aShortcutSettingsViewModelCollection)
    {
        ShortcutSettingsDetailsViewModel shortcutSettingsDetailsViewModel
            = objectFactory.Create<ShortcutSettingsDetailsViewModel>();
        shortcutSettingsDetailsViewModel.Initialize(userCommandShortcutsSettings,
                                                    SetLoading,
                                                    colorQualityTemplateShortcutsAllowed,
                                                    recipeShortcutsAllowed);
        // Indexer assignment: an Oid seen twice replaces the earlier row in the map, while the
        // list and collection keep both.
        shortcutSettingsViewModelsByUserCommandShortcutsSettingsOid[userCommandShortcutsSettings.Oid]
            = shortcutSettingsDetailsViewModel;
        shortcutSettings.Add(userCommandShortcutsSettings);
        aShortcutSettingsViewModelCollection.Add(shortcutSettingsDetailsViewModel);
    }

    public string Title
    {
        get => title;
        private set => SetValue(ref title, value);
    }

    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    /// <summary>
    /// Handed to every row so rows can switch the page's busy flag.
    /// </summary>
    private void SetLoading(bool value)
        => Loading = value;

    public ImprovedObservableCollection<ShortcutSettingsDetailsViewModel> ShortcutSettingsViewModels
    {
        get => shortcutSettingsViewModels;
        private set => SetValue(ref shortcutSettingsViewModels, value);
    }

    /// <summary>
    /// Also true before InitializeAsync, since both flags start false, so SaveCommand does nothing
    /// then.
    /// </summary>
    public bool Disabled => !colorQualityTemplateShortcutsAllowed && !recipeShortcutsAllowed;

    [RamphastosCommand]
    public async Task SaveCommand()
    {
        if (Disabled)
        {
            return;
        }
        try
        {
            // Busy flag stays set for the whole check and save; the finally clears it on early
            // return and on exceptions alike.
            Loading = true;
            var checkResults = await userShortcutSettingsService
                                     .CheckAndUpdateAsync(shortcutSettings, RamphastosCancellationToken)
                                     .ConfigureAwait(false);
            // Row flags are refreshed before deciding, so rows that became valid lose their marks
            // even when others still fail.
            UpdateShortcutSettingsViewModelInvalidStates(checkResults);
            // Any invalid entry blocks the whole save.
            if (checkResults.Count > 0)
            {
                logger.Debug("There are invalid settings");
                return;
            }

            logger.Debug("Settings are valid, they can be saved");
            List<UserCommandShortcutsSettings> shortcutsToSave = new();
            // Only entries of permitted types are saved; entries of any other type are left out.
            if (colorQualityTemplateShortcutsAllowed)
            {
                shortcutsToSave.AddRange(shortcutSettings.Where(s => s.CommandTypeEnum == CommandTypeEnum.OpenColorQualityFromColorQualityTemplate));
            }
            if (recipeShortcutsAllowed)
            {
                shortcutsToSave.AddRange(shortcutSettings.Where(s => s.CommandTypeEnum == CommandTypeEnum.NewRecipeFromTemplate));
            }

            await Save(shortcutsToSave).ConfigureAwait(false);
            // Runs after Save returns, whether or not the service reported success.
            UpdateUserShortcuts(shortcutsToSave);
        }
        finally
        {
            Loading = false;
        }
    }

    private void UpdateShortcutSettingsViewModelInvalidStates(
        IReadOnlyDictionary<Guid, List<InvalidCommandShortcutsSettingsPart>> checkResults)
    {
        // Walks every row, not just the failed ones, so each row ends up either marked or reset.
        foreach ((Guid oid, ShortcutSettingsDetailsViewModel shortcutSettingsDetailsViewModel)
                 in shortcutSettingsViewModelsByUserCommandShortcutsSettingsOid)
        {
            if (checkResults.TryGetValue(oid,
                                         out var invalidSettingsParts))
            {
                // Each flag is true when the check listed that part: type, key code or entity to
                // open.
                shortcutSettingsDetailsViewModel.InvalidCommandType = invalidSettingsParts
                    .Contains(InvalidCommandShortcutsSettingsPart.Type);
                shortcutSettingsDetailsViewModel.InvalidKeyCode = invalidSettingsParts
                    .Contains(InvalidCommandShortcutsSettingsPart.KeyCodeId);
                shortcutSettingsDetailsViewModel.InvalidEntityName = invalidSettingsParts
                    .Contains(InvalidCommandShortcutsSettingsPart.EntityToOpenOid);
            }
            else
            {
                shortcutSettingsDetailsViewModel.ResetInvalidStates();
            }
        }
    }

    private async Task Save(List<UserCommandShortcutsSettings> shortcuts)
    {
        // The service's boolean result decides between the success toast and the logged error
        // toast.
        if (await userShortcutSettingsService.SaveUserCommandShortcutsSettingsForCurrentUserAsync(shortcuts, CancellationToken.None))
        {
            ShowMessage(LiteralsResx.SuccessfullySaved,
                        LiteralsResx.UserShortcutsSettings,
                        ToastrTypeEnum.Save,
                        ToastrMessageTypeEnum.ToastSuccess);
        }
        else
        {
            logger.ErrorFormat("Cannot save");
            ShowMessage(LiteralsResx.ErrorSaving,
                        LiteralsResx.UserShortcutsSettings,
                        ToastrTypeEnum.Save,
                        ToastrMessageTypeEnum.ToastError);
        }
    }
}
