/*
 * Lets the user pick a source QC job folder, a target color quality folder and a color quality
 * template from modal library dialogs, edit a mapping from old to new custom property type IDs,
 * and then run a recursive conversion through QcJobConversionUiService. InitializeAsync must run
 * before the mapping commands: it loads the mapping and selection models, then restores saved
 * mappings and the saved template from user state. Every mapping edit and template choice is
 * written back to user state. Progress reports and log lines go to the shared LogViewModel under
 * one lock, and CanMigrate is raised whenever a folder, the template or IsMigrating changes.
 */
#region
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Ui.ConversionTools.QcJobConversion.Models;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using ObriLin.Core.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Ui.Interfaces;
using Selratia.Domain;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.QcJobConversion.Services;
#endregion

namespace Selratia.Ui.ConversionTools.QcJobConversion.ViewModels
{
    public class QcJobConversionViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLogger logger;

        private readonly ILibraryUiService libraryUiService;

        private readonly IDataBrowserBizService dataBrowserBizService;
        
        private readonly QcJobConversionUiService qcJobConversionUiService;

        private readonly IFolderRepository folderRepository;

        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Created in the constructor with UpdateProgress as its handler and passed to the
        /// conversion service, which reports migration progress through it.
        /// </summary>
        private readonly Progress<ProgressInformation> progress;

        /// <summary>
        /// Selection dialogs, initial loading and the template restore read CancellationToken from
        /// this source; migration, folder paths and element loading read Token. Both properties
        /// read the source on every access.
        /// </summary>
        private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();

        /// <summary>
        /// Shared by UpdateProgress and UpdateProtocol so progress updates and log appends on
        /// LogViewModel run one at a time.
        /// </summary>
        private readonly LockObject lockProgressObject = new();

        /// <summary>
        /// Set only by OnFolderSelectedAsync when the reloaded folder has FolderType.QcJobFolder;
        /// CanMigrate requires it to be non-null.
        /// </summary>
        private Folder qcJobFolder;

        /// <summary>
        /// Set only by OnFolderSelectedAsync when the reloaded folder has FolderType.ColorQuality;
        /// MigrateAsync passes its Oid as the target.
        /// </summary>
        private Folder colorQualityJobFolder;

        /// <summary>
        /// Set by OnColorQualitySelectedAsync, either from the dialog or from the restored user
        /// setting, and persisted by WriteTemplateToUserSettings.
        /// </summary>
        private ColorQuality template;

        private LogViewModel logViewModel;

        private string qcJobFolderPath;

        private string colorQualityJobFolderPath;

        private string colorQualityTemplateName;

        private bool isMigrating;

        private bool dryRunActive;

        public QcJobConversionViewModel(IColibriLogger logger, ILibraryUiService libraryUiService, IDataBrowserBizService dataBrowserBizService, QcJobConversionUiService qcJobConversionUiService, LogViewModel myLogViewModel, IFolderRepository folderRepository, IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.libraryUiService = libraryUiService;
            this.dataBrowserBizService = dataBrowserBizService;
            this.qcJobConversionUiService = qcJobConversionUiService;
            this.LogViewModel = myLogViewModel;
            this.folderRepository = folderRepository;
            this.objectFactory = objectFactory;

            this.LogViewModel.ProgressBarEnabled = true;
            // Progress<T> captures the current SynchronizationContext at construction, so reports
            // from the conversion run on the context this view model was built on, if there is
            // one.
            this.progress = new Progress<ProgressInformation>(this.UpdateProgress);
            this.LogViewModel.ItemName = LiteralsResx.QC_JOB;
        }

        private CancellationToken CancellationToken => this.colibriCancellationTokenSource.CancellationTokenSource.Token;

        public LogViewModel LogViewModel
        {
            get => this.logViewModel;

            private set => SetValue(ref this.logViewModel, value);
        }

        public string QcJobFolderPath
        {
            get => this.qcJobFolderPath;

            private set => SetValue(ref this.qcJobFolderPath, value);
        }

