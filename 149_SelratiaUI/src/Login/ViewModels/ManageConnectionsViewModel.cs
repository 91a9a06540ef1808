/*
 * Backs the connection management screen. It loads stored ColibriDbConnection entries through the
 * repository into a private working list, shows them as DatabaseConnectionUiModel rows in a grid,
 * and collects distinct servers and web URLs to offer in the edit dialog. InitAsync must run
 * first, because it stores the validation delegate that the edit dialog and saving use. Create,
 * edit and delete each rewrite the whole list, moving the last-connection flag, then reload, which
 * rebuilds the grid and raises ConnectionsChanged. Grid selection changes and row edit/delete
 * actions arrive through event handlers that Dispose detaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Licensing.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Login.Models;
using Selratia.Ui.Modal.Models;
using Selratia.Domain.Constants;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Login.ViewModels
{
    /// <summary>
    /// Implements IDisposable to unhook the grid events attached in the constructor.
    /// </summary>
    public class ManageConnectionsViewModel:ColibriViewModel, IManageConnectionsViewModel, IDisposable
    {
        public event ConnectionsChangedEventHandler ?ConnectionsChanged;
        public event SelectionChangedEventHandler ?SelectionChanged;
        
        private readonly IColibriLogger logger;
        private readonly IObjectFactory objectFactory;
        private readonly IApplicationRichClient applicationRichClient;
        private readonly ILicenseManager licenseManager;
        private readonly IDbConnectionFileRepository dbConnectionFileRepository;
        
        /// <summary>
        /// Set by CreateNewConnection and EditSelectedConnection; SaveConnectionsAsync reads it to
        /// choose between appending a new entry and replacing an existing one by oid.
        /// </summary>
        private bool isNewConnection;
        private readonly DatabaseConnectionModelGridOptionsProvider databaseConnectionModelGridOptionsProvider;

        private const int SemaphoreSlimCount = 1;
        private const int SemaphoreEditConnectionViewModelCloseSlimCount = 1;
        /// <summary>
        /// Distinct server names of local connections and base URIs of web API connections. They
        /// are rebuilt on each load and handed to the edit dialog as copies.
        /// </summary>
        private readonly ImprovedObservableCollection<string> availableServers = [];
        private readonly ImprovedObservableCollection<string> availableWebAccessUrls = [];

        /// <summary>
        /// Validator stored by InitAsync. It returns a success flag plus an error message and is
        /// used both by TrySaveAsync and by the edit dialog.
        /// </summary>
        private Func<ColibriDbConnection, CancellationToken, Task<Tuple<bool, string>>> ?validateAndCheckConnectionAsyncDelegate;

        private GenericGridViewModel<DatabaseConnectionUiModel> dbConnectionsGridVieModel;
        private EditConnectionViewModel editConnectionViewModel;
        private ConnectionSettingsViewModel ?connectionSettingsViewModel;
        private RamphastosCommand ?createNewConnectionCommand;
        /// <summary>
        /// Answer from the save-anyway prompt. CloseCallback writes it and TrySaveAsync returns it.
        /// </summary>
        private bool editConnectionViewModelCloseReturnValue;

        /// <summary>
        /// Lets only one TrySaveAsync run at a time.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new(SemaphoreSlimCount, SemaphoreSlimCount);
        /// <summary>
        /// Starts at zero so TrySaveAsync blocks until CloseCallback releases it; the maximum of
        /// one allows only a single pending signal.
        /// </summary>
        private readonly SemaphoreSlim semaphoreEditConnectionViewModelCloseSlim = new(0, SemaphoreEditConnectionViewModelCloseSlimCount);

        /// <summary>
        /// Working copy of the stored connections. Grid rows carry only the oid, so edit, delete
        /// and selection look connections up here.
        /// </summary>
        private readonly List<ColibriDbConnection> colibriDbConnectionDtos = [];

        public ManageConnectionsViewModel(IObjectFactory objectFactory, IApplicationRichClient applicationRichClient,
            IDbConnectionFileRepository dbConnectionFileRepository, IColibriLogger logger, ILicenseManager licenseManager
            , DatabaseConnectionModelGridOptionsProvider databaseConnectionModelGridOptionsProvider)
        {
            WatchPropertyChanges = true;
            this.objectFactory = objectFactory;
            this.logger = logger;
            this.licenseManager = licenseManager;
            this.databaseConnectionModelGridOptionsProvider = databaseConnectionModelGridOptionsProvider;
            this.applicationRichClient = applicationRichClient;
            this.dbConnectionFileRepository = dbConnectionFileRepository;

            // The grid is created before any data is loaded, so it stays empty until InitAsync
            // runs.
            InitDbConnectionsGridVieModel();
        }

        public GenericGridViewModel<DatabaseConnectionUiModel> DbConnectionsGridVieModel
        {
            get => dbConnectionsGridVieModel;
            private set => SetValue(ref dbConnectionsGridVieModel, value);
        }
        /// <summary>
        /// Null when the grid's first selected oid matches no connection in the working list.
        /// </summary>
        public ColibriDbConnection GetSelectedConnection() => GetConnection(DbConnectionsGridVieModel.FirstSelectedElementOid);

        private ColibriDbConnection ?GetConnection(Guid oid) => colibriDbConnectionDtos.FirstOrDefault(i => i.Oid == oid);

        /// <summary>
        /// Built once on first access. Failures while opening the dialog, such as a missing
        /// license, are logged and shown as a generic error.
        /// </summary>
        public RamphastosCommand CreateNewConnectionCommand => createNewConnectionCommand ??= CreateCommand(ref createNewConnectionCommand, () =>
        {
            try
            {
                CreateNewConnection();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "");
            }
        });

        /// <summary>
        /// Callback of the delete confirmation. Cancel aborts; any other button deletes the
        /// selected connection and blocks the caller until the delete, save and reload finish.
        /// Cancellation is logged only at debug level.
        /// </summary>
        public void DeleteConnectionCallback(MessageBoxButton button)
        {
            if (button == MessageBoxButton.Cancel)
            {
                return;
            }
            try
            {
                Task.Run(async () => await DeleteConnectionAsync(RamphastosCancellationToken)).Wait();
            }
            catch (OperationCanceledException operationCanceledException)
            {
                logger.Debug(operationCanceledException);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "");
            }
        }

        /// <summary>
        /// Must be awaited before connections are created or edited, since the stored delegate goes
        /// to the edit dialog and is invoked on save. A null delegate fails Check.NullCheck.
        /// </summary>
        public async Task InitAsync(Func<ColibriDbConnection, CancellationToken, Task<Tuple<bool, string>>> newValidateAndCheckConnectionAsyncDelegate)
        {
            Check.NullCheck(newValidateAndCheckConnectionAsyncDelegate, nameof(newValidateAndCheckConnectionAsyncDelegate), nameof(InitAsync));
            validateAndCheckConnectionAsyncDelegate = newValidateAndCheckConnectionAsyncDelegate;
            await LoadColibriDbConnectionsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Detaches the handlers that InitDbConnectionsGridVieModel attached, so the grid no longer
        /// calls into this instance.
        /// </summary>
        public void Dispose()
        {
            DbConnectionsGridVieModel.SelectionChanged -= GridPropertyChanged;
            DbConnectionsGridVieModel.CustomAction -= CustomAction;
        }

        /// <summary>
        /// Does nothing until proxy settings have been opened at least once, because the field is
        /// null before that.
        /// </summary>
        private void Cancel()
        {
            connectionSettingsViewModel?.Cancel();
        }
        
        private void InitDbConnectionsGridVieModel()
        {
            // Grid options start with an empty row collection; LoadColibriDbConnectionsAsync later
            // replaces Options.data.
            GridOptions<DatabaseConnectionUiModel> gridOptions = databaseConnectionModelGridOptionsProvider.GetGridOptions(new ImprovedObservableCollection<DatabaseConnectionUiModel>());
            DbConnectionsGridVieModel = new GenericGridViewModel<DatabaseConnectionUiModel>(gridOptions);
            DbConnectionsGridVieModel.SelectionChanged += GridPropertyChanged;
            DbConnectionsGridVieModel.CustomAction += CustomAction;
        }

        /// <summary>
        /// Handles row action buttons. The action name is one of the DatabaseConnectionUiModel
        /// constants, and the oid selects the connection. Events without an oid are ignored.
        /// </summary>
        private void CustomAction(object? sender, CustomActionEventHandlerArgs customActionEventHandlerArgs)
        {
            logger.DebugFormat("Custom action: '{0}' | {1}", customActionEventHandlerArgs?.Oid, customActionEventHandlerArgs?.ActionName);
            if((customActionEventHandlerArgs?.Oid ?? Guid.Empty) == Guid.Empty)
            {
                return;
            }

            switch (customActionEventHandlerArgs?.ActionName)
            {
                case DatabaseConnectionUiModel.EditFieldName:
                    EditSelectedConnection(GetConnection(customActionEventHandlerArgs.Oid));
                    break;
                case DatabaseConnectionUiModel.DeleteFieldName:
                    // Runs on the thread pool without being awaited, so the handler returns before
                    // the save and reload finish.
                    Task.Run(() => DeleteSelectedConnectionAsync(GetConnection(customActionEventHandlerArgs.Oid)));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts the application client first. It then replaces the working list, rebuilds the
        /// grid rows and the server lists, and finally tells the grid that its options changed.
        /// </summary>
        private async Task LoadColibriDbConnectionsAsync()
        {
            await applicationRichClient.StartUpAsync(RamphastosCancellationToken).ConfigureAwait(false);
            colibriDbConnectionDtos.Clear();
            IList<ColibriDbConnection> colibriDbConnections = await dbConnectionFileRepository.LoadConnectionsAsync(RamphastosCancellationToken).ConfigureAwait(false);
            colibriDbConnectionDtos.AddRange(colibriDbConnections);
            // Null entries from the repository stay in the working list but get no grid row.
            DbConnectionsGridVieModel.Options.data = ConvertToDatabaseConnectionModelCollection(colibriDbConnectionDtos);
            LoadAvailableServers(colibriDbConnectionDtos);
            DbConnectionsGridVieModel.TriggerOptionsChanged();
        }

        /// <summary>
        /// Local connections add their Server and web API connections add their BaseUri as text;
        /// other modes are skipped, and each value is added only once. For example, two local
        /// connections on the same server yield one entry.
        /// </summary>
        private void LoadAvailableServers(IReadOnlyCollection<ColibriDbConnection> connections)
        {
            if (connections == null)
            {
                return;
            }

            availableServers.Clear();
            availableWebAccessUrls.Clear();

            foreach (ColibriDbConnection connection in connections)
            {
                if (connection is null)
                {
                    continue;
                }
                if (connection.Mode == DbAccessMode.LocalDataAccess)
                {
                    if (!availableServers.Contains(connection.Server))
                    {
                        availableServers.Add(connection.Server);
                    }
                }
                else if(connection.Mode == DbAccessMode.WebApiDataAccess)
                {
                    if (!availableWebAccessUrls.Contains(connection.BaseUri.ToString()))
                    {
                        availableWebAccessUrls.Add(connection.BaseUri.ToString());
                    }
                }
            }
        }

        private static ImprovedObservableCollection<DatabaseConnectionUiModel> ConvertToDatabaseConnectionModelCollection(IList<ColibriDbConnection> dbConnections)
        {
            ImprovedObservableCollection<DatabaseConnectionUiModel> result = [];
            foreach (ColibriDbConnection dbConnection in dbConnections)
            {
                if (dbConnection is null)
                {
                    continue;
                }
                result.Add(new DatabaseConnectionUiModel(dbConnection));
            }
            return result;
        }
        
        /// <summary>
        /// Any grid selection change is passed on as SelectionChanged.
        /// </summary>
        private void GridPropertyChanged(object? sender, Domain.Events.SelectionChangedEventArgs args)
        {
            OnSelectionChanged();
        }

        protected virtual void OnConnectionsChanged()
        {
            ConnectionsChanged?.Invoke();
        }

        /// <summary>
        /// Sends the selected connection's oid, or Guid.Empty when nothing is selected or the oid
        /// is unknown.
        /// </summary>
        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(GetSelectedConnection()?.Oid ?? Guid.Empty);
        }

        /// <summary>
        /// Save handler of the edit dialog. It takes the save lock, checks the edited connection
        /// with the stored delegate, and saves when the check passes. When the check fails, it
        /// shows a Yes/No/Cancel prompt, waits on the second semaphore until CloseCallback has
        /// stored the answer, and returns that answer.
        /// </summary>
        private async Task<bool> TrySaveAsync()
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                ColibriDbConnection connection = editConnectionViewModel.GetEditedConnection();
                (bool success, string errorMsg) = await validateAndCheckConnectionAsyncDelegate.Invoke(connection, RamphastosCancellationToken).ConfigureAwait(false);
                if (!success)
                {
                    var message = string.Format(LiteralsResx.DbConnectionFailed0DoYouWantToSaveItAnyway, errorMsg);
                    RamphastosMessageBox.Show(message, LiteralsResx.ERROR, MessageBoxButtons.YesNoCancel, CloseCallback);
                    await semaphoreEditConnectionViewModelCloseSlim.WaitAsync(RamphastosCancellationToken).ConfigureAwait(false);
                    return editConnectionViewModelCloseReturnValue;
                }
                await SaveConnectionsAsync(RamphastosCancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "");
            }
            finally
            {
                // Released only if the wait succeeded, so a cancelled wait does not release a slot
                // it never took.
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }
            }

            return true;
        }

        /// <summary>
        /// Yes starts a save and reports true; No or Cancel report false. The finally block always
        /// wakes the waiting TrySaveAsync, but never adds more than one pending release.
        /// </summary>
        private void CloseCallback(MessageBoxButton button)
        {
            try
            {
                logger.DebugFormat("Close callback, {0}.", button);
                if (MessageBoxButton.Yes != button)
                {
                    editConnectionViewModelCloseReturnValue = false;
                    return;
                }
                logger.DebugFormat("save current connection");
                // Started without awaiting, so TrySaveAsync resumes before this save and its
                // reload finish.
                Task.Run(async () => await SaveConnectionsAsync(RamphastosCancellationToken).ConfigureAwait(false));
                editConnectionViewModelCloseReturnValue = true;
            }
            finally
            {
                if (semaphoreEditConnectionViewModelCloseSlim.CurrentCount < SemaphoreEditConnectionViewModelCloseSlimCount)
                {
                    semaphoreEditConnectionViewModelCloseSlim.Release();
                }
            }
        }

        /// <summary>
        /// Builds the full list to store from clones of the working list. For a new connection,
        /// every clone loses the last-connection flag and the edited connection is appended with
        /// the flag. For an edit, the entry with the same oid is replaced by the flagged edited
        /// connection and all others are unflagged; for example, [A*, B] with edited B' gives [A,
        /// B'*]. The list is written whole and then reloaded.
        /// </summary>
        private async Task SaveConnectionsAsync(CancellationToken ct)
        {
            List<ColibriDbConnection> dbConnectionDtos = [];
            if (isNewConnection)
            {
                foreach (ColibriDbConnection dto in colibriDbConnectionDtos)
                {
                    ColibriDbConnection clone = ColibriDbConnectionDtoFactory.Clone(dto);
                    clone.IsLastConnection = false;
                    dbConnectionDtos.Add(clone);
                }

                ColibriDbConnection newDto = editConnectionViewModel.GetEditedConnection();
                newDto.IsLastConnection = true;
                dbConnectionDtos.Add(newDto);
            }
            else
            {
                var editedDto = editConnectionViewModel.GetEditedConnection();
                foreach (ColibriDbConnection dto in colibriDbConnectionDtos)
                {
                    ColibriDbConnection clone = ColibriDbConnectionDtoFactory.Clone(dto);
                    if (clone.Oid == editedDto.Oid)
                    {
                        // If no oid matches, the edited connection is not added and every entry
                        // ends up unflagged.
                        editedDto.IsLastConnection = true;
                        dbConnectionDtos.Add(editedDto);
                    }
                    else
                    {
                        clone.IsLastConnection = false;
                        dbConnectionDtos.Add(clone);
                    }
                }
            }
            await dbConnectionFileRepository.SaveConnectionsAsync(dbConnectionDtos, ct).ConfigureAwait(false);
            await ReloadConnectionsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the grid's selected connection, or shows a warning when nothing is selected.
        /// </summary>
        private async Task DeleteConnectionAsync(CancellationToken ct)
        {
            ColibriDbConnection ?selectedConnection = GetSelectedConnection();
            if (selectedConnection is null)
            {
                RamphastosMessageBox.Show(LiteralsResx.NoElementSelected, LiteralsResx.WARNING);
                return;
            }
            await DeleteSelectedConnectionAsync(selectedConnection, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes every other connection back as a clone. If none of the remaining ones carries the
        /// last-connection flag, the most recently used one gets it; for example, deleting flagged
        /// A from [A*, B, C] where C is newest flags C. If nothing remains, an empty list is saved.
        /// </summary>
        private async Task DeleteSelectedConnectionAsync(ColibriDbConnection selectedConnection, CancellationToken ct = default)
        {
            List<ColibriDbConnection> list = [];
            bool isConnectionIsLast = false;
            foreach (ColibriDbConnection el in colibriDbConnectionDtos)
            {
                if (el.Oid != selectedConnection.Oid)
                {
                    ColibriDbConnection clone = ColibriDbConnectionDtoFactory.Clone(el);
                    list.Add(clone);
                    if (el.IsLastConnection)
                    {
                        isConnectionIsLast = true;
                    }
                }
            }
            if (!isConnectionIsLast)
            {
                // Sorted newest first, so when the flag has to move, the saved order follows
                // LastConnectionDateTime.
                list = list.OrderByDescending(cdc => cdc.LastConnectionDateTime).ToList();
                var secondConnection = list.FirstOrDefault();
                if (secondConnection is not null)
                {
                    secondConnection.IsLastConnection = true;
                }
            }

            await dbConnectionFileRepository.SaveConnectionsAsync(list, ct).ConfigureAwait(false);
            await ReloadConnectionsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Reloads from the repository, then raises ConnectionsChanged once the grid has been
        /// rebuilt.
        /// </summary>
        public async Task ReloadConnectionsAsync()
        {
            await LoadColibriDbConnectionsAsync().ConfigureAwait(false);
            OnConnectionsChanged();
        }

        /// <summary>
        /// Opens a large modal dialog with a blank connection. Save runs TrySaveAsync; the cancel
        /// handler cancels the proxy settings view model if one was opened and returns true.
        /// </summary>
        private void CreateNewConnection()
        {
            isNewConnection = true;
            CreateAndInitializeEditConnectionViewModel();
            editConnectionViewModel.SetNewConnection();
            PushModalDialog(LiteralsResx.CreateNewConnection, editConnectionViewModel, LiteralsResx.SAVE, LiteralsResx.CANCEL, TrySaveAsync
                , async delegate
                {
                    await Task.Delay(0, RamphastosCancellationToken).ConfigureAwait(false);
                    Cancel();
                    return true;
                }, ModalDialogSize.Large);
        }

        public void EditConnection()
        {
            var connection = GetSelectedConnection();
            EditSelectedConnection(connection);
        }

        /// <summary>
        /// Opens the same dialog as creation, but medium size, with OK and the selected connection
        /// preloaded. Clearing isNewConnection makes the save replace the entry by oid.
        /// </summary>
        private void EditSelectedConnection(ColibriDbConnection ?selectedConnection)
        {
            if (selectedConnection is null)
            {
                RamphastosMessageBox.Show(LiteralsResx.NoElementSelected, LiteralsResx.WARNING);
                return;
            }

            isNewConnection = false;
            CreateAndInitializeEditConnectionViewModel();

            editConnectionViewModel.SetConnectionToBeEdited(selectedConnection);
            PushModalDialog(LiteralsResx.CreateNewConnection, editConnectionViewModel, LiteralsResx.OK, LiteralsResx.CANCEL, TrySaveAsync,
                async delegate
                {
                    await Task.Delay(0, RamphastosCancellationToken).ConfigureAwait(false);
                    Cancel();
                    return true;
                }, ModalDialogSize.Medium);
        }

        /// <summary>
        /// Creates a fresh edit view model for each dialog and throws before initializing it when
        /// no Colibri license is found. It passes the license's connection restriction and copies
        /// of the known servers and URLs.
        /// </summary>
        private void CreateAndInitializeEditConnectionViewModel()
        {
            editConnectionViewModel = objectFactory.Create<EditConnectionViewModel>();
            if (!licenseManager.TryGetLicense(out ISelratiaDeviceLicense license, LicenseType.Colibri, null))
            {
                logger.Info("Colibri license required.");
                throw new Exception("License is missing.");
            }
            editConnectionViewModel.Initialize(validateAndCheckConnectionAsyncDelegate, license.RestrictAllowedConnections,
                new List<string>(availableServers),
                new List<string>(availableWebAccessUrls));
        }

        [RamphastosCommand]
        public void ProxySettingsCommand()
        {
            try
            {
                ShowConnectionSettings();
            }
            catch (Exception ex)
            {
                logger.Error("Error in ConnectionSettingsCommand.", ex);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "");
            }
        }

        /// <summary>
        /// Each call creates a new settings view model and stores it in the field, so Cancel
        /// reaches the most recently opened one. Save delegates to that view model; cancel just
        /// returns true.
        /// </summary>
        private void ShowConnectionSettings()
        {
            connectionSettingsViewModel = objectFactory.Create<ConnectionSettingsViewModel>();
            connectionSettingsViewModel.ModalDialog = true;

            PushModalDialog(LiteralsResx.ProxySettings, connectionSettingsViewModel, LiteralsResx.SAVE, LiteralsResx.CANCEL, () => connectionSettingsViewModel.Save(),
                () => true, ModalDialogSize.Medium);
        }
        }
}
