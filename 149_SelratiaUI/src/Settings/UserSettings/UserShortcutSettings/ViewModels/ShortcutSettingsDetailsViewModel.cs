/*
 * Backs the editor for a single user command shortcut: a command type, a key code and a selected
 * library entity. Initialize must run first, because every property setter writes its value
 * straight back into the stored settings object and clears that field's invalid flag. The two
 * permission flags decide which command types are offered and whether entity selection is enabled.
 * Selecting an entity opens a modal library with a loading indicator and then takes the chosen
 * element's Oid and Name through a callback. Reset writes undefined or empty values back and asks
 * the JavaScript side to refresh.
 */
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Settings.UserSettings.UserShortcutSettings.ViewModels
{
    public class ShortcutSettingsDetailsViewModel : ColibriViewModel
    {
        private readonly ILibraryUiService libraryUiService;
        private readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// Settings object being edited; property setters write into it, so it must be assigned
        /// before any of them run.
        /// </summary>
        private UserCommandShortcutsSettings settings;
        private Action<bool> setLoadingAction;

        private bool colorQualityTemplateShortcutsAllowed;
        private bool colormatchTemplateShortcutsAllowed;

        /// <summary>
        /// Always starts with CommandType.Undefined, then gains one entry per enabled permission
        /// flag, so it holds one to three items.
        /// </summary>
        public IList<CommandType> AllAllowedCommandTypes;
        private CommandTypeEnum commandTypeEnum;
        private bool invalidCommandType;

        private string keyCodeId;
        private bool invalidKeyCode;
        private string entityName;
        private bool invalidEntityName;

        public ShortcutSettingsDetailsViewModel(ILibraryUiService libraryUiService,
            IColibriLoggerSingleton logger)
        {
            this.libraryUiService = libraryUiService;
            this.logger = logger;
        }

        /// <summary>
        /// The order matters: settings and the flags are stored first, the allowed list is built
        /// from those flags, and only then are the properties loaded from settings, whose setters
        /// write the same values back.
        /// </summary>
        public void Initialize(UserCommandShortcutsSettings aSettings, Action<bool> aSetLoadingAction, bool colorQualityTemplateShortcutsAllowedFlag, bool recipeShortcutsAllowedFlag)
        {
            Check.ArgumentNullCheck(aSettings, nameof(aSettings), nameof(Initialize));

            settings = aSettings;
            setLoadingAction = aSetLoadingAction;

            colorQualityTemplateShortcutsAllowed = colorQualityTemplateShortcutsAllowedFlag;
            colormatchTemplateShortcutsAllowed = recipeShortcutsAllowedFlag;
            WatchPropertyChanges = true;

            InitializeAllAllowedCommandTypes();
            CommandTypeEnum = settings.CommandTypeEnum;
            KeyCodeId = settings.KeyCodeId;
            EntityName = settings.EntityName;
        }

        private void InitializeAllAllowedCommandTypes()
        {
            AllAllowedCommandTypes = new List<CommandType> { CommandType.Undefined };

            if (colorQualityTemplateShortcutsAllowed)
                AllAllowedCommandTypes.Add(CommandType.OpenColorQualityFromColorQualityTemplate);

            if (colormatchTemplateShortcutsAllowed)
                AllAllowedCommandTypes.Add(CommandType.OpenRecipeFromTemplate);
        }

        /// <summary>
        /// True only when both permission flags are off, which also disables entity selection.
        /// </summary>
        public bool Disabled => !colorQualityTemplateShortcutsAllowed && !colormatchTemplateShortcutsAllowed;

        public CommandTypeEnum CommandTypeEnum
        {
            get { return commandTypeEnum; }
            set
            {
                InvalidCommandType = false;
                SetValue(ref commandTypeEnum, value);
                settings.CommandTypeEnum = value;
                // SelectEntityDisabled is derived from this value, so its change is raised by hand
                // here.
                OnPropertyChanged(nameof(SelectEntityDisabled));
            }
        }

        public bool InvalidCommandType
        {
            get { return invalidCommandType; }
            set { SetValue(ref invalidCommandType, value); }
        }

        /// <summary>
        /// Builds a new list on each read: Undefined followed by Ctrl+F1 through Ctrl+F12, 13
        /// entries in all.
        /// </summary>
        public IList<ShortcutKeyCode> AllKeyCodes => new List<ShortcutKeyCode>
        {
            ShortcutKeyCode.Undefined,
            ShortcutKeyCode.CtrlPlusF1,
            ShortcutKeyCode.CtrlPlusF2,
            ShortcutKeyCode.CtrlPlusF3,
            ShortcutKeyCode.CtrlPlusF4,
            ShortcutKeyCode.CtrlPlusF5,
            ShortcutKeyCode.CtrlPlusF6,
            ShortcutKeyCode.CtrlPlusF7,
            ShortcutKeyCode.CtrlPlusF8,
            ShortcutKeyCode.CtrlPlusF9,
            ShortcutKeyCode.CtrlPlusF10,
            ShortcutKeyCode.CtrlPlusF11,
            ShortcutKeyCode.CtrlPlusF12
        };

        public string KeyCodeId
        {
            get { return keyCodeId; }
            set
            {
                InvalidKeyCode = false;
                SetValue(ref keyCodeId, value);
                settings.KeyCodeId = value;
            }
        }

        public bool InvalidKeyCode
        {
            get { return invalidKeyCode; }
            set { SetValue(ref invalidKeyCode, value); }
        }

        /// <summary>
        /// Writes only into settings and keeps no view-model copy, so no property change is raised
        /// for the Oid.
        /// </summary>
        private void SetEntityOid(Guid? oid)
        {
            settings.EntityOid = oid;
        }

        public string EntityName
        {
            get { return entityName; }
            // Private because the name only changes through a library selection callback or Reset.
            private set
            {
                InvalidEntityName = false;
                SetValue(ref entityName, value);
                settings.EntityName = value;
            }
        }

        public bool InvalidEntityName
        {
            get { return invalidEntityName; }
            set { SetValue(ref invalidEntityName, value); }
        }

        /// <summary>
        /// The setters already clear each invalid flag, so ResetInvalidStates mainly repeats that;
        /// the dynamic update call then pushes the cleared state to the JavaScript view model.
        /// </summary>
        private void Reset()
        {
            CommandTypeEnum = CommandTypeEnum.Undefined;
            KeyCodeId = ShortcutKeyCode.Undefined.Id;
            EntityName = string.Empty;
            SetEntityOid(null);
            ResetInvalidStates();

            ((dynamic)JavaScriptViewModel).update();
        }

        public void ResetInvalidStates()
        {
            InvalidCommandType = false;
            InvalidKeyCode = false;
            InvalidEntityName = false;
        }

        
        /// <summary>
        /// Selection is blocked while no command type is chosen or when no shortcut kind is allowed
        /// at all.
        /// </summary>
        public bool SelectEntityDisabled => CommandTypeEnum == CommandTypeEnum.Undefined || Disabled;

        [RamphastosCommand]
        public async Task SelectEntityCommand()
        {
            // Undefined does nothing, the two template command types open their matching library
            // picker, and any other value throws ArgumentOutOfRangeException.
            switch (CommandTypeEnum)
            {
                case CommandTypeEnum.Undefined:
                    break;
                    

                case CommandTypeEnum.OpenColorQualityFromColorQualityTemplate:
                    await SelectColorqualityTemplateAsync();
                    break;
                    
                case CommandTypeEnum.NewRecipeFromTemplate:
                    await SelectColormatchTemplateAsync();
                    break;
                    

                default:
                    throw new ArgumentOutOfRangeException(nameof(CommandTypeEnum), CommandTypeEnum, "Unknown CommandTypeEnum");
            }
        }

        /// <summary>
        /// Returns at once when color quality shortcuts are not allowed. The finally block turns
        /// the loading indicator off even when the wait or the picker throws or is cancelled.
        /// </summary>
        private async Task SelectColorqualityTemplateAsync()
        {
            if (!colorQualityTemplateShortcutsAllowed)
                return;

            try
            {
                setLoadingAction?.Invoke(true);
                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
                await libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(this, OnColorQualityTemplateSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
            }
            finally
            {
                setLoadingAction?.Invoke(false);
            }
        }

        /// <summary>
        /// Only the first selected element is used; anything that is not an IPreviewColorQuality is
        /// logged and ignored. Exceptions are logged rather than rethrown, and a completed task is
        /// always returned.
        /// </summary>
        private Task OnColorQualityTemplateSelected(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
        {
            try
            {
                if (elementSelectedEventArgsGeneric.Elements.FirstOrDefault() is not IPreviewColorQuality previewRecipe)
                {
                    logger.Error("first element was not an IPreviewColorQuality");
                    return Task.FromResult(0);
                }

                SetEntityOid(previewRecipe.Oid);
                EntityName = previewRecipe.Name;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return Task.FromResult(0);
        }

        private async Task SelectColormatchTemplateAsync()
        {
            if (!colormatchTemplateShortcutsAllowed)
                return;

            try
            {
                setLoadingAction?.Invoke(true);
                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

                // The context stays active for the whole awaited picker call and is disposed once
                // it returns or throws.
                using (new OnlyColormatchTemplateContext())
                {
                    await libraryUiService.SelectColormatchTemplateAsync(this, OnRecipeSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
                }
            }
            finally
            {
                setLoadingAction?.Invoke(false);
            }
        }

        /// <summary>
        /// Same flow as the color quality callback, but it expects an IPreviewRecipe as the first
        /// element.
        /// </summary>
        private Task OnRecipeSelected(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
        {
            try
            {
                if (elementSelectedEventArgsGeneric.Elements.FirstOrDefault() is not IPreviewRecipe previewRecipe)
                {
                    logger.Error("first element was not an IPreviewColorQuality");
                    return Task.FromResult(0);
                }

                SetEntityOid(previewRecipe.Oid);
                EntityName = previewRecipe.Name;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return Task.FromResult(0);
        }

        [RamphastosCommand]
        public void ResetCommand()
        {
            Reset();
        }
    }
}
