/*
 * Supplies the details for a system information view: application name, user, database, version,
 * release date, default group and active spectrometer. The values are snapshots taken when
 * Initialize runs. Only the spectrometer name changes afterwards, through
 * SelectedSpectrometerChanged. SpectroConfigCommand opens the spectrometer configuration and
 * reports failures rather than throwing them.
 */
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;
using ObriLin.Core.Commands;
using System;
using System.Threading.Tasks;

namespace Selratia.Ui.Main.ViewModels
{
    public class SystemInformationViewModel : ColibriViewModel
    {
        private readonly IAppType appType;
        private readonly IVersionHelper versionHelper;
        private readonly IApplicationHelper applicationHelper;
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLoggerSingleton logger;

        public SystemInformationViewModel(IAppType appType, IVersionHelper versionHelper, IApplicationHelper applicationHelper, IObjectFactory objectFactory, IColibriLoggerSingleton logger)
        {
            WatchPropertyChanges = true;
            this.versionHelper = versionHelper;
            this.applicationHelper = applicationHelper;
            this.appType = appType;
            this.objectFactory = objectFactory;
            this.logger = logger;
        }

        private string? database;

        public string? Database
        {
            get => database;
            private set => SetValue(ref database, value);
        }

        private string? username;

        public string? Username
        {
            get => username;
            private set => SetValue(ref username, value);
        }

        private string? version;

        public string? Version
        {
            get => version;
            private set => SetValue(ref version, value);
        }

        private string? releaseDate;

        public string? ReleaseDate
        {
            get => releaseDate;
            private set => SetValue(ref releaseDate, value);
        }

        private string? defaultGroup;

        public string? DefaultGroup
        {
            get => defaultGroup;
            private set => SetValue(ref defaultGroup, value);
        }

        private string? spectro;

        public string? Spectro
        {
            get => spectro;
            private set => SetValue(ref spectro, value);
        }

        /// <summary>
        /// Drives whether the database row is visible; it is false in the web case, where Database
        /// is never filled.
        /// </summary>
        private bool showDbInfo;

        public bool ShowDbInfo
        {
            get => showDbInfo; 
            private set => SetValue(ref showDbInfo, value);
        }

        private string? applicationName;

        public string? ApplicationName
        {
            get => applicationName; 
            private set => SetValue(ref applicationName, value);
        }

        public void Initialize()
        {
            ApplicationName = applicationHelper.ApplicationName;

            Username = objectFactory.Create<IUserState>().GetDisplayName();

            // In the web case the database lookup is skipped, so Database keeps its previous
            // value, which is null on a fresh instance.
            ShowDbInfo = !appType.IsWebCase;

            if (ShowDbInfo)
            {
                var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
                Database = userDbConnection.ReadonlyColibriDbConnection.DisplayName;
            }

            Version = versionHelper.ExtendedVersionCaption();
            // The stored UTC release time is formatted with the current culture's short date
            // pattern and is not converted to local time first.
            ReleaseDate = versionHelper.ReleaseDateTimeUtc.ToShortDateString();
            // DefaultGroup is always set to the empty string here and never to a looked-up value.
            DefaultGroup = "";
            Spectro = GetActiveSpectroIdentifier();
        }

        [RamphastosCommand]
        public async Task SpectroConfigCommand()
        {
            try
            {
                // Any exception from the configuration is caught and reported under the Device
                // module instead of reaching the command's caller. This includes exceptions raised
                // after the await resumes off the captured context.
                await ConfigureSpectrometerAsync().ConfigureAwait(false);
            }
            catch(Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Device, nameof(SpectroConfigCommand));
            }
        }

        public override void SelectedSpectrometerChanged(WebSpectroDevice spectrometer)
        {
            // A null device leaves the current name; otherwise the device's ToString text is
            // shown.
            if (spectrometer is not null)
                Spectro = spectrometer.ToString();
        }
    }
}
