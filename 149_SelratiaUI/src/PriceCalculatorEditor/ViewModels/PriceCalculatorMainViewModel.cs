/*
 * Shows a price-calculation settings screen: it lists the settings the current user may open, in
 * three groups, and puts one of the injected editor view models in place when a setting is picked.
 * Init builds the three groups and selects the first available entry. Setting
 * CurrentSelectedSetting then starts OnSelectedSettingChanged on a thread-pool task. That method
 * lets one load run at a time through a one-slot semaphore, cancels the outgoing editor, checks
 * permission again, assigns the matching editor and awaits its InitAsync. Saving goes through one
 * shared cancellation token source, which CancelAll cancels and Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Compute.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Library.Backend.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Ui.PriceCalculatorEditor.Models;
using Selratia.Ui.PriceCalculatorEditor.Views;
using ObriLin.Core.Commands;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels
{
    public class PriceCalculatorMainViewModel : ColibriViewModel, IDisposable, IWindowName
    {
        /// <summary>
        /// Initial and maximum count are both 1, so only one OnSelectedSettingChanged runs
        /// SetCurrentSettingsViewModel at a time. Quick changes of selection wait here instead of
        /// building two editors at once.
        /// </summary>
        private readonly SemaphoreSlim
            loadingSemaphoreSlim = new SemaphoreSlim(LoadingSemaphoreCount, LoadingSemaphoreCount);

        /// <summary>
        /// Shared by every save: SaveUiValuesAsync recreates its token before each save, CancelAll
        /// cancels it and Dispose disposes it.
        /// </summary>
        private readonly SelratiaCancellationTokenSource cancellationTokenSave = new SelratiaCancellationTokenSource();

        private readonly IColibriLoggerSingleton logger;
        private readonly PricesEditorViewModel costsEditorViewModel;
        private readonly PriceListViewModel priceListViewModel;
        private readonly CanPricesEditorViewModel canPricesEditorViewModel;
        private readonly PriceGroupEditorViewModel priceGroupEditorViewModel;
        private readonly CollectionShadeLookupEditorViewModel collectionShadeLookupEditorViewModel;
        private readonly PriceGroupRangesEditorViewModel priceRangeLookupEditorViewModel;
        private readonly EditPriceListUserGroupViewModel editPriceListUserGroupViewModel;
        private readonly EditDealerUserGroupViewModel editDealerUserGroupViewModel;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// This also caps the count, so a Release without a matching wait would throw
        /// SemaphoreFullException.
        /// </summary>
        private const int LoadingSemaphoreCount = 1;

        private bool loading;

        private string subTitle;
        private ColibriViewModel currentSettingsViewModel;
        private PriceCalculationSettingsTypeEnum currentSelectedSetting;
        private bool showSaveButton;

        private ImprovedObservableCollection<PriceCalculationModel> userGroupSettings;
        private ImprovedObservableCollection<PriceCalculationModel> productsAndPricesSettings;
        private ImprovedObservableCollection<PriceCalculationModel> priceGroupSettings;
        private RamphastosVoidCommand saveCommand;


        /// <summary>
        /// The editors are injected once and reused. Switching settings reassigns one of these same
        /// instances rather than creating new ones, so an editor keeps its state between visits.
        /// </summary>
        public PriceCalculatorMainViewModel(
            IColibriLoggerSingleton logger,
            PricesEditorViewModel costsEditorViewModel,
            CanPricesEditorViewModel canPricesEditorViewModel,
            PriceGroupEditorViewModel priceGroupEditorViewModel,
            CollectionShadeLookupEditorViewModel collectionShadeLookupEditorViewModel,
            EditPriceListUserGroupViewModel editPriceListUserGroupViewModel,
            EditDealerUserGroupViewModel editDealerUserGroupViewModel,
            PriceGroupRangesEditorViewModel priceRangeLookupEditorViewModel,
            PriceListViewModel priceListViewModel,
            IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.costsEditorViewModel = costsEditorViewModel;
            this.canPricesEditorViewModel = canPricesEditorViewModel;
            this.priceGroupEditorViewModel = priceGroupEditorViewModel;
            this.collectionShadeLookupEditorViewModel = collectionShadeLookupEditorViewModel;
            this.editPriceListUserGroupViewModel = editPriceListUserGroupViewModel;
            this.editDealerUserGroupViewModel = editDealerUserGroupViewModel;
            this.priceRangeLookupEditorViewModel = priceRangeLookupEditorViewModel;
            this.priceListViewModel = priceListViewModel;
            this.objectFactory = objectFactory;
            // Starting with an empty view model keeps CurrentSettingsViewModel non-null before
            // Init picks a setting. Assigning through the setter also sets ShowSaveButton from it.
            CurrentSettingsViewModel = new SelratiaEmptyViewModel();
            WatchPropertyChanges = true;
        }

        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        public string SubTitle
        {
            get => subTitle;
            private set => SetValue(ref subTitle, value);
        }

        public ColibriViewModel CurrentSettingsViewModel
        {
            get => currentSettingsViewModel;
            private set
            {
                SetValue(ref currentSettingsViewModel, value);
                // This is the same type check that SaveUiValuesAsync uses. The button is visible
                // only while a save would reach an editor, though the public setter can still
                // change it on its own.
                ShowSaveButton = value is IPriceCalculationViewModel;
            }
        }

        public PriceCalculationSettingsTypeEnum CurrentSelectedSetting
        {
            get => currentSelectedSetting;
            set
            {
                SetValue(ref currentSelectedSetting, value);
                // Fire and forget: the setter returns at once and the load runs on the thread
                // pool. OnSelectedSettingChanged catches its own exceptions. The result of
                // SetValue is not checked, so setting the same value again still starts a reload.
                Task.Run(async () =>
                {
                    await OnSelectedSettingChanged().ConfigureAwait(false);
                });
            }
        }

        public bool ShowSaveButton
        {
            get => showSaveButton;
            set => SetValue(ref showSaveButton, value);
        }

        public ImprovedObservableCollection<PriceCalculationModel> UserGroupSettings
        {
            get => userGroupSettings;
            private set => SetValue(ref userGroupSettings, value);
        }

        public ImprovedObservableCollection<PriceCalculationModel> ProductsAndPricesSettings
        {
            get => productsAndPricesSettings;
            private set => SetValue(ref productsAndPricesSettings, value);
        }

        public ImprovedObservableCollection<PriceCalculationModel> PriceGroupSettings
        {
            get => priceGroupSettings;
            private set => SetValue(ref priceGroupSettings, value);
        }

        public async Task OnSelectedSettingChanged()
        {
            try
            {
                await loadingSemaphoreSlim.WaitAsync().ConfigureAwait(false);
                Loading = true;
                // Reads the property rather than a captured value. A call that waited on the
                // semaphore therefore loads whatever is selected when it gets in, not the value
                // that started it.
                await SetCurrentSettingsViewModel(CurrentSelectedSetting).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // The failure toast names the setting by the DisplayName from FromEnumOrDefault.
                // It also carries the exception, which is then logged as well.
                CreateToastr(
                    string.Format(
                        LiteralsResx.FailedToLoadGlobalSettingsPage,
                        PriceCalculationSettingsType.FromEnumOrDefault(CurrentSelectedSetting).DisplayName),
                    LiteralsResx.PriceCalculation,
                    ToastModel.ToastrTypeEnum.Text,
                    ToastModel.ToastrMessageTypeEnum.Fatal,
                    exception);
                logger.Error(exception);
            }
            finally
            {
                // Runs on success and failure alike, so Loading is cleared and the slot is freed
                // for the next selection.
                Loading = false;
                loadingSemaphoreSlim.Release();
            }
        }

        public RamphastosVoidCommand SaveCommand
        {
            // Created on the first get through CreateCommand with the backing field by ref; later
            // gets return the cached command.
            get => saveCommand ?? CreateCommand(
                ref saveCommand,
                async () =>
                {
                    await SaveUiValuesAsync().ConfigureAwait(false);
                });
        }


        public async Task SaveUiValuesAsync()
        {
            // A fresh token before each save keeps a cancel from an earlier CancelAll from
            // stopping this save at once.
            cancellationTokenSave.RecreateToken();
            // When the active view model does not implement IPriceCalculationViewModel, for
            // example the empty one, the save does nothing.
            if (CurrentSettingsViewModel is IPriceCalculationViewModel priceCalculationViewModel)
            {
                await priceCalculationViewModel.SaveUiValuesAsync(cancellationTokenSave.CancellationTokenSource.Token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The constructor does not fill the groups, so Init must run before the screen shows any
        /// setting. Example: if every user-group setting is filtered out by permissions and
        /// ProductsAndPricesSettings holds two entries, the first of those two becomes the default.
        /// </summary>
        public void Init()
        {
            UserGroupSettings = CreateSettings(PriceCalculationSettingsType.UserGroupSettingsTypes());
            ProductsAndPricesSettings = CreateSettings(PriceCalculationSettingsType.ProductsAndPricesSettingsTypes());
            PriceGroupSettings = CreateSettings(PriceCalculationSettingsType.PriceGroupSettingsTypes());

            PriceCalculationSettingsTypeEnum defaultTypeValue;
            if (UserGroupSettings.Count > 0)
            {
                defaultTypeValue = UserGroupSettings[0].TypeEnum;
            }
            else if (ProductsAndPricesSettings.Count > 0)
            {
                defaultTypeValue = ProductsAndPricesSettings[0].TypeEnum;
            }
            else if (PriceGroupSettings.Count > 0)
            {
                defaultTypeValue = PriceGroupSettings[0].TypeEnum;
            }
            else
            {
                // No setting is selected in this case, so no load starts and the empty view model
                // set in the constructor stays.
                logger.Error("There are no Setting group items available, can't set a default viewmodel.");
                return;
            }

            // Goes through the property setter, so this assignment is what starts the first
            // asynchronous load.
            CurrentSelectedSetting = defaultTypeValue;
        }

        public string TryGetName()
        {
            return LiteralsResx.PriceCalculation;
        }

        /// <summary>
        /// Keeps the input order and adds a model only for the types whose permission the current
        /// principal holds. A new IUserState is requested from the factory on each call, so Init
        /// asks for it three times.
        /// </summary>
        private ImprovedObservableCollection<PriceCalculationModel> CreateSettings(
            IReadOnlyCollection<PriceCalculationSettingsType> allDealerSettingsTypes)
        {
            var currentPrincipal = objectFactory.Create<IUserState>().Principal;
            var priceCalculationModels = new ImprovedObservableCollection<PriceCalculationModel>();
            foreach (var settingsType in allDealerSettingsTypes)
            {
                if (currentPrincipal.HasColibriPermission(settingsType.GetPermission()))
                {
                    logger.DebugFormat("Added dealer settings '{0}'.", settingsType.DisplayName);
                    priceCalculationModels.Add(new PriceCalculationModel(settingsType.TypeEnum, settingsType.DisplayName));
                }
            }

            return priceCalculationModels;
        }


        private async Task SetCurrentSettingsViewModel(PriceCalculationSettingsTypeEnum setting)
        {
            // A value outside the enum, such as a cast integer, resets to the empty view model and
            // leaves SubTitle unchanged.
            if (!Enum.IsDefined(typeof(PriceCalculationSettingsTypeEnum), setting))
            {
                logger.Debug("No settings!");
                CurrentSettingsViewModel = new SelratiaEmptyViewModel();
                return;
            }

            var selectedSettingType = PriceCalculationSettingsType.FromEnumOrDefault(setting);
            // The subtitle is updated before the permission check, so it changes even when the
            // check below stops the switch.
            SubTitle = selectedSettingType.DisplayName;
            // Stops the outgoing editor's work before another is assigned.
            // OperationCanceledException is swallowed so the switch still goes ahead.
            if (CurrentSettingsViewModel is IPriceCalculationViewModel priceCalculationViewModel)
            {
                try
                {
                    priceCalculationViewModel.CancelAll();
                }
                catch (OperationCanceledException)
                {
                    // ignore
                }
            }

            // Permission is checked again here because a selection can be set directly, not only
            // from the filtered lists. Without permission the method returns and leaves the editor
            // that was just cancelled in place.
            if (!objectFactory.Create<IUserState>().Principal.HasColibriPermission(selectedSettingType.GetPermission()))
            {
                return;
            }

            // Compares by reference, so a branch matches only when FromEnumOrDefault returns these
            // same static instances.
            if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.PriceListUserGroups))
            {
                CurrentSettingsViewModel = editPriceListUserGroupViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.PriceList))
            {
                CurrentSettingsViewModel = priceListViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.Prices))
            {
                CurrentSettingsViewModel = costsEditorViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.CanPrices))
            {
                CurrentSettingsViewModel = canPricesEditorViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.PriceGroups))
            {
                CurrentSettingsViewModel = priceGroupEditorViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.CollectionShadeLookups))
            {
                CurrentSettingsViewModel = collectionShadeLookupEditorViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.PriceRangeLookups))
            {
                CurrentSettingsViewModel = priceRangeLookupEditorViewModel;
            }
            else if (ReferenceEquals(selectedSettingType, PriceCalculationSettingsType.DealerUserGroups))
            {
                CurrentSettingsViewModel = editDealerUserGroupViewModel;
            }
            else
            {
                // Falls back to the empty view model, which also hides the save button through the
                // setter.
                CurrentSettingsViewModel = new SelratiaEmptyViewModel();
                logger.ErrorFormat("Unknown setting '{0}'.", setting);
            }

            // Awaited while the semaphore is still held, so Loading stays true until the new
            // editor has finished initializing.
            if (CurrentSettingsViewModel is IPriceCalculationViewModel priceCalculationViewModel2)
            {
                await priceCalculationViewModel2.InitAsync().ConfigureAwait(false);
            }

            return;
        }

        /// <summary>
        /// Cancels only the save token. It does not stop the active editor's own work, which only a
        /// switch of setting cancels.
        /// </summary>
        public void CancelAll()
        {
            cancellationTokenSave.Cancel();
        }

        /// <summary>
        /// Disposes the save token source and the editors, using null-conditional calls so a
        /// missing injection does not throw.
        /// </summary>
        public void Dispose()
        {
            cancellationTokenSave.Dispose();
            costsEditorViewModel?.Dispose();
            canPricesEditorViewModel?.Dispose();
            priceGroupEditorViewModel?.Dispose();
            collectionShadeLookupEditorViewModel?.Dispose();
            editDealerUserGroupViewModel?.Dispose();
            editPriceListUserGroupViewModel?.Dispose();
        }
    }
}
