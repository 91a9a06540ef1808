/*
 * Backs the UI settings page, where each bound property reads and writes one field of the current
 * user's UiSettings object. Initialize takes that object from the user state and fills the
 * temperature unit choices. It must run before any of those properties is read, since the field is
 * null until then. Status bar setters refresh the status bar with the changed object and then
 * store it through the repository, waiting for the save to finish. The illuminant and temperature
 * setters only store it. ConfirmClose and the search grid reset work on the user state directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Startup.Common.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Domain.ExecutionContexts;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.Routing;
using Selratia.Domain.RepositoryExtensions.Settings;

namespace Selratia.Ui.Settings.UserSettings.UiSettings.ViewModels
{
    public class UiSettingsViewModel : ColibriViewModel
    {
        private readonly IColibriLogger logger;
        private readonly ISettingsRepository settingsRepository;

        private readonly IObjectFactory objectFactory;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IAppType appType;
        /// <summary>
        /// Shared by every setting property; assigned in Initialize and changed in place before
        /// each save.
        /// </summary>
        private Selratia.Domain.DbEntities.Settings.UiSettings uiSettings;
        private string title;
        private bool confirmClose;
        public UiSettingsViewModel(IColibriLogger logger, ISettingsRepository settingsRepository, IWhiteLabelService whiteLabelService, IObjectFactory objectFactory, IAppType appType)
        {
            this.logger = logger;
            this.settingsRepository = settingsRepository;
            this.whiteLabelService = whiteLabelService;
            this.objectFactory = objectFactory;
            this.appType = appType;
            WatchPropertyChanges = true;
            // In the global settings context the title gets a whitened prefix; otherwise it is
            // just the UI settings literal.
            Title = GlobalSettingsContext.GlobalSettingsContextActive
                    ? whiteLabelService.Whiten(LiteralsResx.ColorTools) + " - " + LiteralsResx.UiSettings
                    : LiteralsResx.UiSettings;
        }

        public void Initialize()
        {
            uiSettings = objectFactory.Create<IUserState>().UiSettings;
            // Each call appends one entry per unit, pairing the unit with its whitened display
            // literal.
            temperatureUnitsItems.AddRange(TemperatureUnits.AllUnits.Select(
                                               unit => new TemperatureUnitListItem(unit,
                                                                                   whiteLabelService.Whiten(TemperatureUnits
                                                                                                                .GetLiteralResx(
                                                                                                                    unit)))));
        }

        public string Title
        {
            get => title;
            private set => SetValue(ref title, value);
        }

        public bool SpecialStyleActive => IsSpecialStyleActive();

        /// <summary>
        /// Falls back to the standard style when no current style is reported.
        /// </summary>
        public UiStyleEnumeration CurrentTheme => GetCurrentStyle() ?? UiStyleEnumeration.Standard;

        /// <summary>
        /// Exposes the special style as its enum number, or 0 when none is active.
        /// </summary>
        public int ActiveSpecialStyle => GetSpecialStyle() is { } specialStyle ? (int)specialStyle : 0;

        /// <summary>
        /// Empty when no special style is active; otherwise the display name looked up for that
        /// style.
        /// </summary>
        public string ActiveSpecialStyleName => GetSpecialStyle() is { } specialStyle
                                                    ? UiStyle.GetUiStyleByEnum(specialStyle).DisplayName
                                                    : "";

        /// <summary>
        /// Same lookup as the name, giving the icon CSS class or an empty string.
        /// </summary>
        public string ActiveSpecialStyleIconCssClass => GetSpecialStyle() is { } specialStyle
                                                            ? UiStyle.GetUiStyleByEnum(specialStyle).IconCssClass
                                                            : "";

        public bool StatusBarEnabled
        {
            get => uiSettings.StatusBarEnabled;
            set
            {
                // The field is set first so the status bar update and the save both see the new
                // value. Wait blocks the setter until the repository call completes. The other
                // status bar setters follow the same order.
                uiSettings.StatusBarEnabled = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public bool DisplayDatabase
        {
            get => uiSettings.StatusBarDisplayDatabase;
            set
            {
                uiSettings.StatusBarDisplayDatabase = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        /// <summary>
        /// Only the app type flagged IsColibri offers the database option;
        /// ShowDisplayRemainingLicensePeriod uses the same test.
        /// </summary>
        public bool ShowDisplayDatabaseOption => appType.IsColibri;

        public bool DisplayUsername
        {
            get => uiSettings.StatusBarDisplayUsername;
            set
            {
                uiSettings.StatusBarDisplayUsername = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public bool DisplayVersion
        {
            get => uiSettings.StatusBarDisplayVersion;
            set
            {
                uiSettings.StatusBarDisplayVersion = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public bool DisplaySpectrometer
        {
            get => uiSettings.StatusBarDisplaySpectrometer;
            set
            {
                uiSettings.StatusBarDisplaySpectrometer = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public bool DisplayRemainingLicensePeriod
        {
            get => uiSettings.StatusBarDisplayRemainingLicensePeriod;
            set
            {
                uiSettings.StatusBarDisplayRemainingLicensePeriod = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public bool ShowDisplayRemainingLicensePeriod => appType.IsColibri;

        public bool DisplayMemoryUsage
        {
            // Reads as false unless the stored value is exactly true.
            get => uiSettings.StatusBarDisplayMemoryUsage is true;
            set
            {
                uiSettings.StatusBarDisplayMemoryUsage = value;
                UpdateStatusBar(uiSettings);
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public bool DisplayValuesForAllIlluminants
        {
            get => uiSettings.ShadePreviewDisplayValuesForAllIlluminants;
            set
            {
                // Not a status bar field, so only the save follows the change.
                uiSettings.ShadePreviewDisplayValuesForAllIlluminants = value;
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        public TemperatureUnitsEnum TemperatureUnit
        {
            get => uiSettings.TemperatureUnit;
            set
            {
                uiSettings.TemperatureUnit = value;
                settingsRepository.SaveUiSettingsForCurrentUserAsync(uiSettings, CancellationToken.None).Wait();
            }
        }

        /// <summary>
        /// One temperature choice: the unit and the whitened text shown for it.
        /// </summary>
        public record TemperatureUnitListItem(TemperatureUnitsEnum Unit, string ShortString);

        private List<TemperatureUnitListItem> temperatureUnitsItems = new();

        /// <summary>
        /// Empty until Initialize has filled it.
        /// </summary>
        public IReadOnlyCollection<TemperatureUnitListItem> AvailableTemperatureUnits => temperatureUnitsItems;

        [RamphastosCommand]
        public void ResetSearchGridSettings()
        {
            try
            {
                // Clears both column settings stores on the user state; the success toast appears
                // only if both clears finish without throwing.
                var userState = objectFactory.Create<IUserState>();
                userState.LibraryStateSettings.SearchGridColumnDefinitions.ColumnSettingsByPropertyName.Clear();
                userState.LibraryStateSettings.GenericSearchGridColumnDefinitions.Clear();
                CreateToastr(LiteralsResx.DONE, General.DisplayName, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastSuccess);
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown as an error for this command instead of
                // propagating.
                ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Colibri, nameof(ResetSearchGridSettings));
            }
        }

        [RamphastosWatchOnClient]
        public bool ConfirmClose
        {
            get
            {
                 // Each read reloads the value from the user state's UiSettings and overwrites the
                 // local field, so the field holds whatever was last read or set.
                 confirmClose = objectFactory.Create<IUserState>().UiSettings.GetConfirmCloseOrDefault();
                 return confirmClose;
            }
            set
            {
                // The field is updated and the change notified first, then the same value is
                // written into the user state's UiSettings; no repository save follows here,
                // unlike the other settings.
                SetValue(ref confirmClose, value);
                objectFactory.Create<IUserState>().UiSettings.ConfirmClose = confirmClose;
            }
        }
    }
}
