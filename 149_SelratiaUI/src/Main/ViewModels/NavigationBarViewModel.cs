/*
 * Builds and runs the navigation bar. It turns the menu tree from the main-menu service into
 * lookup tables by navigation id and by keyboard shortcut, runs navigation for menu clicks and
 * shortcuts, and tracks which menu path is highlighted. InitMainMenu must run first: it fills
 * MenuItems and the two menu tables, reads the user's shortcut permissions and starts a background
 * load of user-defined shortcuts into a third table. KeyboardShortcuts is the combined key list
 * shown to the view and is rebuilt whenever the custom shortcuts are loaded or updated. A one-slot
 * semaphore lets only one navigation run at a time and is published as Loading, and every id
 * lookup also moves the active highlight.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.App;
using Selratia.Ui.Main.Models;
using Newtonsoft.Json;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Main.ViewModels
{
    /// <summary>
    /// The lookup tables and MenuItems stay null until InitMainMenu has run, and TryGetMenuItemById
    /// throws "Init failed" before then.
    /// </summary>
    public class NavigationBarViewModel : ColibriViewModel
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IMainMenuService mainMenuService;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IUserShortcutSettingsService userShortcutSettingsService;
        private readonly IUserShortcutSettingsUiService userShortcutSettingsUiService;
        private readonly NewColorQualityFromTemplateCommand newColorQualityFromTemplateCommand;
        private readonly INewRecipeFromTemplateCommand newRecipeFromTemplateCommand;

        /// <summary>
        /// Set by InitMainMenu and passed to every menu navigation action and to both template
        /// commands.
        /// </summary>
        private IModalStackProviderAndMainViewModel mainViewModel = null!;
        private const int LoadingSemaphoreCount = 1;
        /// <summary>
        /// One slot, so navigations wait for each other; Loading reads the free count.
        /// </summary>
        private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
        /// <summary>
        /// Holds only enabled, visible MenuItem nodes keyed by NavigationId; branches are never
        /// keys here.
        /// </summary>
        private Dictionary<string, MenuNodeWithParent> menuNodesPerNavigationId = null!;
        /// <summary>
        /// Same items as the id table, keyed by their non-blank shortcut.
        /// </summary>
        private Dictionary<string, MenuNodeWithParent> menuNodesPerKeyboardShortcut = null!;
        /// <summary>
        /// User-defined shortcuts keyed by KeyCode.Id. The whole table is replaced on each valid
        /// update, and it stays null until the first load succeeds.
        /// </summary>
        private Dictionary<string, UserCommandShortcutsSettings> customUserShortcutsPerKeyboardShortcut = null!;

        /// <summary>
        /// Both flags are read once per InitMainMenu and checked twice: when shortcuts are filtered
        /// into the table and again when one is triggered.
        /// </summary>
        private bool colorQualityTemplateShortcutsAllowed;
        private bool recipeShortcutsAllowed;

        /// <summary>
        /// Previous highlighted path, kept for the session so that MakeActive can clear it later.
        /// </summary>
        [JsonProperty, RamphastosSerializeSessionOnly]
        private Queue<MenuNodeWithParent>? beforeActiveMenuReversePath;

        /// <summary>
        /// Path highlighted now; TryGetMenuItemById always stores a queue of one node-and-parent
        /// entry.
        /// </summary>
        [JsonProperty, RamphastosSerializeSessionOnly]
        private Queue<MenuNodeWithParent>? currentActiveMenuReversePath;

        private ImprovedObservableCollection<MenuNode> menuItems = null!;
        private SecondaryMenuModuleEnum secondaryMenuModule;
        private bool secondaryMenuCollapsed;
        private string secondaryMenuCssClass = string.Empty;
        private string secondaryMenuToolTip = string.Empty;
        private List<string> keyboardShortcuts = null!;

        public NavigationBarViewModel(
            IColibriLoggerSingleton log,
            IWhiteLabelService whiteLabelService,
            IUserShortcutSettingsService userShortcutSettingsService,
            IUserShortcutSettingsUiService userShortcutSettingsUiService,
            NewColorQualityFromTemplateCommand newColorQualityFromTemplateCommand,
            INewRecipeFromTemplateCommand newRecipeFromTemplateCommand,
            IObjectFactory objectFactory)
        {
            WatchPropertyChanges = true;

            this.log = log;
            this.whiteLabelService = whiteLabelService;
            this.userShortcutSettingsService = userShortcutSettingsService;
            this.userShortcutSettingsUiService = userShortcutSettingsUiService;
            this.newColorQualityFromTemplateCommand = newColorQualityFromTemplateCommand;
            this.newRecipeFromTemplateCommand = newRecipeFromTemplateCommand;

            this.mainMenuService = objectFactory.Create<IMainMenuService>();

            this.SecondaryMenuCssClass = "fas fa-bars";
            this.SecondaryMenuToolTip = string.Empty;
            this.SecondaryMenuModule = SecondaryMenuModuleEnum.SecondaryMenuGeneral;
            // The secondary menu starts collapsed, and CollapseCommand flips this flag.
            this.SecondaryMenuCollapsed = true;

            WatchPropertyChanges = false;
        }

        public void InitMainMenu(IModalStackProviderAndMainViewModel mvm)
        {
            var mainMenuModels = mainMenuService.CreateMenu();
            // Old highlight references are dropped without resetting any node's Active flag.
            this.currentActiveMenuReversePath = null;
            this.beforeActiveMenuReversePath = null;
            this.log.DebugFormat("Init Menu-Items with {0} main-menu entries.", mainMenuModels.Count);
            this.mainViewModel = mvm;
            // MenuItems must be assigned before the tables are built from it, and the shortcuts
            // come last because ExtractKeyboardShortcuts reads the menu shortcut table.
            this.MenuItems = new ImprovedObservableCollection<MenuNode>(mainMenuModels);
            this.InitializeMenuNodesDictionaries();
            this.InitializeUserCommandShortcuts();
        }

        private void InitializeMenuNodesDictionaries()
        {
            // Both tables are recreated, so a repeated InitMainMenu starts empty instead of
            // failing on keys already added.
            this.menuNodesPerNavigationId = new Dictionary<string, MenuNodeWithParent>();
            this.menuNodesPerKeyboardShortcut = new Dictionary<string, MenuNodeWithParent>();
            this.PopulateMenuNodesDictionaries(this.MenuItems, parent: null);
        }

        private void PopulateMenuNodesDictionaries(ICollection<MenuNode> menus, MenuNode? parent)
        {
            Check.ArgumentNullCheck(menus, nameof(menus));

            foreach (var menu in menus)
            {
                switch (menu)
                {
                    case MenuItem menuItem:
                        // Disabled or hidden items go into neither table, so navigating to them by
                        // id or shortcut finds nothing.
                        if (menuItem.Disabled || !menuItem.Visible)
                            continue;
                        // Dictionary.Add throws ArgumentException if a NavigationId repeats
                        // anywhere in the tree.
                        this.menuNodesPerNavigationId.Add(menuItem.NavigationId, new(menuItem, parent));
                        // A shortcut used by two indexed items anywhere in the tree also throws
                        // here.
                        if (!string.IsNullOrWhiteSpace(menuItem.KeyboardShortcut) && !menu.Disabled)
                            this.menuNodesPerKeyboardShortcut.Add(menuItem.KeyboardShortcut, new(menuItem, parent));
                        break;
                    // Only branches with at least one subgroup are walked, and the branch itself
                    // is not indexed. Each item stores its nearest branch as parent: an item in
                    // branch B inside branch A stores B, not A.
                    case MenuBranch { SubGroups: not null } menuBranch when menuBranch.SubGroups.Any():
                        {
                            foreach (var subGroup in menuBranch.SubGroups)
                                this.PopulateMenuNodesDictionaries(subGroup.SubItems, parent: menu);
                            break;
                        }
                }
            }
        }

        private void InitializeUserCommandShortcuts()
        {
            // Both flags are set before the background load starts, because the update reads them
            // to filter shortcuts.
            this.colorQualityTemplateShortcutsAllowed = this.userShortcutSettingsUiService.ColorQualityTemplateShortcutsAllowedForCurrentUser();
            this.recipeShortcutsAllowed = this.userShortcutSettingsUiService.RecipeShortcutsAllowedForCurrentUser();
            // Fire-and-forget: InitMainMenu returns before the custom shortcuts exist, and
            // KeyboardShortcuts stays unset until this load ends.
            _ = Task.Run(this.CreateAndPopulateCustomUserShortcutsDictionaryAsync);
        }

        private async Task CreateAndPopulateCustomUserShortcutsDictionaryAsync()
        {
            try
            {
                var shortcuts = await this.userShortcutSettingsService.LoadUserCommandShortcutsSettingsForCurrentUserAsync(CancellationToken.None);
                this.UpdateCustomUserShortcutsDictionaryInternal(shortcuts, initialisationPhase: true);
            }
            catch (Exception exception)
            {
                // On failure, only the menu shortcuts are published; the custom table stays as it
                // was, which is null on the first load.
                this.KeyboardShortcuts = this.ExtractKeyboardShortcuts();
                this.ShowErrorAndLogDetails(this.log, exception, ColibriModule.ColibriModuleEnum.Ui, nameof(this.CreateAndPopulateCustomUserShortcutsDictionaryAsync));
            }
        }

        public void UpdateCustomUserShortcutsDictionary(List<UserCommandShortcutsSettings> shortcutSettings)
        {
            // Outside initialisation, the update also refreshes the shortcuts on the JavaScript
            // side.
            this.UpdateCustomUserShortcutsDictionaryInternal(shortcutSettings, initialisationPhase: false);
        }

        public void UpdateCustomUserShortcutsDictionaryInternal(List<UserCommandShortcutsSettings> shortcutSettings, bool initialisationPhase)
        {
            Check.ArgumentNullCheck(shortcutSettings, nameof(shortcutSettings));

            // An invalid set is rejected as a whole: the previous custom table is kept and only
            // the key list is recomputed.
            if (!this.userShortcutSettingsService.QuicklyValidate(shortcutSettings))
            {
                this.log.Error("invalid shortcuts loaded.");
                this.ShowMessage(LiteralsResx.InvalidUserShortcutsSettingsLoaded, LiteralsResx.UserShortcutsSettings, ToastrTypeEnum.Error, ToastrMessageTypeEnum.Publish);
                this.KeyboardShortcuts = this.ExtractKeyboardShortcuts();
                return;
            }

            // Entries go into a new dictionary that is swapped in only after the loop. An
            // unsupported command type throws first, so the old table stays in use.
            var newDictionary = new Dictionary<string, UserCommandShortcutsSettings>();
            foreach (var userCommandShortcuts in shortcutSettings)
            {
                switch (userCommandShortcuts.CommandTypeEnum)
                {
                    case CommandTypeEnum.OpenColorQualityFromColorQualityTemplate:
                        {
                            if (this.colorQualityTemplateShortcutsAllowed)
                                newDictionary[userCommandShortcuts.KeyCode.Id] = userCommandShortcuts;

                            break;
                        }
                    case CommandTypeEnum.NewRecipeFromTemplate:
                        {
                            if (this.recipeShortcutsAllowed)
                                newDictionary[userCommandShortcuts.KeyCode.Id] = userCommandShortcuts;

                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException(nameof(userCommandShortcuts.CommandTypeEnum), userCommandShortcuts.CommandTypeEnum, "Unsupported OpenCommandUserShortcutSettings type.");
                }
            }

            this.customUserShortcutsPerKeyboardShortcut = newDictionary;
            this.KeyboardShortcuts = this.ExtractKeyboardShortcuts();

            // During initialisation the JavaScript refresh is skipped; outside it,
            // RefreshCurrentKeyboardShortcuts is resolved at runtime through dynamic.
            if (initialisationPhase)
                return;

            ((dynamic)this.JavaScriptViewModel).RefreshCurrentKeyboardShortcuts();
        }

        /// <summary>
        /// The count is 1 when free and 0 while a navigation holds the slot.
        /// </summary>
        public bool Loading => this.loadingSemaphoreSlim.CurrentCount < 1;

        public ImprovedObservableCollection<MenuNode> MenuItems
        {
            get => this.menuItems;
            private set => this.SetValue(ref this.menuItems, value);
        }

        public string SecondaryMenuCssClass
        {
            get => this.secondaryMenuCssClass;
            private set => this.SetValue(ref this.secondaryMenuCssClass, value);
        }

        public SecondaryMenuModuleEnum SecondaryMenuModule
        {
            get => this.secondaryMenuModule;
            private set => this.SetValue(ref this.secondaryMenuModule, value);
        }

        public string SecondaryMenuToolTip
        {
            get => this.secondaryMenuToolTip;
            private set => this.SetValue(ref this.secondaryMenuToolTip, value);
        }

        public bool SecondaryMenuCollapsed
        {
            get => this.secondaryMenuCollapsed;
            private set => this.SetValue(ref this.secondaryMenuCollapsed, value);
        }

        public List<string> KeyboardShortcuts
        {
            get => this.keyboardShortcuts;
            private set => this.SetValue(ref this.keyboardShortcuts, value);
        }

        /// <summary>
        /// Menu keys come first, then custom keys, so a key in both tables appears twice. Null
        /// tables are skipped, which lets this run before either table exists.
        /// </summary>
        private List<string> ExtractKeyboardShortcuts()
        {
            var keyboardShortcuts = new List<string>();

            if (this.menuNodesPerKeyboardShortcut is not null)
                keyboardShortcuts.AddRange(this.menuNodesPerKeyboardShortcut.Keys);

            if (this.customUserShortcutsPerKeyboardShortcut is not null)
                keyboardShortcuts.AddRange(this.customUserShortcutsPerKeyboardShortcut.Keys);
            return keyboardShortcuts;
        }

        [RamphastosCommand]
        public async Task TriggerShortcutCommand(string keyboardShortcut)
        {
            // A menu shortcut wins over a custom shortcut with the same key.
            if (this.menuNodesPerKeyboardShortcut.TryGetValue(keyboardShortcut, out var menuNodeWithParent))
            {
                // While a modal is open, menu shortcuts are ignored; the custom shortcut path
                // below has no such check.
                if (this.GetTopModal() is not null)
                {
                    this.log.DebugFormat("A modal dialog is open. This keyboardShortcut must skipped: associated command will must not be run.");
                    return;
                }
                // Only MenuItem nodes are ever stored in this table, so this guards the type test.
                if (menuNodeWithParent.Node is not MenuItem menuItem)
                {
                    this.log.DebugFormat("Node found for '{0}' is not a menu item.", keyboardShortcut);
                    return;
                }

                await this.NavigateAsync(menuItem.NavigationId).ConfigureAwait(true);
                return;
            }

            if (this.customUserShortcutsPerKeyboardShortcut.TryGetValue(keyboardShortcut, out var userCommandShortcutsSettings))
            {
                this.log.DebugFormat("UserCommandShortcut received '{0}'", keyboardShortcut);
                switch (userCommandShortcutsSettings.CommandTypeEnum)
                {
                    case CommandTypeEnum.OpenColorQualityFromColorQualityTemplate:
                        {
                            // Permission is checked again when the shortcut fires, not only when
                            // the table was built.
                            if (!this.colorQualityTemplateShortcutsAllowed)
                            {
                                this.log.Error("colorQualityTemplateShortcutsAllowed is false");
                                return;
                            }

                            // A template shortcut without an entity id cannot be run and raises an
                            // exception.
                            if (!userCommandShortcutsSettings.EntityOid.HasValue)
                            {
                                this.log.Error("userCommandShortcutsSettings.EntityOid so we saved not validated settings");
                                throw new NullReferenceException("EntityOid is null");
                            }

                            var commandParameters = new OpenEntityCommandParameters(userCommandShortcutsSettings.EntityOid.Value, this.mainViewModel, FolderType.ColorQuality);
                            // ConfigureAwait(false) lets the rest of this branch continue off the
                            // captured context, unlike the menu path, which keeps it.
                            var commandResult = await this.newColorQualityFromTemplateCommand.ExecuteAsync(commandParameters, this.RamphastosCancellationToken).ConfigureAwait(false);
                            // Success needs no message; on failure the command's own message is
                            // shown as an error toast.
                            if (commandResult.Success)
                            {
                                return;
                            }

                            this.ShowMessage(commandResult.Message, LiteralsResx.UserShortcutsSettings, ToastrTypeEnum.Error, ToastrMessageTypeEnum.Publish);
                            return;
                        }
                    case CommandTypeEnum.NewRecipeFromTemplate:
                        {
                            if (!this.recipeShortcutsAllowed)
                            {
                                this.log.Error("recipeShortcutsAllowed is false");
                                return;
                            }

                            if (!userCommandShortcutsSettings.EntityOid.HasValue)
                            {
                                this.log.Error("userCommandShortcutsSettings.EntityOid so we saved not validated settings");
                                throw new NullReferenceException("EntityOid is null");
                            }

                            var commandParameters = new NewRecipeFromTemplateCommandParameters(userCommandShortcutsSettings.EntityOid.Value, this.mainViewModel);
                            var commandResult = await this.newRecipeFromTemplateCommand.ExecuteAsync(commandParameters, this.RamphastosCancellationToken).ConfigureAwait(false);
                            if (commandResult.Success)
                            {
                                return;
                            }

                            this.ShowMessage(commandResult.Message, LiteralsResx.UserShortcutsSettings, ToastrTypeEnum.Error, ToastrMessageTypeEnum.Publish);
                            return;
                        }
                    default:
                        throw new ArgumentOutOfRangeException(nameof(userCommandShortcutsSettings.CommandTypeEnum), userCommandShortcutsSettings.CommandTypeEnum, "Unsupported OpenCommandUserShortcutSettings type.");
                }
            }

            // Reached when the key is in neither table.
            throw new InvalidOperationException("Could not find menu item for command '" + keyboardShortcut + "'.");
        }

        [RamphastosCommand]
        public async Task NavigationCommand(string navigationIdAsString)
        {
            // Clicks and shortcuts share NavigateAsync, so both get the same locking, culture
            // check and error handling.
            await this.NavigateAsync(navigationIdAsString).ConfigureAwait(true);
        }

        [RamphastosCommand]
        public void CollapseCommand()
        {
            this.SecondaryMenuCollapsed = !this.SecondaryMenuCollapsed;
        }

        /// <summary>
        /// The lookup already marks the found item and its parent active and clears the old path;
        /// an unknown id is ignored instead of throwing.
        /// </summary>
        internal void MarkActive(string navigationIdAsString)
        {
            var item = this.TryGetMenuItemById(navigationIdAsString);
            if (item is null)
                return;

            item.Active = true;
        }

        internal async Task NavigateAsync(string? navigationIdAsString)
        {
            var waitSuccess = false;
            try
            {
                // A null or empty id only logs; Loading is still announced in finally.
                if (string.IsNullOrEmpty(navigationIdAsString))
                {
                    this.log.Debug("NavigateAsync: navigationIdAsString was null");
                    return;
                }

                this.log.DebugFormat("Navigating '{0}'", navigationIdAsString);
                // This lookup moves the highlight before the semaphore wait, so the menu shows the
                // new item even while an earlier navigation is still running.
                var menuItem = this.TryGetMenuItemById(navigationIdAsString);
                if (menuItem is null)
                    throw new InvalidOperationException("Could not find menu item for command '" + navigationIdAsString + "'.");

                // If the application culture is null or invariant, it is restored from the user
                // state before navigating.
                if (this.WindowModel?.ApplicationModel is not null
                    && (this.WindowModel.ApplicationModel.Culture is null || CultureInfo.InvariantCulture.Equals(this.WindowModel.ApplicationModel.Culture)))
                {
                    this.log.Debug("Culture is null or invariant, we want to set it again.");
                    if (this.WindowModel.ApplicationModel is not MainApplicationModel mainApplicationModel)
                    {
                        this.log.Error("We have no main application model!");
                    }
                    else
                    {
                        mainApplicationModel.SetCultureInfoFromUserState();
                    }
                }

                // A timeout of -1 waits without limit. Cancellation throws
                // OperationCanceledException, which is caught below; waitSuccess then stays false,
                // so nothing is released.
                waitSuccess = await this.loadingSemaphoreSlim.WaitAsync(-1, this.RamphastosCancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                // Announced right after the slot is taken, so the view sees Loading as true.
                this.OnPropertyChanged(nameof(this.Loading));
                await SleepService.WaitForLoadingAnimationAsync(this.RamphastosCancellationToken).ConfigureAwait(true);
                var pageChangedResult = await menuItem.NavigationActionAsync(this.mainViewModel, this.RamphastosCancellationToken).ConfigureAwait(true);
                // Success returns here; finally still releases the slot.
                if (pageChangedResult.Success)
                    return;

                this.log.ErrorFormat("Could not execute command. Reason: '{0}'", pageChangedResult.Message);
                // The toast is titled with the module name from the white-label service.
                this.CreateToastr(pageChangedResult.Message, this.whiteLabelService.ModuleName(ColibriModule.AllModules), ToastrTypeEnum.Error, ToastrMessageTypeEnum.Publish);
            }
            catch (Exception exception)
            {
                // Every failure, including an unknown id and cancellation, ends here as a logged
                // error message instead of reaching the caller.
                this.ShowErrorAndLogDetails(this.log, exception, ColibriModule.ColibriModuleEnum.Ui, nameof(this.NavigateAsync));
            }
            finally
            {
                // Release only what was acquired: releasing a slot not held would push the count
                // past its maximum of 1 and throw SemaphoreFullException.
                if (waitSuccess)
                    _ = this.loadingSemaphoreSlim.Release();

                this.OnPropertyChanged(nameof(this.Loading));
            }
        }

        /// <summary>
        /// Each of the three properties is set on its own through SetValue.
        /// </summary>
        public void SetSecondary(string newCssClass, SecondaryMenuModuleEnum newSecondaryModule, string newToolTip)
        {
            this.SecondaryMenuCssClass = newCssClass;
            this.SecondaryMenuModule = newSecondaryModule;
            this.SecondaryMenuToolTip = newToolTip;
        }

        internal void TriggerUiUpdate()
        {
            // Raises a change for MenuItems without replacing the collection, so the view can read
            // the same nodes again.
            this.OnPropertyChanged(nameof(this.MenuItems));
        }

        /// <summary>
        /// Old paths are cleared before the new one is set, so a shared parent ends up active.
        /// Example: items A and B share branch X, and A is active. Selecting B first clears A and
        /// X, then sets B and X, so X stays highlighted.
        /// </summary>
        private void MakeActive(Queue<MenuNodeWithParent> itemQueue)
        {
            if (this.currentActiveMenuReversePath != null)
            {
                Deactivate(this.beforeActiveMenuReversePath);
                Deactivate(this.currentActiveMenuReversePath);
            }

            // A null queue only clears, without recording a new path.
            if (itemQueue == null)
                return;

            // The current path becomes the previous one, so the next MakeActive clears both.
            this.beforeActiveMenuReversePath = this.currentActiveMenuReversePath;
            this.currentActiveMenuReversePath = itemQueue;
            Activate(itemQueue);
        }

        private static void Activate(Queue<MenuNodeWithParent> nodes)
        {
            SetNodes(true, nodes);
        }

        private static void Deactivate(Queue<MenuNodeWithParent>? nodes)
        {
            if (nodes == null)
                return;

            SetNodes(false, nodes);
        }

        /// <summary>
        /// Only the node and its stored nearest parent are set; branches higher up keep their
        /// flags.
        /// </summary>
        private static void SetNodes(bool active, IReadOnlyCollection<MenuNodeWithParent>? nodes)
        {
            if (nodes == null)
                return;

            foreach (var node in nodes)
            {
                node.Node.Active = active;
                if (node.Parent is not null)
                    node.Parent.Active = active;
            }
        }

        public MenuItem? TryGetMenuItemById(string? navigationIdAsString)
        {
            // Calling before InitMainMenu throws, and so does a null id; an empty or unknown id
            // returns null.
            if (this.menuNodesPerNavigationId is null)
                throw new Exception("Init failed");

            if (navigationIdAsString is null)
                throw new Exception("navigationIdAsString is null");

            if (!this.menuNodesPerNavigationId.TryGetValue(navigationIdAsString, out var NoteWithParent))
                return null;

            // Looking up an id also makes it the active path: the found node and its parent are
            // marked active, and the previous path is deactivated. An unknown id, such as one of a
            // hidden or disabled item (those are not indexed), returns null and changes nothing.
            var queue = new Queue<MenuNodeWithParent>([NoteWithParent]);
            // A one-entry queue with the found node and its parent becomes the new active path.
            this.MakeActive(queue);

            // The table holds only MenuItem nodes, so this cast does not yield null for a found
            // entry.
            return NoteWithParent.Node as MenuItem;
        }

        /// <summary>
        /// Pairs an indexed node with its nearest enclosing branch, or null for top-level items. It
        /// is a record, so two instances with the same node and parent compare equal.
        /// </summary>
        private record MenuNodeWithParent(MenuNode Node, MenuNode? Parent);
    }
}
