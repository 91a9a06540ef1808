/*
 * Runs the UI side of saving color qualities and of picking job measurements from them. Save
 * requests come in through TryToSaveAsNewUsingPathAndNameSchemasIfPossible,
 * SaveColorQualityWithCheckAsync or SaveAsNewColorQualityAsync. When the folder type is not a
 * template, a missing name or folder is first filled from the job path schema; otherwise the user
 * gets a folder picker, or a folder-and-name picker, whose callback finishes the save. The save
 * itself is done by SaveColorQualityAsync, called directly or from such a callback. It rejects a
 * name clash in the target folder, runs the caller's before and after hooks around the repository
 * save, and reports the outcome as toasts.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.MultipleSelection.Models;
using Selratia.Ui.MultipleSelection.ViewModels;
using Selratia.Ui.SampleSelection.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.ColorQualityEditor.Service
{
    public class ColorQualityUiService : IColorQualityUiService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IJobPathBuilder jobPathBuilder;
        private readonly ILibraryUiService libraryUiService;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IFolderRepository folderRepository;
        /// <summary>
        /// Used only by IsAutoSaveEnabled, which creates a fresh IUserState on every call, so
        /// permission changes of the current principal are seen at once.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Passed to UpdateModificationDate so the modification stamp is attributed to the current
        /// principal.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public ColorQualityUiService(IColibriLoggerSingleton logger, IWhiteLabelService whiteLabelService, IColorQualityRepository colorQualityRepository, IJobPathBuilder jobPathBuilder, ILibraryUiService libraryUiService, IFolderRepository folderRepository, IObjectFactory objectFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.logger = logger;
            this.whiteLabelService = whiteLabelService;
            this.colorQualityRepository = colorQualityRepository;
            this.jobPathBuilder = jobPathBuilder;
            this.libraryUiService = libraryUiService;
            this.folderRepository = folderRepository;
            this.objectFactory = objectFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// The folder oid is stored every time, but the modification date is touched only when the
        /// resolved path text differs from the old one. Picking the folder that is already set
        /// therefore does not mark the item as modified.
        /// </summary>
        public async Task SetSaveDestinationFolderAsync(ColorQuality colorQuality, Guid saveDestinationFolder, CancellationToken cancellationToken)
        {
            var oldPath = colorQuality.Settings.TemplateData.DestinationFolderPath;
            colorQuality.Settings.TemplateData.DestinationFolderPath = await this.folderRepository.GetFolderPathAsync(saveDestinationFolder, cancellationToken).ConfigureAwait(false);
            colorQuality.Settings.TemplateData.TemplateFolderOid = saveDestinationFolder;
            if (oldPath != colorQuality.Settings.TemplateData.DestinationFolderPath)
            {
                colorQuality.UpdateModificationDate(this.colibriClaimsPrincipalProvider);
            }
        }

        /// <summary>
        /// Collects every target and sequence measurement of the selected color qualities into one
        /// multiple-selection modal. After the user confirms, actionAfterSelection receives the
        /// chosen JobMeasurement objects as preview elements.
        /// </summary>
        public void SelectJobMeasurementFromColorQuality(
            ColibriViewModel colibriViewModel,
            IReadOnlyCollection<IPreviewElement> selectedColorQualities,
            Func<ElementSelectedEventArgs, Task> actionAfterSelection, CancellationToken ct = default)
        {
            // Builds the row label. For example, jobName "A", classification "T", sequence 2 and
            // measurement "M" give "A | T | 2 |  M". With no sequence the sequence part is empty,
            // giving "A | T |  M". The double space comes from the literal space in front of the
            // name.
            SelectionModel CreateSelectionModel(
                string jobName,
                string classification,
                int? sequence,
                JobMeasurement jobMeasurement)
            {
                string seqText = sequence.HasValue ? sequence + " | " : string.Empty;
                string text = $"{jobName} | {classification} | {seqText} {jobMeasurement.Name}";

                return new SelectionModel(
                    jobMeasurement.Oid,
                    text,
                    jobMeasurement.ColorPreview,
                    false,
                    "");
            }

            // Kept in the same order as selectionModels so the oids returned by the dialog can be
            // mapped back to the measurement objects.
            var jobMeasurements = new List<JobMeasurement>();
            var multipleSelectionViewModel = new MultipleSelectionViewModel();
            var selectionModels = new List<SelectionModel>();

            foreach (var colorQualityRow in selectedColorQualities)
            {
                // Rows that are not color-quality previews, null rows included, are logged and
                // skipped. They do not stop the other rows.
                if (colorQualityRow is not IPreviewColorQuality selectedColorQuality)
                {
                    this.logger.ErrorFormat("Item '{0}' was not a color quality preview.", colorQualityRow?.Oid);
                    continue;
                }

                // Loads the full entity on a thread-pool task and blocks the calling thread on
                // Result until it arrives. A repository exception surfaces here wrapped in an
                // AggregateException.
                var colorQuality = Task.Run(() => this.colorQualityRepository.GetSingleAsync(selectedColorQuality.Oid, ct), ct).Result;

                foreach (var targetMeasurement in colorQuality.Target.Measurements)
                {
                    jobMeasurements.Add(targetMeasurement);
                    // Target rows use the loaded entity's name and carry no sequence number.
                    // Sample rows below use the preview element's name and the job sequence
                    // number.
                    selectionModels.Add(CreateSelectionModel(colorQuality.Name, LiteralsResx.TARGET, null, targetMeasurement));
                }

                foreach (var jobSequence in colorQuality.JobSequences)
                {
                    foreach (var jobMeasurement in jobSequence.Measurements)
                    {
                        jobMeasurements.Add(jobMeasurement);
                        selectionModels.Add(CreateSelectionModel(selectedColorQuality.Name, LiteralsResx.SAMPLE, jobSequence.Sequence, jobMeasurement));
                    }
                }
            }

            // When every row was skipped or held no measurements, only a warning toast is shown.
            // No dialog opens and actionAfterSelection is never called.
            if (selectionModels.Count == 0)
            {
                this.logger.Info("No items selected.");
                colibriViewModel.CreateToastr(LiteralsResx.EMPTY, LiteralsResx.Info, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Toast);
                return;
            }

            multipleSelectionViewModel.Initialize(selectionModels);

            var selectSampleViewModel = new SampleSelectionViewModel(multipleSelectionViewModel);
            selectSampleViewModel.Initialize(
                LiteralsResx.SELECT,
                selectionModels,
                new List<AbstractSample>(),
                (elements, abstractSamples) =>
                {
                    // The dialog hands back measurement oids. The hash set keeps the lookup linear
                    // in the number of collected measurements.
                    var selectedOids = new HashSet<Guid>(elements);
                    var selectedJobMeasurements = jobMeasurements.Where(m => selectedOids.Contains(m.Oid)).ToList();

                    // The callback is started on the thread pool and not awaited, so the dialog's
                    // handler returns before actionAfterSelection has finished.
                    Task.Run(() => actionAfterSelection(new ElementSelectedEventArgs(selectedJobMeasurements.IgnoringCast<IPreviewElement>().ToList(), null)));
                });

            colibriViewModel.PushHeadlessModalDialog(selectSampleViewModel, ModalDialogSize.Medium);
        }

        /// <summary>
        /// Auto-save counts as enabled unless the current user holds the
        /// ColorQualityAutosaveDisabled permission.
        /// </summary>
        public bool IsAutoSaveEnabled()
        {
            return !this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityAutosaveDisabled);
        }

        /// <summary>
        /// Returns false when the name is missing and cannot be derived, or when
        /// SaveColorQualityAsync fails. When the folder picker has to be shown, it returns true as
        /// soon as the picker is shown, because the save then runs later in the picker's callback.
        /// </summary>
        public async Task<bool> SaveColorQualityWithCheckAsync(ColibriViewModel thisViewModel, ColorQuality colorQuality, FolderType folderType, Func<Task> actionBeforeSave, Func<Guid, Task> actionAfterSave, CancellationToken ct)
        {
            // Template folders never get a name or folder from the path schema, so a template
            // without a name always ends in the NAME_MISSING toast and false.
            bool isNotTemplate = folderType != FolderType.ColorQualityTemplate;
            var newActionAfterSave = actionAfterSave;
            if (string.IsNullOrEmpty(colorQuality.Name))
            {
                bool isNameSet = false;
                if (isNotTemplate)
                {
                    (bool isSaveNameSet, _) = await this.jobPathBuilder.TrySetNameFromSavePathSchemaAsync(colorQuality, folderType, ct).ConfigureAwait(false);
                    isNameSet = isSaveNameSet;
                    if (isNameSet)
                    {
                        // The wrapper shows the "name set" toast only after a successful
                        // repository save, because SaveColorQualityAsync calls actionAfterSave
                        // only after SaveAsync. It then forwards the oid to the caller's callback.
                        newActionAfterSave = oid =>
                        {
                            thisViewModel.CreateToastr(string.Format(LiteralsResx.SettingName0, colorQuality.Name), whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Toast);
                            return actionAfterSave?.Invoke(oid);
                        };

                        this.logger.Debug("Set name.");
                    }
                }

                if (!isNameSet)
                {
                    this.logger.Debug("Name is missing.");
                    thisViewModel.CreateToastr(LiteralsResx.NAME_MISSING, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Persistent);
                    return false;
                }
            }

            // A null folder oid and Guid.Empty are both treated as "no folder". If the schema
            // cannot create a folder, nothing is reported here and the check below opens the
            // picker.
            if ((colorQuality.FolderOid ?? Guid.Empty) == Guid.Empty)
            {
                if (isNotTemplate)
                {
                    (bool isSaveFolderSet, string folderPath) = await this.jobPathBuilder.TryCreateAndSetFolderFromSavePathSchemaAsync(colorQuality, folderType, ct).ConfigureAwait(false);
                    if (isSaveFolderSet)
                    {
                        this.logger.DebugFormat("Set folder path '{0}'.", folderPath);
                        thisViewModel.CreateToastr(string.Format(LiteralsResx.SettingFolderPath0, folderPath), whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Toast);
                    }
                }
            }

            // Checked again because the schema step above may have just set the folder.
            if ((colorQuality.FolderOid ?? Guid.Empty) == Guid.Empty)
            {
                this.logger.Debug("No folder set...");

                await this.ShowFolderSelectionForSavingAsync(thisViewModel, colorQuality, folderType, actionBeforeSave, newActionAfterSave, ct).ConfigureAwait(false);
            }
            else
            {
                return await this.SaveColorQualityAsync(
                    thisViewModel,
                    colorQuality,
                    actionBeforeSave,
                    newActionAfterSave,
                    ct).ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Opens the save-as-new dialog when the name or folder is missing and the item is a
        /// template or the path schema cannot produce a valid path and name. In every other case it
        /// takes the checked save. Both paths run with a no-op before-save step.
        /// </summary>
        public async Task<bool> TryToSaveAsNewUsingPathAndNameSchemasIfPossible(ColibriViewModel thisViewModel, ColorQuality colorQuality, FolderType folderType, Func<Task> actionBeforeSave, Func<Guid, Task> actionAfterSave, CancellationToken ct)
        {
            bool mustSaveAsNewColorQuality = false;

            if (string.IsNullOrEmpty(colorQuality.Name) || (colorQuality.FolderOid ?? Guid.Empty) == Guid.Empty)
            {
                if (colorQuality.IsTemplate)
                {
                    mustSaveAsNewColorQuality = true;
                }
                else
                {
                    if (!await this.jobPathBuilder.CanGenerateValidPathAndNameAsync(colorQuality, ct).ConfigureAwait(false))
                    {
                        mustSaveAsNewColorQuality = true;
                    }
                }
            }

            if (mustSaveAsNewColorQuality)
            {
                return await this.SaveAsNewColorQualityAsync(
                    thisViewModel,
                    colorQuality,
                    folderType,
                    () => Task.CompletedTask,
                    actionAfterSave,
                    ct).ConfigureAwait(false);
            }
            else
            {
                return await this.SaveColorQualityWithCheckAsync(
                    thisViewModel,
                    colorQuality,
                    folderType,
                    () => Task.CompletedTask,
                    actionAfterSave,
                    ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Always returns true: the save happens in the dialog's callback, and its result is not
        /// reported back here.
        /// </summary>
        public async Task<bool> SaveAsNewColorQualityAsync(ColibriViewModel thisViewModel, ColorQuality colorQuality, FolderType folderType, Func<Task> actionBeforeSave, Func<Guid, Task> actionAfterSave, CancellationToken ct)
        {
            await this.ShowFolderAndNameSelectionForColorQualityAsync(thisViewModel, colorQuality, folderType, actionBeforeSave, actionAfterSave, ct).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Duplicate rule: if the name already exists in the folder, a newly added item is
        /// rejected, while an existing item passes only if the match is its own oid. For example,
        /// renaming item X to the name of item Y in the same folder finds Y's oid, not X's, and is
        /// refused. Any exception is logged, shown as an error toast and turned into false.
        /// </summary>
        private async Task<bool> SaveColorQualityAsync(ColibriViewModel thisViewModel, ColorQuality colorQuality, Func<Task> actionBeforeSave, Func<Guid, Task> actionAfterSave, CancellationToken ct)
        {
            try
            {
                // Without a folder oid the duplicate check is skipped and the save goes ahead.
                if (colorQuality.FolderOid.HasValue)
                {
                    var folderOid = colorQuality.FolderOid.Value;
                    if (await this.colorQualityRepository.ExistsColorQualityNameInFolderAsync(colorQuality.Name, folderOid, ct).ConfigureAwait(false))
                    {
                        if (colorQuality.TrackingState == Selratia.Domain.Abstractions.Tracking.TrackingState.Added)
                        {
                            thisViewModel.CreateToastr(string.Format(LiteralsResx.ItemWithName0AlreadyExistsInFolder, colorQuality.Name), whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Persistent);
                            return false;
                        }

                        var oid = colorQuality.Oid;
                        if (oid != await this.colorQualityRepository.GetOidByNameAndFolderAsync(colorQuality.Name, folderOid, ct).ConfigureAwait(false))
                        {
                            thisViewModel.CreateToastr(string.Format(LiteralsResx.ItemWithName0AlreadyExistsInFolder, colorQuality.Name), whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Persistent);
                            return false;
                        }
                    }
                }

                // Task.Run with a Func<Task> awaits the task the hook returns, so the hook has
                // fully completed before the entity is changed.
                await Task.Run(actionBeforeSave, ct).ConfigureAwait(false);

                // The modification date and derived properties are updated before SaveAsync so the
                // persisted state includes them.
                colorQuality.UpdateModificationDate(this.colibriClaimsPrincipalProvider);
                colorQuality.UpdateProperties();

                await this.colorQualityRepository.SaveAsync(colorQuality, ct).ConfigureAwait(false);

                await actionAfterSave(colorQuality.Oid).ConfigureAwait(false);

                this.logger.DebugFormat("{0} done.", nameof(SaveColorQualityAsync));

                // The window title is refreshed only when the root view model is the main window.
                if (thisViewModel.Root is IMainViewModel mainViewModel)
                {
                    mainViewModel.WindowTitleUpdate();
                }

                // A success toast is shown only when auto-save is disabled, so only manual saves
                // get a confirmation.
                if (!this.IsAutoSaveEnabled())
                {
                    thisViewModel.CreateToastr(LiteralsResx.SuccessfullySaved, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.ShownForSeconds);
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);

                thisViewModel.CreateToastr(LiteralsResx.ErrorDuringSaving, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.ToastError, ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// The picker offers only folders of the given folderType. Its callback moves the item into
        /// the chosen folder and then saves it. The save's true/false result is dropped, so
        /// failures are reported only through the toasts SaveColorQualityAsync shows.
        /// </summary>
        private async Task ShowFolderSelectionForSavingAsync(ColibriViewModel thisViewModel, ColorQuality colorQuality, FolderType folderType, Func<Task> actionBeforeSave, Func<Guid, Task> actionAfterSave, CancellationToken ct)
        {
            await this.libraryUiService.SelectFolderFromModalLibraryAsync(
               thisViewModel,
               async (_, args) =>
               {
                   Check.ArgumentNullCheck(args.Folder, nameof(args.Folder));

                   await colorQuality.ChangeFolderAsync(this.folderRepository, args.Folder.Oid);

                   await this.SaveColorQualityAsync(
                       thisViewModel,
                       colorQuality,
                       actionBeforeSave,
                       actionAfterSave,
                       ct).ConfigureAwait(false);

                   return;
               },
               new List<FolderType>() { folderType },
               null,
               ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The picker is prefilled with the current folder and name, or an empty name, and uses
        /// DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate as its name check. In the
        /// callback, CreateNewGuids(true) runs before the folder and name change and before
        /// CreateEvaluations. The item then goes through the same duplicate-checked save.
        /// </summary>
        private async Task ShowFolderAndNameSelectionForColorQualityAsync(ColibriViewModel thisViewModel, ColorQuality colorQuality, FolderType folderType, Func<Task> actionBeforeSave, Func<Guid, Task> actionAfterSave, CancellationToken ct)
        {
            await this.libraryUiService.SelectFolderAndNameForItemFromModalLibraryAsync(
                thisViewModel,
                async (_, args) =>
                {
                    Check.ArgumentNullCheck(args.Folder, nameof(args.Folder));

                    colorQuality.CreateNewGuids(true);

                    await colorQuality.ChangeFolderAsync(this.folderRepository, args.Folder.Oid);
                    colorQuality.Name = args.ElementName;
                    colorQuality.CreateEvaluations();

                    await this.SaveColorQualityAsync(
                        thisViewModel,
                        colorQuality,
                        actionBeforeSave,
                        actionAfterSave,
                        ct).ConfigureAwait(false);
                },
                new List<FolderType>() { folderType },
                ColibriModule.ColorQuality,
                colorQuality.FolderOid,
                string.IsNullOrEmpty(colorQuality.Name) ? "" : colorQuality.Name,
                null,
                this.DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
                ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Counts color qualities matching both the name filter and the folder filter, and reports
        /// true when at least one exists. For example, a count of 1 gives true and 0 gives false.
        /// The folder oid arrives as text and goes through Guid.Parse, so text that is not a GUID
        /// throws a FormatException.
        /// </summary>
        public async Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(string name, string folderOid, CancellationToken ct)
        {
            Check.ArgumentNullCheck(name, nameof(name));
            Check.ArgumentNullCheck(folderOid, nameof(folderOid));

            var filters = new ColorQualityFilterSet();
            filters.AddNames(name);
            filters.AddFolderPks(Guid.Parse(folderOid));

            var count = await this.colorQualityRepository.CountAsync(filters, ct).ConfigureAwait(false);

            return count > 0;
        }
    }
}
