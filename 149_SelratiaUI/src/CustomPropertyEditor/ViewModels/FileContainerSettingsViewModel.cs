/*
 * Shows storage configuration entries in a grid and lets the user add, edit and delete them. After
 * each change the whole grid list is written back through the file container service. Init must
 * run before anything reads the grid, because it builds the grid view model, subscribes to its
 * selection changes and loads the entries. The selected row's oid is kept in
 * CurrentFileContainerSettingsOid, and the edit and delete paths look the entry up by that oid.
 * Add and edit fill a shared edit view model with a clone, and the dialog's OK callback validates
 * it, updates the grid data and saves. Context menu items come from a separate UI service and run
 * on a background task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Modal.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui;


namespace Selratia.Ui.CustomPropertyEditor.ViewModels
{
    /// <summary>
    /// IDisposable is used here only to detach the selection handler from the current grid view
    /// model.
    /// </summary>
    public class FileContainerSettingsViewModel : ColibriViewModel, IHasContextMenu, IDisposable
    {
        private readonly IColibriLogger logger;

        private readonly IFileContainerService fileContainerService;

        private readonly FileContainerSettingsContextMenuUiService fileContainerSettingsContextMenuUiService;

        /// <summary>
        /// Replaced each time InitFileContainerSettingsGrid runs. It stays null until Init is
        /// called.
        /// </summary>
        private GenericGridViewModel<FileContainerSettings> fileContainerSettingsGridViewModel;

        /// <summary>
        /// Filled once in the constructor and shared by every grid options object created
        /// afterwards.
        /// </summary>
        private readonly ImprovedObservableCollection<ColumnDefiniton> fileContainerSettingsColumns =
            new ImprovedObservableCollection<ColumnDefiniton>();

        /// <summary>
        /// Stays null until a row is selected. The grid handler stores only non-empty oids.
        /// </summary>
        private Guid? currentFileContainerSettingsOid;

        private bool itemSelected;

        private RamphastosVoidCommand addNewFileContainerSettingsCommand;

        /// <summary>
        /// One instance serves every add and edit dialog, so its FileContainerSettings is
        /// overwritten each time a dialog opens.
        /// </summary>
        private readonly EditFileContainerSettingsViewModel editFileContainerSettingsViewModel;

        private string settingsTitle;

        public FileContainerSettingsViewModel(
            EditFileContainerSettingsViewModel editFileContainerSettingsViewModel,
            IColibriLogger logger, IFileContainerService fileContainerService,
            FileContainerSettingsContextMenuUiService fileContainerSettingsContextMenuUiService,
            IWhiteLabelService whiteLabelService)
        {
            this.logger = logger;
            this.fileContainerService = fileContainerService;
            this.fileContainerSettingsContextMenuUiService = fileContainerSettingsContextMenuUiService;
            this.editFileContainerSettingsViewModel = editFileContainerSettingsViewModel;

            // init grid
            fileContainerSettingsColumns.AddRange(CreateFileContainerSettingsColumns());

            // In the global settings context the title is the ColorTools label, " - " and the edit
            // caption. Otherwise it is only the plain storage configuration caption. Every part
            // passes through Whiten.
            string fileContainerSettingsText = GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.EditStorageConfiguration)
                : whiteLabelService.Whiten(LiteralsResx.StorageConfiguration);
            SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.ColorTools) + " - " + fileContainerSettingsText 
                : fileContainerSettingsText;
        }


        /// <summary>
        /// Checks for null because Dispose can run before Init has created any grid.
        /// </summary>
        public void Dispose()
        {
            if (FileContainerSettingsGridViewModel != null)
            {
                FileContainerSettingsGridViewModel.SelectionChanged -= FileContainerSettingsGridChanged;
            }
        }

        /// <summary>
        /// The constructor creates no grid, and the command paths dereference
        /// FileContainerSettingsGridViewModel, so this has to run first.
        /// </summary>
        public void Init()
        {
            InitFileContainerSettingsGrid();
        }


        #region FileContainerSettings Grid Methods

        public GenericGridViewModel<FileContainerSettings> FileContainerSettingsGridViewModel
        {
            get => fileContainerSettingsGridViewModel;
            private set => SetValue(ref fileContainerSettingsGridViewModel, value);
        }

        private GridOptions<FileContainerSettings> CreateFileContainerSettingsGridOptions()
        {
            // Single-row selection with no unselect, filtering on and a double-click row template.
            // The data collection starts empty and is filled by InitFileContainerSettingsGrid.
            GridOptions<FileContainerSettings> options = new GridOptions<FileContainerSettings>(
                fileContainerSettingsColumns, new ImprovedObservableCollection<FileContainerSettings>())
            {
                enableGridMenu = false,
                enableExpandable = false,
                flatEntityAccess = false,
                fastWatch = true,
                excessRows = 30,
                enableColumnResizing = true,
                enableRowHeaderSelection = false,
                enableRowSelection = true,
                noUnselect = true,
                multiSelect = false,
                enableFiltering = true,
                enableScrollbars = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
            };

            return options;
        }

        private ColumnDefiniton[] CreateFileContainerSettingsColumns()
        {
            // Only two columns, whose header texts are fixed strings rather than localized
            // literals.
            ColumnDefiniton[] columns = new[]
            {
                new ColumnDefiniton {name = "Name", displayName = "Name"}, 
                new ColumnDefiniton {name = "Uri", displayName = "Uri"}
            };
            return columns;
        }

        /// <summary>
        /// Can run more than once. The handler is removed from the old grid before it is replaced,
        /// so the old grid no longer reports selections into this view model.
        /// </summary>
        private void InitFileContainerSettingsGrid()
        {
            if (FileContainerSettingsGridViewModel != null)
            {
                FileContainerSettingsGridViewModel.SelectionChanged -= FileContainerSettingsGridChanged;
            }

            FileContainerSettingsGridViewModel = new GenericGridViewModel<FileContainerSettings>(CreateFileContainerSettingsGridOptions());
            FileContainerSettingsGridViewModel.SelectionChanged += FileContainerSettingsGridChanged;

            // Clears the freshly created collection before loading, so the grid holds exactly what
            // the service returned.
            FileContainerSettingsGridViewModel.Options.data.Clear();
            FileContainerSettingsGridViewModel.Options.data.AddRange(fileContainerService.LoadFileContainerSettings(RamphastosCancellationToken));
        }

        /// <summary>
        /// Exceptions are logged here and do not leave the event handler.
        /// </summary>
        private void FileContainerSettingsGridChanged(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                // A selection that yields Guid.Empty leaves the previous
                // CurrentFileContainerSettingsOid in place.
                if (FileContainerSettingsGridViewModel.FirstSelectedElementOid == Guid.Empty)
                {
                    return;
                }

                CurrentFileContainerSettingsOid = FileContainerSettingsGridViewModel.FirstSelectedElementOid;
            }
            catch (Exception e)
            {
                logger.Error(nameof(FileContainerSettingsGridChanged), e);
            }
        }

        #endregion

        #region Properties

        public Guid? CurrentFileContainerSettingsOid
        {
            get => currentFileContainerSettingsOid;
            set
            {
                SetValue(ref currentFileContainerSettingsOid, value);
                // ItemSelected mirrors whether an oid is held. It turns false only when something
                // assigns null.
                ItemSelected = value.HasValue;
            }
        }

        public bool ItemSelected
        {
            get => itemSelected;
            set => SetValue(ref itemSelected, value);
        }

        public RamphastosVoidCommand AddNewFileContainerSettingsCommand
        {
            get
            {
                // Created once and stored in the field through CreateCommand's ref parameter. Both
                // dialog callbacks return true whatever the validation outcome, and a failed
                // validation only shows a toast. Cancel changes nothing.
                return addNewFileContainerSettingsCommand ?? CreateCommand(ref addNewFileContainerSettingsCommand,
                           () =>
                           {
                               try
                               {
                                   editFileContainerSettingsViewModel.FileContainerSettings = fileContainerService.Clone(new FileContainerSettings());

                                   this.PushModalDialog(
                                       LiteralsResx.StorageConfiguration,
                                       editFileContainerSettingsViewModel,
                                       LiteralsResx.OK,
                                       LiteralsResx.CANCEL,
                                       () =>
                                       {
                                           AddFileContainerSettings();

                                           return true;
                                       },
                                       () =>
                                       {
                                           return true;
                                       },
                                       ModalDialogSize.Medium);
                               }
                               catch (Exception e)
                               {
                                   logger.Error(e);
                               }
                           },
                           "AddNewFileContainerSettingsCommand");
            }
        }

        public string SettingsTitle
        {
            get => settingsTitle;
            set => SetValue(ref settingsTitle, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// A clone is edited, so cancelling the dialog leaves the grid entry untouched. On OK the
        /// clone replaces the entry with the same oid.
        /// </summary>
        public void EditFileContainerSettingsCommand()
        {
            FileContainerSettings fileContainerSettings = SelectedFileContainerSettings;
            if (fileContainerSettings == null)
            {
                logger.WarnFormat("No FileContainerSettings selected for edit.");
                return;
            }

            editFileContainerSettingsViewModel.FileContainerSettings = fileContainerService.Clone(fileContainerSettings);

            this.PushModalDialog(
                LiteralsResx.StorageConfiguration,
                editFileContainerSettingsViewModel,
                LiteralsResx.OK,
                LiteralsResx.CANCEL,
                () =>
                {
                    EditFileContainerSettings();
                    return true;
                },
                () =>
                {
                    return true;
                },
                ModalDialogSize.Medium);
        }

        public void DeleteFileContainerSettingsCommand()
        {
            if (SelectedFileContainerSettings == null)
            {
                logger.WarnFormat("No FileContainerSettings selected.");
                return;
            }
            
            string message = LiteralsResx.DoYouReallyWantDeleteFileContainerSettings;

            RamphastosMessageBox.Show(
                message, 
                string.Empty,
                MessageBoxButtons.YesNo, 
                FileContainerSettingsDeleteQuestionCallback);
        }

        /// <summary>
        /// Null when no oid is held, when the oid is no longer in the grid data, or when the data
        /// collection is null.
        /// </summary>
        private FileContainerSettings SelectedFileContainerSettings
        {
            get
            {
                var data = FileContainerSettingsGridViewModel.Options.data;
                if (data == null)
                {
                    return null;
                }

                return data.FirstOrDefault(fcs =>
                    fcs.Oid == CurrentFileContainerSettingsOid);
            }
        }

        /// <summary>
        /// Any button other than Yes cancels. On Yes the selected entry is removed and the
        /// remaining list is saved.
        /// </summary>
        private void FileContainerSettingsDeleteQuestionCallback(MessageBoxButton button)
        {
            if (button != MessageBoxButton.Yes)
            {
                return;
            }

            FileContainerSettingsGridViewModel.Options.data.Remove(SelectedFileContainerSettings);
            SaveFileContainerSettings();
        }

        private void AddFileContainerSettings()
        {
            // The toast treats the service's message as a localization id. On failure nothing is
            // added or saved.
            if (!fileContainerService.Validate(editFileContainerSettingsViewModel.FileContainerSettings, out string message))
            {
                CreateToastr(message, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.LocalizationId);
                return;
            }

            FileContainerSettingsGridViewModel.Options.data.Add(editFileContainerSettingsViewModel.FileContainerSettings);
            SaveFileContainerSettings();
        }

        /// <summary>
        /// Rebuilds the list and swaps in the edited clone at the position of the entry with the
        /// same oid. For example, editing B in [A, B, C] gives [A, B', C]. If no oid matches, the
        /// list is unchanged but is still saved.
        /// </summary>
        private void EditFileContainerSettings()
        {
            if (!fileContainerService.Validate(editFileContainerSettingsViewModel.FileContainerSettings, out string message))
            {
                this.CreateToastr(message, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.LocalizationId);
                return;
            }
            
            System.Collections.Generic.List<FileContainerSettings> list = new System.Collections.Generic.List<FileContainerSettings>();
            foreach (FileContainerSettings fileContainerSettings in FileContainerSettingsGridViewModel.Options.data)
            {
                if (fileContainerSettings.Oid == editFileContainerSettingsViewModel.FileContainerSettings.Oid)
                {
                    list.Add(editFileContainerSettingsViewModel.FileContainerSettings);
                }
                else
                {
                    list.Add(fileContainerSettings);
                }
            }

            // Clearing and refilling the same collection, rather than assigning a new one, keeps
            // the grid bound to Options.data.
            FileContainerSettingsGridViewModel.Options.data.Clear();
            FileContainerSettingsGridViewModel.Options.data.AddRange(list);
            SaveFileContainerSettings();
        }

        /// <summary>
        /// Persists the full grid collection, not only the changed entry, so the grid data is what
        /// gets stored.
        /// </summary>
        private void SaveFileContainerSettings()
        {
            fileContainerService.SaveFileContainerSettings(FileContainerSettingsGridViewModel.Options.data, this.RamphastosCancellationToken);
        }

        #endregion

        #region Context Menu

        private void InitContextMenu()
        {
            // The service builds a menu branch for this view model, and only its sub-items become
            // ContextMenuItems.
            MenuBranch searchResultItemContextMenu = fileContainerSettingsContextMenuUiService.InitContextMenu(this);

            ContextMenuItems = new ImprovedObservableCollection<MenuNode>(searchResultItemContextMenu.SubItems.ToList());
        }

        #region UpdateContextMenuCommand

        private RamphastosVoidCommand updateContextMenuCommand;

        public RamphastosVoidCommand UpdateContextMenuCommand
        {
            get
            {
                return updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand,
                           () =>
                           {
                               TriggerContextMenuUpdate();
                           },
                           "UpdateContextMenuCommand");
            }
        }

        private void TriggerContextMenuUpdate()
        {
            try
            {
                // The call into the JavaScript view model is dynamic, so the member is resolved at
                // runtime. A failure there lands in the catch and is logged.
                InitContextMenu();
                ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(this.ContextMenuItems);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        #endregion

        #region ExecuteContextMenuCommand

        private RamphastosCommand executeContextMenuCommand;

        public RamphastosCommand ExecuteContextMenuCommand
        {
            get
            {
                return executeContextMenuCommand ?? CreateCommand<string>(ref executeContextMenuCommand,
                           (itemId) =>
                           {
                               ExecuteContextMenuCommandItem(itemId);
                           },
                           "ExecuteContextMenuCommand");
            }
        }

        private void ExecuteContextMenuCommandItem(string itemId)
        {
            try
            {
                // Fire and forget: the catch below sees only failures to start the task. Errors
                // from the service call inside the task are handled by the continuation, and a
                // failed result is shown as a warning box.
                Task.Factory.StartNew(async () =>
                {
                    // With ConfigureAwait(false), the warning box for a failed result may be shown
                    // off the original context.
                    var commandResult = await fileContainerSettingsContextMenuUiService.ExecuteContextMenuCommandsAsync(
                        itemId, this, this.RamphastosMessageBox, this.RamphastosCancellationToken).ConfigureAwait(false);
                    if (commandResult.Success)
                    {
                        return;
                    }

                    this.RamphastosMessageBox.Show(commandResult.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                }, 
                this.RamphastosCancellationToken, 
                TaskCreationOptions.None,
                TaskScheduler.Current).Unwrap().ContinueWith(t =>
                {
                    // Runs only for a faulted task because of OnlyOnFaulted, so a cancelled task
                    // shows nothing. GetBaseException logs the innermost exception.
                    this.RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                    logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                this.RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                logger.Error("Error while executing ExecuteContextMenuCommand command", e);
            }
        }

        #endregion

        #region ContextMenu
        private ImprovedObservableCollection<MenuNode> contextMenuItems;

        public ImprovedObservableCollection<MenuNode> ContextMenuItems
        {
            get => contextMenuItems;
            set => SetValue(ref contextMenuItems, value);
        }

        #endregion

        #endregion

        #region Js Methods

        /// <summary>
        /// JavaScript-callable counterpart of AddNewFileContainerSettingsCommand, with the same
        /// clone, dialog and callbacks.
        /// </summary>
        [RamphastosCommand]
        private void AddNewFileContainerSettings()
        {
            try
            {
                editFileContainerSettingsViewModel.FileContainerSettings = fileContainerService.Clone(new FileContainerSettings());

                this.PushModalDialog(
                    Selratia.Localization.Abstractions.LiteralsResx.StorageConfiguration,
                    editFileContainerSettingsViewModel,
                    Selratia.Localization.Abstractions.LiteralsResx.OK,
                    Selratia.Localization.Abstractions.LiteralsResx.CANCEL,
                    () =>
                    {
                        AddFileContainerSettings();
                        return true;
                    },
                    () =>
                    {
                        return true;
                    },
                    ModalDialogSize.Medium);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// JavaScript entry point that rebuilds the menu and pushes it to the view.
        /// </summary>
        [RamphastosCommand]
        private void UpdateContextMenu()
        {
            TriggerContextMenuUpdate();
        }

        /// <summary>
        /// JavaScript entry point that runs the chosen menu item through the same background path
        /// as ExecuteContextMenuCommand.
        /// </summary>
        [RamphastosCommand]
        private void ExecuteContextMenu(string itemId)
        {
            ExecuteContextMenuCommandItem(itemId);
        }

        #endregion

    }
}