        public string ColorQualityJobFolderPath
        {
            get => this.colorQualityJobFolderPath;

            private set => SetValue(ref this.colorQualityJobFolderPath, value);
        }

        public string ColorQualityTemplateName
        {
            get => this.colorQualityTemplateName;

            private set => SetValue(ref this.colorQualityTemplateName, value);
        }

        public bool IsMigrating
        {
            get => this.isMigrating;

            private set
            {
                SetValue(ref this.isMigrating, value);
                // CanMigrate is computed and has no setter of its own, so its change notification
                // has to be raised here.
                OnPropertyChanged(nameof(this.CanMigrate));
            }
        }

        public bool DryRunActive
        {
            get => this.dryRunActive;
            set => SetValue(ref this.dryRunActive, value);
        }

        /// <summary>
        ///     Returns true if settings are valid.
        /// </summary>
        public bool CanMigrate => this.qcJobFolder != null && this.colorQualityJobFolder != null && this.template != null
                                  && !this.IsMigrating;


        public IReadOnlyCollection<CustomPropertyMappingUiModel> CustomPropertyMappingModels { get; private set; }

        public IReadOnlyCollection<CustomPropertySelectionUiModel> CustomPropertySelectionModels { get; private set; }

        private CancellationToken Token => this.colibriCancellationTokenSource.Token;

        [RamphastosCommand]
        public async Task SelectQcJobFolderAsync()
        {
            // Waits for the loading animation before opening the modal folder dialog.
            // OnFolderSelectedAsync serves both folder commands, and each command limits the
            // dialog to a single folder type.
            await SleepService.WaitForLoadingAnimationAsync(this.CancellationToken).ConfigureAwait(false);

            await this.libraryUiService.SelectFolderFromModalLibraryAsync(this, this.OnFolderSelectedAsync,
                new[] { FolderType.QcJobFolder }, null, this.CancellationToken).ConfigureAwait(false);
        }

        [RamphastosCommand]
        public async Task SelectColorQualityJobFolderAsync()
        {
            await SleepService.WaitForLoadingAnimationAsync(this.CancellationToken).ConfigureAwait(false);

            await this.libraryUiService.SelectFolderFromModalLibraryAsync(this, this.OnFolderSelectedAsync,
                new[] { FolderType.ColorQuality }, null, this.CancellationToken).ConfigureAwait(false);
        }

        [RamphastosCommand]
        public async Task SelectColorQualityTemplateAsync()
        {
            await SleepService.WaitForLoadingAnimationAsync(this.CancellationToken).ConfigureAwait(false);

            // Passes a no-op for the third callback; only a completed selection is handled, by
            // OnColorQualitySelectedAsync.
            await this.libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(this,
                this.OnColorQualitySelectedAsync, () => { }, this.CancellationToken).ConfigureAwait(false);
        }

        [RamphastosCommand]
        public async Task MigrateAsync()
        {
            // Nothing here checks CanMigrate. If a folder or the template is still null, reading
            // its Oid throws, and the general catch below shows that error.
            try
            {
                this.LogViewModel.ClearLog();

                this.IsMigrating = true;

                // GetSettings runs before the service is called and throws on a duplicated mapped
                // ID. Such an error is shown through the general catch, and no conversion starts.
                await this.qcJobConversionUiService.ConvertClassicQcJobsInFoldersRecursivelyAsync(
                    this.qcJobFolder.Oid,
                    this.colorQualityJobFolder.Oid,
                    this.template,
                    this.DryRunActive,
                    this.GetSettings(),
                    this.LogViewModel,
                    this.progress,
                    this.Token).ConfigureAwait(false);
                
                this.UpdateProtocol($"{Environment.NewLine}{LiteralsResx.DONE}");
            }
            catch (OperationCanceledException ex)
            {
                this.logger.Debug("Migration was cancelled.", ex);
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(this.logger, ex, ColibriModule.ColibriModuleEnum.Ui);
            }
            finally
            {
                // Runs on success, cancellation and error alike, so IsMigrating is reset and
                // CanMigrate is raised again in every case.
                this.IsMigrating = false;
            }
        }

