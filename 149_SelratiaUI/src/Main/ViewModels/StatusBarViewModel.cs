/*
 * Holds the status bar texts (user, database, version, spectrometer, licence period and memory
 * usage) and a visibility flag for each. Initialize fills them once from the UI settings, so it
 * must run before the values mean anything. It also starts a two-second timer that keeps
 * MemoryUsage current while that item is shown. The timer lives until Dispose or the next
 * Initialize. The spectrometer text is refreshed whenever SelectedSpectrometerChanged is called,
 * and SpectroConfigCommand opens the spectrometer configuration.
 */
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;
using ObriLin.Core.Commands;
using System;
using System.Threading.Tasks;
using System.Timers;

namespace Selratia.Ui.Main.ViewModels
{
    public class StatusBarViewModel : ColibriViewModel, IDisposable
    {
        private readonly IAppType appType;
        private readonly IVersionHelper versionHelper;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// This is null whenever no memory refresh is running; only StartMemoryUpdateTimer creates
        /// it and only StopMemoryUpdateTimer clears it.
        /// </summary>
        private System.Timers.Timer? memoryUpdateTimer;
        private readonly IColibriLoggerSingleton logger;

        public StatusBarViewModel(IAppType appType, IVersionHelper versionHelper, IObjectFactory objectFactory, IColibriLoggerSingleton logger)
        {
            WatchPropertyChanges = true;
            this.appType = appType;
            this.versionHelper = versionHelper;
            this.objectFactory = objectFactory;
            this.logger = logger;
        }

        private string? database;

        public string? Database
        {
            get => database;
            private set => SetValue(ref database, value);
        }

        private bool displayDatabase;

        public bool DisplayDatabase
        {
            get => displayDatabase; 
            private set => SetValue(ref displayDatabase, value);
        }

        private string? username;

        public string? Username
        {
            get => username;
            private set => SetValue(ref username, value);
        }

        private bool displayUsername;

        public bool DisplayUsername
        {
            get => displayUsername; 
            private set => SetValue(ref displayUsername, value);
        }

        private string? version;

        public string? Version
        {
            get => version;
            private set => SetValue(ref version, value);
        }

        private bool displayVersion;

        public bool DisplayVersion
        {
            get => displayVersion; 
            private set => SetValue(ref displayVersion, value);
        }

        private string? spectrometer;

        public string? Spectrometer
        {
            get => spectrometer;
            private set => SetValue(ref spectrometer, value);
        }

        private bool displaySpectrometer;

        public bool DisplaySpectrometer
        {
            get => displaySpectrometer; 
            private set => SetValue(ref displaySpectrometer, value);
        }

        private string? remainingLicensePeriod;

        public string? RemainingLicensePeriod
        {
            get => remainingLicensePeriod; 
            private set => SetValue(ref remainingLicensePeriod, value);
        }

        private bool displayRemainingLicensePeriod;
        public bool DisplayRemainingLicensePeriod 
        {
            get => displayRemainingLicensePeriod; 
            private set => SetValue(ref displayRemainingLicensePeriod, value);
        }

        private string? memoryUsage;
        public string? MemoryUsage
        {
            get => memoryUsage;
            private set => SetValue(ref memoryUsage, value);
        }

        private bool displayMemoryUsage;
        public bool DisplayMemoryUsage
        {
            get => displayMemoryUsage;
            private set => SetValue(ref displayMemoryUsage, value);
        }

        public void Initialize(UiSettings uiSettings)
        {
            DisplayUsername = uiSettings.StatusBarDisplayUsername;
            DisplayVersion = uiSettings.StatusBarDisplayVersion;
            // In the web case the database is never shown, whatever the setting says.
            DisplayDatabase = !appType.IsWebCase && uiSettings.StatusBarDisplayDatabase;
            DisplaySpectrometer = uiSettings.StatusBarDisplaySpectrometer;
            DisplayRemainingLicensePeriod = uiSettings.StatusBarDisplayRemainingLicensePeriod;
            // Only a setting equal to true enables the memory item.
            DisplayMemoryUsage = uiSettings.StatusBarDisplayMemoryUsage == true;

            // The user name is always read, whatever DisplayUsername says. The database name below
            // is fetched only when it will be displayed; otherwise it keeps its previous value,
            // which is null on a fresh instance.
            Username = objectFactory.Create<IUserState>().GetDisplayName();

            if (DisplayDatabase)
            {
                var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
                Database = userDbConnection.ReadonlyColibriDbConnection.DisplayName;
            }

            Version = versionHelper.ExtendedVersionCaption();
            Spectrometer = GetActiveSpectroIdentifier();
            RemainingLicensePeriod = GetRemainingLicensePeriod();
            MemoryUsage = GetMemoryUsage();

            // The timer starts last, after DisplayMemoryUsage is settled, because it is only
            // created when that flag is true.
            StartMemoryUpdateTimer();
        }

        private void StartMemoryUpdateTimer()
        {
            // Stopping first means a second Initialize replaces the running timer instead of
            // leaving two timers updating MemoryUsage.
            StopMemoryUpdateTimer();

            if (!DisplayMemoryUsage)
                return;

            memoryUpdateTimer = new System.Timers.Timer();
            memoryUpdateTimer.Interval = 2000;
            // System.Timers.Timer repeats by default. With no synchronizing object it raises
            // Elapsed on a thread-pool thread, so MemoryUsage is set off the UI thread every 2000
            // ms.
            memoryUpdateTimer.Elapsed += (_, _) => MemoryUsage = GetMemoryUsage();
            memoryUpdateTimer.Start();
        }

        private void StopMemoryUpdateTimer()
        {
            if (memoryUpdateTimer == null)
                return;

            // Stop, dispose and null run in this order so the method can be called repeatedly,
            // from Dispose or a later Initialize, without touching a disposed timer.
            memoryUpdateTimer.Stop();
            memoryUpdateTimer.Dispose();
            memoryUpdateTimer = null;
        }

        [RamphastosCommand]
        public async Task SpectroConfigCommand()
        {
            try
            {
                // ConfigureAwait(false) lets the rest of the method, including the error report
                // below, continue off the captured context.
                await ConfigureSpectrometerAsync().ConfigureAwait(false);
            }
            catch (Exception ex) 
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Device, nameof(SpectroConfigCommand));
            }
        }

        public override void SelectedSpectrometerChanged(WebSpectroDevice spectro)
        {
            // A null device is ignored and the previously shown name stays; otherwise the text is
            // the device's ToString result.
            if (spectro is not null)
                Spectrometer = spectro.ToString();
        }

        public void Dispose()
        {
            StopMemoryUpdateTimer();
        }
    }
}
