/*
 * Hosts the user settings page at route main/usersettings and swaps its inner panel by ID. Setting
 * CurrentSettingsId looks up the matching model in the list the service supplies and shows that
 * model's view model. Initialize selects the first model's ID. The window name comes from the
 * inner view model when it provides one.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.UserSettings.Parent.Models;
using Selratia.Ui.Settings.UserSettings.Parent.Services;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Settings.UserSettings.Parent.ViewModels
{
    [RamphastosRouting(Route)]
    public class UserSettingsViewModel : ColibriViewModel, IRouting, IWindowName
    {
        private readonly UserSettingsUiService userSettingsUiService;
        private readonly IColibriLogger logger;

        public const string Route = "usersettings";

        public UserSettingsViewModel(UserSettingsUiService userSettingsUiService, IColibriLogger logger)
        {
            this.userSettingsUiService = userSettingsUiService;
            this.logger = logger;
            WatchPropertyChanges = false;
            CurrentSettingsViewModel = new SelratiaEmptyViewModel();
        }

        public static string BuildRoute() => $"main/{Route}";

        public string GetRoute() => BuildRoute();

        /// <summary>
        /// Returns an empty string when the inner view model does not implement IWindowName or its
        /// name is null.
        /// </summary>
        public string TryGetName() => (CurrentSettingsViewModel as IWindowName)?.TryGetName() ?? "";

        private string currentSettingsId;

        private ColibriViewModel currentSettingsViewModel;

        [RamphastosWatchOnClient]
        public string CurrentSettingsId
        {
            get => currentSettingsId;
            // The ID is stored before the lookup, so an unknown ID is kept while the displayed
            // view model stays unchanged.
            set
            {
                SetValue(ref currentSettingsId, value);
                SetCurrentViewModel();
            }
        }

        /// <summary>
        /// Asks the service again on each read, so every lookup works on a fresh list.
        /// </summary>
        public List<IUserSettingsUiModel> UserSettings => userSettingsUiService.GetUserSettingsModels();

        public ColibriViewModel CurrentSettingsViewModel
        {
            // Never returns null: with no stored view model, a new empty view model is created on
            // each read.
            get => currentSettingsViewModel ?? new SelratiaEmptyViewModel();
            private set => SetValue(ref currentSettingsViewModel, value);
        }

        public void Initialize()
        {
            // With an empty list the ID becomes null, and unless a model carries a null ID, the
            // lookup logs and leaves the constructor's empty view model in place.
            CurrentSettingsId = UserSettings.FirstOrDefault()?.Id;
        }

        private void SetCurrentViewModel()
        {
            var currentSettingsModel = UserSettings
                .FirstOrDefault(i => i.Id == CurrentSettingsId);
            if (currentSettingsModel == null)
            {
                logger.DebugFormat("Could not find user settings model with ID '{0}'.", CurrentSettingsId);
                return;
            }

            // A model that yields no view model falls back to an empty one.
            CurrentSettingsViewModel = currentSettingsModel.GetViewModel() ?? new SelratiaEmptyViewModel();
        }
    }
}