        [RamphastosCommand]
        public void Cancel()
        {
            try
            {
                // Calls that start after this read the recreated token through the token
                // properties. A migration already running keeps the token it was passed.
                this.colibriCancellationTokenSource.RecreateToken();
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(this.logger, ex, ColibriModule.ColibriModuleEnum.Ui);
            }
        }

        [RamphastosCommand]
        public void ResetMap()
        {
            try
            {
                foreach (CustomPropertyMappingUiModel item in this.CustomPropertyMappingModels)
                {
                    // Clears the chosen target on every mapping. The write below rebuilds the
                    // stored map from the current models.
                    item.ClearNewPropertyType();
                }

                // Refresh the collection
                OnPropertyChanged(nameof(this.CustomPropertyMappingModels));

                WriteCustomPropertyMappingToUserSettings();
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(this.logger, ex, ColibriModule.ColibriModuleEnum.Ui);
            }
        }

        [RamphastosCommand]
        public void Map(string oldId, string newId)
        {
            try
            {
                // SingleOrDefault throws if more than one model has the same ID, and Linq throws
                // if the collections are still null before InitializeAsync. The catch below shows
                // either error.
                CustomPropertyMappingUiModel oldValue =
                    this.CustomPropertyMappingModels.SingleOrDefault(i => i.OldCustomPropertyTypeId == oldId);
                var newValue =
                    this.CustomPropertySelectionModels.SingleOrDefault(i => i.CustomPropertyTypeId == newId);

                // An unknown ID on either side is only logged, and the mapping and user state stay
                // unchanged.
                if (oldValue == null)
                {
                    this.logger.DebugFormat("Could not find old ID '{0}'.", oldId);
                    return;
                }

                if (newValue == null)
                {
                    this.logger.DebugFormat("Could not find new ID '{0}'", newId);
                    return;
                }

                oldValue.SetNewPropertyType(newValue.GetPropertyType());

                // Refresh the collection
                OnPropertyChanged(nameof(this.CustomPropertyMappingModels));

                WriteCustomPropertyMappingToUserSettings();
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(this.logger, ex, ColibriModule.ColibriModuleEnum.Ui);
            }
        }

        /// <summary>
        /// Call this to initialize the VM.
        /// </summary>
        public async Task InitializeAsync()
        {
            // The order matters. The mapping and selection models must be loaded before saved
            // mappings can be matched against them, and the template is restored last.
            await GetNewModelMappingsAsync().ConfigureAwait(false);
            await GetNewSelectionModelsAsync().ConfigureAwait(false);
            ReadCustomPropertyMappingFromUserSettings();
            await ReadAndLoadTemplateFromUserSettingsAsync().ConfigureAwait(false);
        }

        private async Task GetNewSelectionModelsAsync()
        {
            var selectionModels =
                await this.qcJobConversionUiService.GetSelectionModelsAsync(this.CancellationToken)
                          .ConfigureAwait(false);
            this.CustomPropertySelectionModels = selectionModels;
            OnPropertyChanged(nameof(this.CustomPropertySelectionModels));
        }

        private async Task GetNewModelMappingsAsync()
        {
            var mappingModels =
                await this.qcJobConversionUiService.GetMappingModelsAsync(this.CancellationToken).ConfigureAwait(false);
            this.CustomPropertyMappingModels = mappingModels;
            OnPropertyChanged(nameof(this.CustomPropertyMappingModels));
        }

        public void Dispose()
        {
            this.colibriCancellationTokenSource.Dispose();
        }

        public QcJobConversionSettings GetSettings()
        {
            // Builds the old-to-new ID dictionary handed to the conversion. For example, mappings
            // A→X, B→(none) and C→Y give {A: X, C: Y}. B is left out, so the conversion skips it.
            var dictionary = new Dictionary<string, string>();

            foreach (CustomPropertyMappingUiModel item in this.CustomPropertyMappingModels)
            {
                var key = item.OldCustomPropertyTypeId;

                // A second mapped entry with an old ID already in the dictionary aborts the whole
                // settings build.
                if (dictionary.ContainsKey(key))
                {
                    throw new Exception($"Duplicated ID found! '{key}'");
                }

                var value = item.NewCustomPropertyTypeId;

                if (string.IsNullOrEmpty(value))
                {
                    // Don't throw exception here, because if value is null, this ID is skipped on sample transformation.
                    this.logger.DebugFormat("ID '{0}' has no mapping. Skipped.", key);
                    continue;
                }

                dictionary.Add(key, value);
            }
            return new QcJobConversionSettings(dictionary);
        }


