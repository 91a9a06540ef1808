/*
 * Edits the global maintenance message, which is an active flag plus text, backed by the settings
 * repository. InitializeAsync loads the stored settings, creating them if absent, and copies them
 * into the properties. SaveSettingsCommand loads the same record, overwrites it with the current
 * properties, saves it and shows a success toast. Both paths catch any exception, show it and log
 * it, so their tasks complete without faulting.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels
{
    public class GlobalMaintenanceMessageSettingsViewModel : ColibriViewModel
    {
        private readonly IColibriLogger logger;
        private readonly ISettingsRepository settingsRepository;
        private bool active;
        private string message;

        public GlobalMaintenanceMessageSettingsViewModel(IColibriLogger logger, ISettingsRepository settingsRepository)
        {
            this.logger = logger;
            this.settingsRepository = settingsRepository;
            WatchPropertyChanges = false;
        }

        [RamphastosWatchOnClient]
        public bool Active
        {
            get => active;
            set => SetValue(ref active, value);
        }

        [RamphastosWatchOnClient]
        public string Message
        {
            get => message;
            set => SetValue(ref message, value);
        }

        [RamphastosCommand]
        public Task SaveSettingsCommand()
        {
            return TrySaveSettingsAsync();
        }

        public Task InitializeAsync()
        {
            return TryReadSettingsFromConfigurationAsync();
        }

        public void AssignSettings(GlobalMaintenanceMessageSettings settings)
        {
            Active = settings.Active;
            // A stored null message is shown as an empty string.
            Message = settings.Message ?? string.Empty;
        }

        /// <summary>
        /// Builds a detached settings object from the current properties; nothing is saved.
        /// </summary>
        public GlobalMaintenanceMessageSettings ToSettings()
        {
            var settings = new GlobalMaintenanceMessageSettings();
            SetSettings(settings);
            return settings;
        }

        private void SetSettings(GlobalMaintenanceMessageSettings settings)
        {
            settings.Active = Active;
            settings.Message = Message;
        }

        private async Task TrySaveSettingsAsync()
        {
            try
            {
                // The stored record is fetched first so the save updates it instead of building a
                // new one. Because of ConfigureAwait(false), the remaining steps may run off the
                // calling context.
                var settings = await settingsRepository.GetOrCreateGlobalMaintenanceMessageSettingsAsync(RamphastosCancellationToken).ConfigureAwait(false);
                SetSettings(settings);
                await SaveAsync(settings);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.WpfFramework, nameof(TrySaveSettingsAsync));
            }
        }

        private async Task TryReadSettingsFromConfigurationAsync()
        {
            try
            {
                // With ConfigureAwait(false), AssignSettings and its property change notifications
                // may run on a thread-pool thread.
                var settings = await settingsRepository.GetOrCreateGlobalMaintenanceMessageSettingsAsync(RamphastosCancellationToken).ConfigureAwait(false);
                AssignSettings(settings);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.WpfFramework, nameof(TryReadSettingsFromConfigurationAsync));
            }
        }

        private async Task SaveAsync(GlobalMaintenanceMessageSettings settings)
        {
            await settingsRepository.SaveGlobalMaintenanceMessageSettingsAsync(settings, RamphastosCancellationToken).ConfigureAwait(false);
            // The toast appears only after the repository save completes. A failed save skips it
            // and goes to the catch in TrySaveSettingsAsync.
            CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.INFORMATION, ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastSuccess);
        }
    }
}