        private async Task OnColorQualitySelectedAsync(object sender,
            ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgs)
        {
            // Select the first element:
            IPreviewElement selectedElement =
                elementSelectedEventArgs.Elements?.FirstOrDefault();

            if (selectedElement == null)
            {
                UpdateProtocol(LiteralsResx.EMPTY);
                return;
            }

            // Load the color quality:
            ColorQuality colorQuality = await LoadColorQualityAsync(selectedElement.Oid).ConfigureAwait(false);

            // A load that fails or returns something other than a ColorQuality leaves the previous
            // template in place and logs an error line.
            if (colorQuality == null)
            {
                UpdateProtocol(LiteralsResx.ERROR);
                return;
            }

            // Stores the template, shows its name, re-evaluates CanMigrate and persists the Oid,
            // in that order. The restore from user settings goes through the same steps.
            this.template = colorQuality;
            this.ColorQualityTemplateName = this.template.Name;
            OnPropertyChanged(nameof(this.CanMigrate));
            WriteTemplateToUserSettings();
        }

        private async Task OnFolderSelectedAsync(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
        {
            try
            {
                // One handler serves both folder dialogs. The type of the folder reloaded from the
                // data browser decides which slot it fills.
                if (folderSelectedEventArgs.Folder == null)
                {
                    UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                    return;
                }

                // Load the folder:
                Folder selectedFolder = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid).ConfigureAwait(false);

                if (selectedFolder == null)
                {
                    UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                    return;
                }

                // Also loads the folder's path for display.
                if (selectedFolder.FolderTypeClass == FolderType.QcJobFolder)
                {
                    this.qcJobFolder = selectedFolder;
                    string folderPath = await this.folderRepository.GetFolderPathAsync(this.qcJobFolder.Oid, this.Token).ConfigureAwait(false);
                    this.QcJobFolderPath = folderPath;
                }
                else if (selectedFolder.FolderTypeClass == FolderType.ColorQuality)
                {
                    this.colorQualityJobFolder = selectedFolder;
                    string folderPath = await this.folderRepository.GetFolderPathAsync(this.colorQualityJobFolder.Oid, this.Token).ConfigureAwait(false);
                    this.ColorQualityJobFolderPath = folderPath;
                }
                else
                {
                    // A folder of any other type changes neither slot and writes no log line.
                    this.logger.Debug("Wrong folder selected.");
                    return;
                }
                this.LogViewModel.AppendToLog(string.Format(LiteralsResx.Folder0Selected, selectedFolder.Name), false);
                OnPropertyChanged(nameof(this.CanMigrate));
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as a log line rather than rethrown to the dialog.
                this.logger.Error(ex);
                UpdateProtocol(LiteralsResx.ERROR);
            }
        }

        private void UpdateProgress(ProgressInformation progressInformation)
        {
            // Serialized with UpdateProtocol on the same lock object.
            lock (this.lockProgressObject)
            {
                this.LogViewModel.UpdateProgress(progressInformation);
            }
        }

        private void UpdateProtocol(string status)
        {
            lock (this.lockProgressObject)
            {
                this.LogViewModel.AppendToLog(status, false);
            }
        }

        private async Task<Folder> LoadFolderAsync(Guid folderOid)
        {
            // The as cast turns a result that is not a Folder into null, which callers treat as no
            // folder selected.
            return await this.dataBrowserBizService.LoadElementAsync(typeof(Folder), folderOid, this.Token).ConfigureAwait(false) as Folder;
        }

        private async Task<ColorQuality> LoadColorQualityAsync(Guid oid)
        {
            return await this.dataBrowserBizService.LoadElementAsync(typeof(ColorQuality), oid, this.Token).ConfigureAwait(false) as ColorQuality;
        }

        private void ReadCustomPropertyMappingFromUserSettings()
        {
            foreach (CustomPropertyMappingUiModel customPropertyMapping in this.CustomPropertyMappingModels)
            {
                var oldId = customPropertyMapping.OldCustomPropertyTypeId;
                // Looks up the saved target ID for each old ID; a missing key yields null.
                var newId = this.objectFactory.Create<IUserState>()
                                .ColorQualitySettings.QcJobConversion.QcJobToColorQualityPropertyTypeMap.TryGetValue(
                                    oldId, out var value)
                                ? value
                                : null;

                if (string.IsNullOrEmpty(newId))
                {
                    // Leave this mapping to null - custom property will be usually skipped
                    continue;
                }

                // A saved target that is no longer among the selection models is ignored. For
                // example, with saved {A: X} and no selection model for X, A stays unmapped.
                CustomPropertySelectionUiModel customPropertySelection =
                    this.CustomPropertySelectionModels.SingleOrDefault(i => i.CustomPropertyTypeId == newId);

                if (customPropertySelection != null)
                {
                    customPropertyMapping.SetNewPropertyType(customPropertySelection.GetPropertyType());
                }
            }
        }

        private void WriteCustomPropertyMappingToUserSettings()
        {
            // Replaces the stored map with an empty dictionary before refilling it. Mappings that
            // are now unset therefore disappear from user state instead of keeping their old
            // target.
            this.objectFactory.Create<IUserState>()
                .ColorQualitySettings.QcJobConversion.QcJobToColorQualityPropertyTypeMap =
                new Dictionary<string, string>();

            foreach (CustomPropertyMappingUiModel customPropertyMapping in this.CustomPropertyMappingModels)
            {
                var oldId = customPropertyMapping.OldCustomPropertyTypeId;
                var newId = customPropertyMapping.NewCustomPropertyTypeId;

                // Entries with no old or no new ID are not saved, so they come back unmapped on
                // the next start.
                if (string.IsNullOrEmpty(oldId) || string.IsNullOrEmpty(newId))
                {
                    this.logger.Debug("Invalid mapping entry - cannot save it.");
                    continue;
                }

                try
                {
                    // Indexer assignment overwrites, so if an old ID repeats, the last new ID
                    // wins.
                    this.objectFactory.Create<IUserState>().ColorQualitySettings.QcJobConversion
                        .QcJobToColorQualityPropertyTypeMap[oldId] = newId;
                }
                catch (Exception e)
                {
                    this.logger.ErrorFormat("Could not store mapping '{0}'=>'{1}'.", oldId, newId, e);
                }
            }
        }

        private async Task ReadAndLoadTemplateFromUserSettingsAsync()
        {
            // A null saved Oid is treated like Guid.Empty, and no template is loaded.
            var templateIdFromSettings = this.objectFactory.Create<IUserState>().ColorQualitySettings
                                             .QcJobConversion.ColorQualityTemplateOid ?? Guid.Empty;

            if (templateIdFromSettings == Guid.Empty)
            {
                return;
            }

            ColorQuality colorQuality = await this.dataBrowserBizService
                                                  .LoadElementAsync(typeof(ColorQuality), templateIdFromSettings,
                                                      this.CancellationToken).ConfigureAwait(false) as ColorQuality;

            // Reuses the selection handler, so the restored template fills the name, raises
            // CanMigrate and writes its Oid back, exactly as a manual pick does.
            await OnColorQualitySelectedAsync(this, new ElementSelectedEventArgs(colorQuality, null))
                .ConfigureAwait(false);
        }

        private void WriteTemplateToUserSettings()
        {
            // With no template, Guid.Empty is stored, which
            // ReadAndLoadTemplateFromUserSettingsAsync reads as nothing saved.
            this.objectFactory.Create<IUserState>()
                .ColorQualitySettings.QcJobConversion.ColorQualityTemplateOid = this.template?.Oid ?? Guid.Empty;
        }
    }
}
