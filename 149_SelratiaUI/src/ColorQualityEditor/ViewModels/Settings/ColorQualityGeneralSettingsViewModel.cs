/*
 * Edits the general settings of one ColorQuality for a settings screen or a modal submit dialog.
 * InitAsync must run first: it stores the entity and copies its passed index, limit template
 * items, root folder, save path schema and attribute type selections into view-model fields. Many
 * other properties read and write colorQuality.Settings.TemplateData directly, so their edits land
 * on the entity at once. The buffered fields are written back only by
 * SaveUiValuesToColorQualityAsync, which SaveSettingsAsync calls before persisting through the
 * repository. Two one-slot semaphores mark loading and saving in progress, and a changed limit
 * template is pushed into every condition's job limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using DeltaAttributeType = Selratia.Domain.Constants.DeltaAttributeType;
using Selratia.Services;
using Selratia.Specify.Domain;
using Selratia.Specify.Infrastructure.Persistence;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Startup.Common;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.Commands;
using Selratia.Ui.GlobalSettings.Models;
using Selratia.Ui.GlobalSettings.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.template;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Settings
{
    /// <summary>
    /// View model for the color quality general settings. Apart from the getters, almost every
    /// member dereferences colorQuality without a null check, so InitAsync has to set it before the
    /// view binds setters or commands. It also implements ISavableUiToColorQuality, so callers such
    /// as a host dialog can flush the buffered values with SaveUiValuesToColorQualityAsync without
    /// persisting.
    /// </summary>
    public class ColorQualityGeneralSettingsViewModel : ColibriViewModel,
        IModalSubmitDialogViewModel,
        ISavableUiToColorQuality
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly ILibraryUiService libraryUiService;
        private readonly IColorQualityUiService colorQualityUiService;
        private readonly IJobLimitValueTemplateFactory jobLimitValueTemplateFactory;
        private readonly IJobLimitTemplateFactory jobLimitTemplateFactory;
        private readonly IJobLimitFactory jobLimitFactory;
        private readonly IFolderRepository folderRepository;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Entity being edited. It is assigned only in InitAsync, and the pass-through properties
        /// below mutate it directly rather than a copy.
        /// </summary>
        private ColorQuality colorQuality;

        /// <summary>
        /// Owns the token used for loading, saving and folder updates. Dispose releases it, so none
        /// of those operations should start after disposal.
        /// </summary>
        private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();

        private readonly FolderNameValidator folderNameValidator;
        /// <summary>
        /// Every limit preference option, read once in the constructor and exposed for the view to
        /// list.
        /// </summary>
        public readonly IReadOnlyCollection<ColorQualityLimitPreference> AllLimitPreferences;

        /// <summary>
        /// Enabled/disabled choices offered to the view. They are built from
        /// GuiElementState.EnabledDisabledGuiElementStateTypes when the object is constructed.
        /// </summary>
        private ImprovedObservableCollection<GuiElementState> enabledDisabledGuiElementStates;

        /// <summary>
        /// Used only when GetAndUpdateRootFolderName rewrites the destination path and must stamp
        /// the entity's modification date.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        /// <summary>
        /// All option lists, presets and the title are built here, before any ColorQuality is
        /// known. Everything that depends on the entity waits for InitAsync. The injected
        /// AttributeGeneralSettingsViewModel becomes a child that InitAsync initializes with the
        /// same entity.
        /// </summary>
        public ColorQualityGeneralSettingsViewModel(IColibriLoggerSingleton log,
            IColorQualityRepository colorQualityRepository,
            IWhiteLabelService whiteLabelService,
            ILibraryUiService libraryUiService,
            IColorQualityUiService colorQualityUiService,
            IJobLimitValueTemplateFactory jobLimitValueTemplateFactory,
            IJobLimitTemplateFactory jobLimitTemplateFactory,
            IJobLimitFactory jobLimitFactory,
            IFolderRepository folderRepository,
            IObjectFactory objectFactory,
            AttributeGeneralSettingsViewModel newAttributeGeneralSettingsViewModel,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            WatchPropertyChanges = true;

            this.log = log;
            this.colorQualityRepository = colorQualityRepository;
            this.whiteLabelService = whiteLabelService;
            this.libraryUiService = libraryUiService;
            this.colorQualityUiService = colorQualityUiService;
            this.jobLimitValueTemplateFactory = jobLimitValueTemplateFactory;
            this.jobLimitTemplateFactory = jobLimitTemplateFactory;
            this.jobLimitFactory = jobLimitFactory;
            this.folderRepository = folderRepository;
            this.objectFactory = objectFactory;
            // The enabled/disabled states are materialized into a list so the observable
            // collection holds its own snapshot of them.
            EnabledDisabledGuiElementStates = new ImprovedObservableCollection<GuiElementState>(GuiElementState.EnabledDisabledGuiElementStateTypes().ToList());


            AllLimitPreferences = ColorQualityLimitPreference.GetAll();

            folderNameValidator = new FolderNameValidator(false);

            // The title goes through whiteLabelService.Whiten so the text shown matches the active
            // white-label branding.
            var title = whiteLabelService.Whiten(LiteralsResx.ColorQualityGeneralSettings);

            // Inside the global settings context the title is prefixed with the whitened
            // color-quality literal and " - ", because the view then appears beside other global
            // settings pages. Outside that context the plain whitened title is used.
            SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.ColorQuality) + " - " + title
                : title;

            // The presets never change after construction, and ApplyPreset picks one of them by
            // its position in this list.
            JobLimitValueTemplatePresets = LoadPresets();


            // Each dropdown gets its own observable copy of a static AttributeType option set. The
            // matching Selected...Option properties hold attribute type Guids chosen from these
            // sets.
            SequencePassedFailedOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.SequencePassedFailedOptions);

            JobEvalPassedFailedOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.JobEvalPassedFailedOptions);

            JobPassedFailedOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.JobPassedFailedOptions);

            MeasurementEvalScoringOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.MeasurementEvalScoringOptions);

            SequenceEvalScoringOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.SequenceEvalScoringOptions);

            JobEvalScoringOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.JobEvalScoringOptions);

            JobScoringOptions =
                new ImprovedObservableCollection<AttributeType>(AttributeType.JobScoringOptions);

            AttributeGeneralSettingsViewModel = newAttributeGeneralSettingsViewModel;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// The order here fixes the index that ApplyPresetCommand receives: 0 is passed/failed and
        /// 1 is passed/borderline/failed.
        /// </summary>
        private List<JobLimitValueTemplatePreset> LoadPresets()
        {
            return new List<JobLimitValueTemplatePreset>
            {
                PresetPassedFailed(),
                PresetPassedBorderlineFailed()
            };
        }

        public ICollection<string> SchemaSubFolderTemplates => SubfolderTemplate.SubFolderTemplates;

        public ICollection<string> SchemaJobNameTemplates => JobNameTemplate.JobNameTemplates;

        public ImprovedObservableCollection<GuiElementState> EnabledDisabledGuiElementStates
        {
            get => enabledDisabledGuiElementStates;
            set => SetValue(ref enabledDisabledGuiElementStates, value);
        }

        /// <summary>
        /// Token taken from the view model's own source. Loading, saving and the silent folder
        /// update use it, while the commands use RamphastosCancellationToken instead.
        /// </summary>
        private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

        public bool ModalModeActive { get; private set; }

        /// <summary>
        /// False until InitAsync has assigned an entity.
        /// </summary>
        public bool IsDefaultTemplate => colorQuality != null && colorQuality.IsDefaultTemplate;

        /// <summary>
        /// A single-slot semaphore: while a load or root-folder command holds the slot,
        /// CurrentCount is 0. The Loading property reports that state to the view.
        /// </summary>
        private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
        private const int LoadingSemaphoreCount = 1;

        public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

        /// <summary>
        /// A separate single slot for saving, so a save can run at the same time as a load but not
        /// at the same time as another save.
        /// </summary>
        private readonly SemaphoreSlim savingSemaphoreSlim = new(SavingSemaphoreCount, SavingSemaphoreCount);
        private const int SavingSemaphoreCount = 1;

        private string settingsTitle;

        public string SettingsTitle
        {
            get => settingsTitle;
            set => SetValue(ref settingsTitle, value);
        }

        public string PassedFailedDisplayOptionShowStatusOfLastSequence =>
            LiteralsResx.PassedFailedStatusLastSequence;

        public string PassedFailedDisplayOptionShowStatusOfJob => LiteralsResx.PassedFailedStatusJob;

        public bool IsGlobalContextActive => GlobalSettingsContext.GlobalSettingsContextActive;





        /// <summary>
        /// Buffered passed index, written to Settings.PassedIndex only on save.
        /// ValidateAndResetPassedIndex keeps it equal to the LimitIndex of one of the template
        /// items.
        /// </summary>
        private int passedIndex;

        public int PassedIndex
        {
            get => passedIndex;
            set => SetValue(ref passedIndex, value);
        }

        public bool Saving => savingSemaphoreSlim.CurrentCount < SavingSemaphoreCount;

        private bool hideSaveButton;

        public bool HideSaveButton
        {
            get => hideSaveButton;
            set => SetValue(ref hideSaveButton, value);
        }

        private bool hideJobSettings;

        public bool HideJobSettings
        {
            get => hideJobSettings;
            set => SetValue(ref hideJobSettings, value);
        }

        /// <summary>
        /// Visibility of the limit strategy section taken from the job visibility settings. If any
        /// link of the chain is missing, it falls back to ENABLED, so the section shows by default.
        /// </summary>
        private GuiElementStateEnum LimitStrategyVisibility =>
            colorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityLimitStrategySettings
                ?.LimitStrategySettings ?? GuiElementStateEnum.ENABLED;

        /// <summary>
        /// True only when the target has at least one measurement; a null target or null
        /// measurement list counts as none.
        /// </summary>
        private bool HasTarget => colorQuality?.Target?.Measurements?.Any() == true;
        private bool HasSubstrate => colorQuality?.Substrate?.Measurement != null;
        
        /// <summary>
        /// Once target or substrate measurements exist, the view locks the limit strategy.
        /// UpdateLimitTemplateIfNeeded still rewrites the template in that case, but it logs an
        /// error first.
        /// </summary>
        public bool DisableLimitStrategy =>  HasTarget || HasSubstrate;
        /// <summary>
        /// Empty text while the strategy is editable, so the tooltip shows only when
        /// DisableLimitStrategy is true.
        /// </summary>
        public string DisabledLimitStrategyTooltip 
        {
            get
            {
                if(!DisableLimitStrategy)
                {
                    return string.Empty; 
                }
                return LiteralsResx.DisabledLimitStrategyTooltip;
            }
        }

        public bool ShowLimitStrategy => LimitStrategyVisibility == GuiElementStateEnum.ENABLED;
        
        private ImprovedObservableCollection<JobLimitValueTemplateItem> jobLimitValueTemplateItems;

        public ImprovedObservableCollection<JobLimitValueTemplateItem> JobLimitValueTemplateItems
        {
            get => jobLimitValueTemplateItems;
            private set => SetValue(ref jobLimitValueTemplateItems, value);
        }

        /// <summary>
        /// LimitIndex values used by the built-in presets. Index 2 is not used by either preset.
        /// </summary>
        private const int TemplateAIndex = 0, TemplateBIndex = 1, TemplateDIndex = 3;

        private List<JobLimitValueTemplatePreset> jobLimitValueTemplatePresets;

        public List<JobLimitValueTemplatePreset> JobLimitValueTemplatePresets
        {
            get => jobLimitValueTemplatePresets;
            private set => SetValue(ref jobLimitValueTemplatePresets, value);
        }

        /// <summary>
        /// Bound to the view; index is a position in JobLimitValueTemplatePresets, and an index out
        /// of range is ignored by ApplyPreset.
        /// </summary>
        [RamphastosCommand]
        public void ApplyPresetCommand(int index)
        {
            ApplyPreset(index);
        }

        /// <summary>
        /// Saving from the view goes through SaveSettingsAsync, which handles its own errors and
        /// reports them as toasts.
        /// </summary>
        [RamphastosCommand]
        public async Task SaveCommand()
        {
            await SaveSettingsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Raised by SubmitCommand for the modal host; the view model itself never subscribes.
        /// </summary>
        public event SubmitEventHandler OnSubmit;

        /// <summary>
        /// With no subscriber the command does nothing. An exception thrown by a handler is caught
        /// here and shown through ShowErrorAndLogDetails rather than escaping to the view.
        /// </summary>
        [RamphastosCommand]
        public void SubmitCommand()
        {
            try
            {
                if (OnSubmit == null)
                {
                    return;
                }

                OnSubmit(new SubmitEventArgs());
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColibriDomain,
                    MethodBase.GetCurrentMethod()?.Name);
            }
        }

        private ImprovedObservableCollection<AttributeType> sequencePassedFailedOptions;

        public ImprovedObservableCollection<AttributeType> SequencePassedFailedOptions
        {
            get => sequencePassedFailedOptions;
            private set => SetValue(ref sequencePassedFailedOptions, value);
        }

        private Guid? selectedSequenceEvalPassedFailedOption;

        /// <summary>
        /// Each Selected...Option setter also raises the change for its tooltip, because the
        /// tooltip is computed from the selected Guid and has no backing field of its own. The six
        /// setters below follow the same pattern.
        /// </summary>
        public Guid? SelectedSequenceEvalPassedFailedOption
        {
            get => selectedSequenceEvalPassedFailedOption;
            set
            {
                SetValue(ref selectedSequenceEvalPassedFailedOption, value);
                OnPropertyChanged(nameof(SelectedSequenceEvalPassedFailedOptionTooltip));
            }
        }

        /// <summary>
        /// Looked up each time the property is read, so the tooltip always matches the current
        /// selection; null when nothing is selected or the Guid is unknown.
        /// </summary>
        public string SelectedSequenceEvalPassedFailedOptionTooltip =>
            GetAttributeToolTip(selectedSequenceEvalPassedFailedOption);

        private ImprovedObservableCollection<AttributeType> jobEvalPassedFailedOptions;

        public ImprovedObservableCollection<AttributeType> JobEvalPassedFailedOptions
        {
            get => jobEvalPassedFailedOptions;
            private set => SetValue(ref jobEvalPassedFailedOptions, value);
        }

        private Guid? selectedJobEvalPassedFailedOption;

        public Guid? SelectedJobEvalPassedFailedOption
        {
            get => selectedJobEvalPassedFailedOption;
            set
            {
                SetValue(ref selectedJobEvalPassedFailedOption, value);
                OnPropertyChanged(nameof(SelectedJobEvalPassedFailedOptionTooltip));
            }
        }

        public string SelectedJobEvalPassedFailedOptionTooltip =>
            GetAttributeToolTip(selectedJobEvalPassedFailedOption);

        private ImprovedObservableCollection<AttributeType> jobPassedFailedOptions;

        public ImprovedObservableCollection<AttributeType> JobPassedFailedOptions
        {
            get => jobPassedFailedOptions;
            private set => SetValue(ref jobPassedFailedOptions, value);
        }

        private Guid? selectedJobPassedFailedOption;

        public Guid? SelectedJobPassedFailedOption
        {
            get => selectedJobPassedFailedOption;
            set
            {
                SetValue(ref selectedJobPassedFailedOption, value);
                OnPropertyChanged(nameof(SelectedJobPassedFailedOptionTooltip));
            }
        }

        public string SelectedJobPassedFailedOptionTooltip => GetAttributeToolTip(selectedJobPassedFailedOption);

        private ImprovedObservableCollection<AttributeType> measurementEvalScoringOptions;

        public ImprovedObservableCollection<AttributeType> MeasurementEvalScoringOptions
        {
            get => measurementEvalScoringOptions;
            private set => SetValue(ref measurementEvalScoringOptions, value);
        }

        private Guid? selectedMeasurementEvalScoringOption;

        public Guid? SelectedMeasurementEvalScoringOption
        {
            get => selectedMeasurementEvalScoringOption;
            set
            {
                SetValue(ref selectedMeasurementEvalScoringOption, value);
                OnPropertyChanged(nameof(SelectedMeasurementEvalScoringOptionTooltip));
            }
        }

        public string SelectedMeasurementEvalScoringOptionTooltip =>
            GetAttributeToolTip(selectedMeasurementEvalScoringOption);

        private ImprovedObservableCollection<AttributeType> sequenceEvalScoringOptions;

        public ImprovedObservableCollection<AttributeType> SequenceEvalScoringOptions
        {
            get => sequenceEvalScoringOptions;
            private set => SetValue(ref sequenceEvalScoringOptions, value);
        }

        private Guid? selectedSequenceEvalScoringOption;

        public Guid? SelectedSequenceEvalScoringOption
        {
            get => selectedSequenceEvalScoringOption;
            set
            {
                SetValue(ref selectedSequenceEvalScoringOption, value);
                OnPropertyChanged(nameof(SelectedSequenceEvalScoringOptionTooltip));
            }
        }

        public string SelectedSequenceEvalScoringOptionTooltip =>
            GetAttributeToolTip(selectedSequenceEvalScoringOption);

        private ImprovedObservableCollection<AttributeType> jobEvalScoringOptions;

        public ImprovedObservableCollection<AttributeType> JobEvalScoringOptions
        {
            get => jobEvalScoringOptions;
            private set => SetValue(ref jobEvalScoringOptions, value);
        }

        private Guid? selectedJobEvalScoringOption;

        public Guid? SelectedJobEvalScoringOption
        {
            get => selectedJobEvalScoringOption;
            set
            {
                SetValue(ref selectedJobEvalScoringOption, value);
                OnPropertyChanged(nameof(SelectedJobEvalScoringOptionTooltip));
            }
        }

        public string SelectedJobEvalScoringOptionTooltip => GetAttributeToolTip(selectedJobEvalScoringOption);

        private ImprovedObservableCollection<AttributeType> jobScoringOptions;

        public ImprovedObservableCollection<AttributeType> JobScoringOptions
        {
            get => jobScoringOptions;
            private set => SetValue(ref jobScoringOptions, value);
        }

        private Guid? selectedJobScoringOption;

        public Guid? SelectedJobScoringOption
        {
            get => selectedJobScoringOption;
            set
            {
                SetValue(ref selectedJobScoringOption, value);
                OnPropertyChanged(nameof(SelectedJobScoringOptionTooltip));
            }
        }

        public string SelectedJobScoringOptionTooltip => GetAttributeToolTip(selectedJobScoringOption);

        private AttributeGeneralSettingsViewModel attributeGeneralSettingsViewModel;
        /// <summary>
        /// Child view model for attribute settings. InitAsync initializes it with the same entity,
        /// and UpdateVisibility forwards to it.
        /// </summary>
        public AttributeGeneralSettingsViewModel AttributeGeneralSettingsViewModel
        {
            get => attributeGeneralSettingsViewModel;
            private set => SetValue(ref attributeGeneralSettingsViewModel, value);
        }

        /// <summary>
        /// The call is bound at runtime through dynamic, so a JavaScriptViewModel that lacks
        /// scrollToBottom fails only when the method actually runs.
        /// </summary>
        public void ScrollToBottom()
        {
            ((dynamic)JavaScriptViewModel).scrollToBottom();
        }

        /// <summary>
        /// Buffered root folder display name, written to TemplateData.DestinationFolderPath on
        /// save.
        /// </summary>
        private string rootFolderName;

        /// <summary>
        /// Replaces the limit template items with a preset's items and takes over its passed index.
        /// Example: index 1 loads the items with LimitIndex 0, 1 and 3 and sets PassedIndex to 1,
        /// which matches the Borderline item, so validation keeps it. The entity is not touched
        /// until a save calls UpdateLimitTemplateIfNeeded.
        /// </summary>
        public void ApplyPreset(int index)
        {
            var preset = JobLimitValueTemplatePresets?.ElementAtOrDefault(index);
            if (preset == null)
            {
                return;
            }

            // The collection is cleared and refilled in place rather than replaced, so anything
            // bound to JobLimitValueTemplateItems sees the change. Before InitAsync the collection
            // is null, and these calls do nothing.
            jobLimitValueTemplateItems?.Clear();
            jobLimitValueTemplateItems?.AddRange(preset.TemplateItems);
            PassedIndex = preset.PassedIndex;
            ValidateAndResetPassedIndex();
        }

        /// <summary>
        /// Example: RootFolderName "Plant" and SavePathSchema "lines/{job}" give
        /// "Plant/lines/{job}". NotifyCompleteSavePathChange refreshes it after either part
        /// changes.
        /// </summary>
        public string CompleteSavePath => RootFolderName + "/" + SavePathSchema;

        public string RootFolderName
        {
            get => rootFolderName;
            set => SetValue(ref rootFolderName, value);
        }

        /// <summary>
        /// SavePathSchema is the only stored form. The sub-folder part and the job-name part are
        /// derived from it on each read and rebuilt into it on each write.
        /// </summary>
        public string SubFolderSchema
        {
            get => ExtractSubFolderSchema();
            set
            {
                // Keeps the current job-name part. Example: with SavePathSchema "a/j", setting
                // "b/c" gives "b/c/j".
                SavePathSchema = value + @"/" + JobNameSchema;
                OnPropertyChanged(nameof(SubFolderSchema));
            }
        }

        /// <summary>
        /// The job-name part must be a single path segment, because it is whatever follows the last
        /// slash of SavePathSchema.
        /// </summary>
        public string JobNameSchema
        {
            get => ExtractJobNameSchema();
            set
            {
                // A value containing "/" sets the error text and leaves SavePathSchema unchanged.
                // Raising the change anyway makes the view read back the previous, still valid
                // name.
                if (value.IndexOf(@"/", StringComparison.Ordinal) != -1)
                {
                    JobNameSchemaInvalid = string.Format(LiteralsResx.ContainsInvalidChars,
                        LiteralsResx.JobNameSchema, @"/");
                    OnPropertyChanged(nameof(JobNameSchema));
                    return;
                }

                JobNameSchemaInvalid = string.Empty;
                // Example: SavePathSchema "x" has no slash, so SubFolderSchema is "x", and setting
                // "j" gives "x/j". From an empty schema the result is "/j".
                SavePathSchema = SubFolderSchema + @"/" + value;
                OnPropertyChanged(nameof(JobNameSchema));
            }
        }

        private string jobNameSchemaInvalid;

        public string JobNameSchemaInvalid
        {
            get => jobNameSchemaInvalid;
            set => SetValue(ref jobNameSchemaInvalid, value);
        }

        /// <summary>
        /// Pass-through to the template data: an edit takes effect on the entity immediately,
        /// without waiting for a save. Most boolean and numeric settings below work the same way.
        /// </summary>
        public string MeasurementNameFormat
        {
            get => colorQuality?.Settings?.TemplateData?.MeasurementNameFormat;
            set => colorQuality.Settings.TemplateData.MeasurementNameFormat = value;
        }

        public string MeasurementNameFormatTooltip => LiteralsResx.MeasurementNameFormatTooltip;

        /// <summary>
        /// Everything before the last slash. Example: "a/b/{job}" gives "a/b". A schema with no
        /// slash is returned whole, and SavePathSchema must not be null here.
        /// </summary>
        private string ExtractSubFolderSchema()
        {
            var idx = SavePathSchema.LastIndexOf('/');
            if (idx > -1)
            {
                return SavePathSchema[..idx];
            }

            return SavePathSchema;
        }

        /// <summary>
        /// Everything after the last slash, or "" when there is no slash or the schema ends with
        /// one. Example: "a/" gives "".
        /// </summary>
        private string ExtractJobNameSchema()
        {
            var idx = SavePathSchema.LastIndexOf('/');

            if (idx > -1 && SavePathSchema.Length > idx + 1)
            {
                return SavePathSchema[(idx + 1)..];
            }

            return "";
        }

        private string savePathSchema;

        /// <summary>
        /// Setting the schema also refreshes CompleteSavePath. SubFolderSchema and JobNameSchema
        /// raise their own change after writing it.
        /// </summary>
        public string SavePathSchema
        {
            get => savePathSchema;
            set
            {
                SetValue(ref savePathSchema, value);
                NotifySavePathSchemaChange();
            }
        }


        public string SavePathSchemaTemplate => UiTemplateConstants.SavePathSchema;


        /// <summary>
        /// Chain of notifications: a change to the root folder or the schema ends by refreshing
        /// CompleteSavePath, since that property is computed from both.
        /// </summary>
        private void NotifyRootFolderPathChange()
        {
            OnPropertyChanged(nameof(RootFolderName));
            NotifyCompleteSavePathChange();
        }

        private void NotifySavePathSchemaChange()
        {
            OnPropertyChanged(nameof(SavePathSchema));
            NotifyCompleteSavePathChange();
        }

        private void NotifyCompleteSavePathChange()
        {
            OnPropertyChanged(nameof(CompleteSavePath));
        }

        /// <summary>
        /// Offered only for industrial or single/multi-color job types, and false while no job type
        /// is set.
        /// </summary>
        public bool DisplaySingleTargetJobOption => colorQuality?.JobType != null &&
                                                    (colorQuality.JobType.IsIndustrial() ||
                                                     colorQuality.JobType.IsSingleMultiColor());

        /// <summary>
        /// Locked once the job has any sequences. A null sequence list counts as none, because the
        /// lifted comparison with null is false.
        /// </summary>
        public bool SingleTargetJobOptionDisabled => colorQuality?.JobSequences?.Count > 0;

        public string SingleTargetJobOptionTooltip => SingleTargetJobOptionDisabled
            ? LiteralsResx.CQDefaultSettingsSingleTargetJobOptionChangesNotAllowedBecauseJobHasMeasurements
            : string.Empty;

        /// <summary>
        /// Reads as false whenever the template data is missing. The setter requires the whole
        /// chain to exist.
        /// </summary>
        public bool SingleTargetJob
        {
            get => colorQuality?.Settings?.TemplateData?.SingleTargetJob == true;
            set => colorQuality.Settings.TemplateData.SingleTargetJob = value;
        }

        public bool ThicknessMandatory
        {
            get => colorQuality?.Settings?.TemplateData?.ThicknessMandatory == true;
            set => colorQuality.Settings.TemplateData.ThicknessMandatory = value;
        }

        /// <summary>
        /// The option is disabled for correction job types.
        /// </summary>
        public bool ThicknessMandatoryOptionDisabled => colorQuality?.JobType?.IsCorrection == true;

        public string ThicknessMandatoryTooltip => LiteralsResx.ColorQualityThicknessMandatoryTooltip;

        /// <summary>
        /// Unlike most flags here, this one defaults to true when the template data is missing.
        /// </summary>
        public bool JobNameMandatory
        {
            get => colorQuality?.Settings?.TemplateData?.JobNameMandatory ?? true;
            set
            {
                colorQuality.Settings.TemplateData.JobNameMandatory = value;
            }
        }

        public bool MeasurementNameMandatory
        {
            get => colorQuality?.Settings?.TemplateData?.MeasurementNameMandatory == true;
            // Only stored as true when the measurement property window is not skipped. If
            // SkipMeasurementPropertyWindow is true, setting true stores false.
            // SkipMeasurementPropertyWindow itself reads as true when the template data is
            // missing.
            set => colorQuality.Settings.TemplateData.MeasurementNameMandatory = value && !SkipMeasurementPropertyWindow;
        }

        public bool SkipMeasurementPropertyWindow
        {
            get => colorQuality?.Settings?.TemplateData?.SkipMeasurementPropertyWindow ?? true;
            set => colorQuality.Settings.TemplateData.SkipMeasurementPropertyWindow = value;
        }

        /// <summary>
        /// Falls back to 10 only for display when the template data is missing; the fallback is
        /// never written.
        /// </summary>
        public double MaxDeltaE
        {
            get => colorQuality?.Settings?.TemplateData?.MaxDeltaE ?? 10;
            set => colorQuality.Settings.TemplateData.MaxDeltaE = value;
        }

        public bool AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned
        {
            get =>
                colorQuality?.Settings?.TemplateData?.AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned ?? true;
            set => colorQuality.Settings.TemplateData.AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned = value;
        }

        public bool AlwaysAutoAssignSingleTarget
        {
            get => colorQuality?.Settings?.TemplateData?.AlwaysAutoAssignSingleTarget ?? true;
            set => colorQuality.Settings.TemplateData.AlwaysAutoAssignSingleTarget = value;
        }

        public bool ForceSubstrateMeasurement
        {
            get => colorQuality?.Settings?.TemplateData?.ForceSubstrateMeasurement == true;
            set => colorQuality.Settings.TemplateData.ForceSubstrateMeasurement = value;
        }
        
        /// <summary>
        /// Enabled only for CMYK job types; false while no entity is loaded.
        /// </summary>
        public bool IsForceSubstrateMeasurementEnabled => colorQuality?.JobType.IsCmyk() ?? false;

        public bool IsMeasurementAveragingEnabled
        {
            get => colorQuality?.Settings?.TemplateData?.MeasurementAveragingEnabled == true;
            // The change is raised explicitly, because the setter writes straight to the entity
            // instead of a field that SetValue could track.
            set
            {
                colorQuality.Settings.TemplateData.MeasurementAveragingEnabled = value;
                OnPropertyChanged(nameof(IsMeasurementAveragingEnabled));
            }
        }

        public bool AllOverWhiteMeasurementsFirst
        {
            get => colorQuality?.Settings?.TemplateData?.AllOverWhiteMeasurementsFirst == true;
            set
            {
                colorQuality.Settings.TemplateData.AllOverWhiteMeasurementsFirst = value;
                OnPropertyChanged(nameof(AllOverWhiteMeasurementsFirst));
            }
        }

        /// <summary>
        /// Reads as 3 when the template data is missing. After writing the minimum, the setter
        /// raises the maximum if it has fallen below. Example: min 3, max 4, set min 6 gives max 6.
        /// A null maximum stays null, since null &lt; 6 is false.
        /// </summary>
        public int MinimumNumberOfMeasurementsToAverage
        {
            get => colorQuality?.Settings?.TemplateData?.MinimumNumberOfMeasurementsToAverage ?? 3;
            set
            {
                colorQuality.Settings.TemplateData.MinimumNumberOfMeasurementsToAverage = value;
                var maxNbr = MaximumNumberOfMeasurementsToAverage;
                var minNbr = MinimumNumberOfMeasurementsToAverage;
                if (maxNbr < minNbr)
                {
                    colorQuality.Settings.TemplateData.MaximumNumberOfMeasurementsToAverage = value;
                    OnPropertyChanged(nameof(MaximumNumberOfMeasurementsToAverage));
                }
            }
        }

        /// <summary>
        /// Null means no maximum and is always accepted.
        /// </summary>
        public int? MaximumNumberOfMeasurementsToAverage
        {
            get => colorQuality?.Settings?.TemplateData?.MaximumNumberOfMeasurementsToAverage;
            set
            {
                // A valid value is stored without raising a change, because the view already shows
                // it.
                if (ValidateMaximumNumberOfMeasurementsToAverage(value))
                {
                    colorQuality.Settings.TemplateData.MaximumNumberOfMeasurementsToAverage = value;
                    return;
                }

                // A value below the minimum is replaced by the minimum, and the change is raised
                // so the view shows the corrected number. Example: min 3, entered 2, stored 3.
                colorQuality.Settings.TemplateData.MaximumNumberOfMeasurementsToAverage =
                    MinimumNumberOfMeasurementsToAverage;
                OnPropertyChanged(nameof(MaximumNumberOfMeasurementsToAverage));
            }
        }

        private bool ValidateMaximumNumberOfMeasurementsToAverage(int? value)
        {
            if (!value.HasValue)
            {
                return true;
            }

            return value >= MinimumNumberOfMeasurementsToAverage;
        }

        public string MaximumNumberOfMeasurementsToAverageTooltip =>
            LiteralsResx.CQDefaultSettingsMaximumNumberOfMeasurementsToAverageTooltip;

        public bool OverBlackMeasurementMandatory
        {
            get => colorQuality?.Settings?.TemplateData?.OverBlackMeasurementMandatory == true;
            set => colorQuality.Settings.TemplateData.OverBlackMeasurementMandatory = value;
        }
        
        /// <summary>
        /// Averaging settings apply only to non-CMYK job types that have been set.
        /// </summary>
        public bool IsAveragingSubWidgetEnabled => colorQuality?.JobType != null && !colorQuality.JobType.IsCmyk();

        public bool IsOverBlackEnabled => colorQuality?.JobType != null &&
                                          (colorQuality.JobType.IsIndustrial() ||
                                           colorQuality.JobType.IsSingleMultiColor());

        public IReadOnlyCollection<DeltaAttributeType> DeltaAttributeTypes => DeltaAttributeType.GetAllValuesForCorrection();

        [ModelProperty(PropertyAlias = "SelectedRecipeCorrectionDeltaType")]
        public DELTA_TYPE? SelectedRecipeCorrectionDeltaType
        {
            // Null in the template data reads as E2000, and assigning null stores E2000, so the
            // stored value is never null.
            get => colorQuality?.Settings?.TemplateData?.RecipeCorrectionDeltaType ?? DELTA_TYPE.E2000;
            set => colorQuality.Settings.TemplateData.RecipeCorrectionDeltaType = value ?? DELTA_TYPE.E2000;
        }

        public IReadOnlyCollection<DefaultKubelkaMunkBoundaryConditionType> AllDefaultKubelkaMunkBoundaryConditionTypes
            => DefaultKubelkaMunkBoundaryConditionType.CreateOptions();

        [ModelProperty(PropertyAlias = "SelectedRecipeCorrectionDeltaType")]
        public SeSampleKind? SelectedDefaultKubelkaMunkBoundaryCondition
        {
            get => colorQuality?.Settings?.TemplateData?.DefaultKubelkaMunkBoundaryCondition;
            set => colorQuality.Settings.TemplateData.DefaultKubelkaMunkBoundaryCondition = value;
        }
        
        /// <summary>
        /// True only when LimitPreference is explicitly HIDDEN; missing settings give false.
        /// LimitPreferenceVisibilitySettings below instead falls back to HIDDEN when the settings
        /// are missing.
        /// </summary>
        public bool HideLimitPreferenceSettings => colorQuality?.Settings?.TemplateData?.JobVisibilitySettings
            ?.JobVisibilityLimitStrategySettings?.LimitPreference
            is GuiElementStateEnum.HIDDEN;

        public GuiElementStateEnum LimitPreferenceVisibilitySettings =>
            colorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityLimitStrategySettings
                ?.LimitPreference ?? GuiElementStateEnum.HIDDEN;

        /// <summary>
        /// Maps the enum back to a ColorQualityLimitPreference object; the lookup falls back to a
        /// default when no preference matches.
        /// </summary>
        public ColorQualityLimitPreference GetLimitPreference() =>
            ColorQualityLimitPreference.GetFromEnumOrDefault(LimitPreference);

        [ModelProperty(PropertyAlias = "LiPr")]
        public ColorQualityLimitPreferenceEnum? LimitPreference
        {
            // Null is never stored: a missing or null value resolves to the default preference's
            // enum on both read and write.
            get => colorQuality?.Settings?.TemplateData?.LimitPreference ??
                   ColorQualityLimitPreference.Default().PreferenceEnum;
            set => colorQuality.Settings.TemplateData.LimitPreference = value ??
                                                                        ColorQualityLimitPreference.Default()
                                                                            .PreferenceEnum;
        }
        
        /// <summary>
        /// Forwards to the child attribute view model; InitAsync calls this after loading all
        /// selections.
        /// </summary>
        public void UpdateVisibility()
        {
            AttributeGeneralSettingsViewModel.UpdateVisibility();
        }

        private bool showPassedIndexOfLastSequenceInsteadOfWholeJob;

        /// <summary>
        /// Kept in a field and also copied into the template data on every set. TemplateData is
        /// created here if it is absent, so the write cannot fail on a missing TemplateData.
        /// </summary>
        public bool ShowPassedIndexOfLastSequenceInsteadOfWholeJob
        {
            get => showPassedIndexOfLastSequenceInsteadOfWholeJob;
            set
            {
                SetValue(ref showPassedIndexOfLastSequenceInsteadOfWholeJob, value);

                if (colorQuality.Settings.TemplateData == null)
                {
                    colorQuality.Settings.TemplateData = new JobTemplateData();
                }

                colorQuality.Settings.TemplateData.ShowPassedIndexOfLastSequenceInsteadOfWholeJob = showPassedIndexOfLastSequenceInsteadOfWholeJob;
            }
        }
        
        /// <summary>
        /// Holds the loading slot while the library folder picker is open. The picked folder
        /// reaches OnRootFolderSelectedAsync, which updates the root folder.
        /// </summary>
        [RamphastosCommand]
        public async Task ChooseRootFolderWithDialogCommand()
        {
            bool waitSuccess = false;
            try
            {
                // With timeout -1 the wait only ends by taking the slot or by cancellation. A
                // cancellation throws before waitSuccess is set, so finally does not release a
                // slot it never took.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                // The picker is limited to color-quality folders.
                var folderType = new[]
                {
                    FolderType.ColorQuality
                };

                await libraryUiService.SelectFolderFromModalLibraryAsync(this,
                        OnRootFolderSelectedAsync, folderType, null, RamphastosCancellationToken)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e,
                    ColibriModule.ColibriModuleEnum.ColibriDomain,
                    MethodBase.GetCurrentMethod()?.Name);
            }
            finally
            {
                // Release only if the slot was taken, otherwise the semaphore would exceed its
                // count of 1 and throw.
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Clears the displayed root folder under the loading slot. The entity's
        /// DestinationFolderPath changes only on the next save.
        /// </summary>
        [RamphastosCommand]
        public async Task ClearRootFolderCommand()
        {
            bool grabbed = false;
            try
            {
                grabbed = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                RootFolderName = "";

                NotifyRootFolderPathChange();
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e,
                    ColibriModule.ColibriModuleEnum.ColibriDomain,
                    MethodBase.GetCurrentMethod()?.Name);
            }
            finally
            {
                if (grabbed)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Callback from the folder picker. A folder of any type other than color quality or color
        /// quality template is rejected with an exception, and the root folder is left unchanged.
        /// </summary>
        private async Task OnRootFolderSelectedAsync(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
        {
            if (folderSelectedEventArgs.Folder.FolderType != FolderType.ColorQuality &&
                folderSelectedEventArgs.Folder.FolderType != FolderType.ColorQualityTemplate)
            {
                throw new Exception($"Wrong folder type '{folderSelectedEventArgs.Folder.FolderType}'.");
            }

            await ChooseRootDestinationFolderSilentlyAsync(folderSelectedEventArgs.Folder.Oid)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The service decides the destination and writes it into the template data. The display
        /// name is then read back from DestinationFolderPath, so it shows exactly what the service
        /// stored.
        /// </summary>
        private async Task ChooseRootDestinationFolderSilentlyAsync(Guid folderOid)
        {
            log.DebugFormat("Selected folder for root: {0}", folderOid);
            await colorQualityUiService
                .SetSaveDestinationFolderAsync(colorQuality, folderOid, CancellationToken)
                .ConfigureAwait(false);
            RootFolderName = colorQuality.Settings.TemplateData.DestinationFolderPath;
            NotifyRootFolderPathChange();
        }

        /// <summary>
        /// The modal is opened on a background task and not awaited. This catch only covers
        /// starting the task; failures inside it are handled in OpenSchemaEditorModal.
        /// </summary>
        [RamphastosCommand]
        public void OpenSchemaEditorModalCommand(bool editSubFolderSchema)
        {
            try
            {
                Task.Run(() => OpenSchemaEditorModal(editSubFolderSchema), RamphastosCancellationToken);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColibriDomain,
                    MethodBase.GetCurrentMethod()?.Name);
            }
        }

        /// <summary>
        /// Starts the schema editor with the part being edited: the sub-folder part or the job-name
        /// part of SavePathSchema. The cancel callback returns true, and the entity is not touched.
        /// </summary>
        private async Task OpenSchemaEditorModal(bool editSubfolderSchema)
        {
            try
            {
                var schemaEditorModal = objectFactory.Create<ColorQualitySchemaEditorModalViewModel>();
                await schemaEditorModal
                    .InitAsync(editSubfolderSchema ? SubFolderSchema : JobNameSchema, editSubfolderSchema)
                    .ConfigureAwait(false);
                // On OK the editor's preview string is applied to the same part that was opened.
                PushModalDialog(LiteralsResx.SchemaEditor, schemaEditorModal, LiteralsResx.OK, LiteralsResx.CANCEL,
                    async () => await ApplySchemaSettings(schemaEditorModal, editSubfolderSchema),
                    () => Task.FromResult(true), ModalDialogSize.Medium);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e,
                    ColibriModule.ColibriModuleEnum.ColibriDomain,
                    MethodBase.GetCurrentMethod()?.Name);
            }
        }

        /// <summary>
        /// Always returns true, so the modal closes after the schema is applied.
        /// </summary>
        private async Task<bool> ApplySchemaSettings(ColorQualitySchemaEditorModalViewModel
            colorQualitySchemaEditorModalViewModel, bool editSubFolderSchema)
        {
            await ApplySchema(colorQualitySchemaEditorModalViewModel.SchemaStringPreview, editSubFolderSchema)
                .ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Goes through the part setters, so a job-name preview containing "/" is rejected with the
        /// same error text as direct input.
        /// </summary>
        private Task ApplySchema(string schemaString, bool editSub)
        {
            if (editSub)
            {
                SubFolderSchema = schemaString;
                OnPropertyChanged(nameof(SubFolderSchema));
            }
            else
            {
                JobNameSchema = schemaString;
                OnPropertyChanged(nameof(JobNameSchema));
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A null selection is looked up as Guid.Empty. The result is null when no attribute type
        /// matches.
        /// </summary>
        private static string GetAttributeToolTip(Guid? selectedAttributeGuid)
        {
            return AttributeType.GetAttributeType(selectedAttributeGuid.GetValueOrDefault())?.ToolTip;
        }

        /// <summary>
        /// Loads an entity into the view model. Null is rejected before anything changes. Calling
        /// it while a load holds the slot throws InvalidOperationException, which the general catch
        /// below reports as an error. Failures are shown to the user rather than rethrown, so the
        /// caller cannot tell a failed load from a successful one.
        /// </summary>
        public async Task InitAsync(ColorQuality colorQualityToEdit, bool doHideSaveButton, bool modalModeActive)
        {
            Check.ArgumentNullCheck(colorQualityToEdit, nameof(colorQualityToEdit), nameof(InitAsync));

            HideSaveButton = doHideSaveButton;
            ModalModeActive = modalModeActive;

            bool waitSuccess = false;
            try
            {
                if (Loading)
                {
                    throw new InvalidOperationException();
                }

                // The waits in this class pass -1, an infinite timeout, so the slot is only ever
                // missed through cancellation.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                colorQuality = colorQualityToEdit;

                OnPropertyChanged(nameof(SavePathSchema));

                AttributeGeneralSettingsViewModel.Initialize(colorQuality, false);

                // A new, empty item collection has to exist before
                // SetJobLimitValueTemplateFromColorQuality fills it; the null-conditional calls
                // there would otherwise skip every item.
                JobLimitValueTemplateItems = new ImprovedObservableCollection<JobLimitValueTemplateItem>();

                SetJobLimitValueTemplateFromColorQuality();
                ShowPassedIndexOfLastSequenceInsteadOfWholeJob = colorQuality.Settings.TemplateData.ShowPassedIndexOfLastSequenceInsteadOfWholeJob;

                // May rewrite the entity's destination path and modification date when a template
                // folder is set.
                RootFolderName = await GetAndUpdateRootFolderName(colorQuality);
                
                // A null schema becomes "", so the extract methods never see null.
                SavePathSchema = colorQuality.Settings?.TemplateData.SavePathSchema ?? "";

                // Without job attribute settings, the dropdown selections keep whatever values
                // they already had.
                if (colorQuality.Settings?.JobAttributeSettings != null)
                {
                    SelectedSequenceEvalPassedFailedOption =
                        colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid;

                    SelectedJobEvalPassedFailedOption =
                        colorQuality.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid;

                    SelectedJobPassedFailedOption =
                        colorQuality.Settings.JobAttributeSettings.JobPassedAttributeTypeOid;

                    SelectedMeasurementEvalScoringOption =
                        colorQuality.Settings.JobAttributeSettings.JobMeasurementEvaluationScoringAttributeTypeOid;


                    SelectedSequenceEvalScoringOption =
                        colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationScoringAttributeTypeOid;

                    SelectedJobEvalScoringOption =
                        colorQuality.Settings.JobAttributeSettings.JobEvaluationScoringAttributeTypeOid;

                    SelectedJobScoringOption =
                        colorQuality.Settings.JobAttributeSettings.JobScoringAttributeTypeOid;
                }

                UpdateVisibility();

                OnPropertyChanged(nameof(IsDefaultTemplate));
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (UserFriendlyException u)
            {
                log.Debug(u);
                CreateToastrInternal(u.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e,
                    ColibriModule.ColibriModuleEnum.ColibriDomain,
                    MethodBase.GetCurrentMethod()?.Name);
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// When TemplateFolderOid names an existing folder, that folder's name wins over the stored
        /// path. If the stored path differs from the bare folder name, the stored path is set to
        /// "/" plus the name and the modification date is updated. The bare name is returned.
        /// Otherwise the stored path, or "", is returned.
        /// </summary>
        private async Task<string> GetAndUpdateRootFolderName(ColorQuality aColorQuality)
        {
            var storedRootFolderName =
                aColorQuality.Settings?.TemplateData?.DestinationFolderPath ?? string.Empty;

            var templateFolderOid = aColorQuality.Settings?.TemplateData?.TemplateFolderOid;

            if (templateFolderOid != null)
            {
                // Not cancellable: this lookup uses CancellationToken.None instead of the view
                // model's token.
                var folder = await folderRepository
                    .GetSingleAsync(templateFolderOid.Value, CancellationToken.None);

                if (folder != null)
                {
                    if (storedRootFolderName != folder.Name)
                    {
                        aColorQuality.Settings.TemplateData.DestinationFolderPath = "/" + folder.Name;
                        aColorQuality.UpdateModificationDate(colibriClaimsPrincipalProvider);
                    }

                    return folder.Name;
                }
            }

            return storedRootFolderName;
        }

        /// <summary>
        /// Rebuilds the editable items from the entity's limit template in stored order, then makes
        /// sure PassedIndex points at one of them.
        /// </summary>
        private void SetJobLimitValueTemplateFromColorQuality()
        {
            jobLimitValueTemplateItems?.Clear();

            PassedIndex = colorQuality.Settings.PassedIndex;

            foreach (var limitTemplateTemplateValue in colorQuality.Settings.LimitTemplate.TemplateValues)
            {
                jobLimitValueTemplateItems?.Add(CreateJobLimitValueTemplate(limitTemplateTemplateValue));
            }

            // Throws if the template has no values, since ValidateAndResetPassedIndex rejects an
            // empty list.
            ValidateAndResetPassedIndex();
        }

        /// <summary>
        /// Copies the buffered values into the entity, then persists it. A second call while a save
        /// is running returns early without waiting. Both success and failure are reported as
        /// toasts, and no exception escapes.
        /// </summary>
        private async Task SaveSettingsAsync()
        {
            bool waitSuccess = false;
            try
            {
                if (Saving)
                {
                    log.Info("Saving already in progress.");
                    return;
                }

                waitSuccess = await savingSemaphoreSlim.WaitAsync(-1, CancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Saving));

                // The buffered values must be written before SaveAsync, otherwise the repository
                // would store the entity without them.
                await SaveUiValuesToColorQualityAsync().ConfigureAwait(false);
                await colorQualityRepository.SaveAsync(colorQuality, CancellationToken).ConfigureAwait(false);

                CreateToastrInternal(LiteralsResx.CQDefaultSettingsSuccessfullySaved, ToastrMessageTypeEnum.ToastSuccess);
            }
            catch (UserFriendlyException u)
            {
                log.Debug(u);
                CreateToastrInternal(u.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                log.Error(e);
                CreateToastrInternal(LiteralsResx.CQDefaultSettingsErrorSaving, ToastrMessageTypeEnum.ToastError, e);
            }
            finally
            {
                if (waitSuccess)
                {
                    savingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Saving));
            }
        }

        /// <summary>
        /// Every toast from this view carries the whitened color quality default settings title.
        /// </summary>
        private void CreateToastrInternal(string message, ToastrMessageTypeEnum messageType,
            Exception e = null)
        {
            CreateToastr(message, whiteLabelService.Whiten(LiteralsResx.CQDefaultSettings), ToastrTypeEnum.Toast,
                messageType, e);
        }

        /// <summary>
        /// Writes the buffered view state into the entity without persisting it. If the passed
        /// index had to be reset, the user gets an info toast, and the corrected index is the one
        /// that is saved.
        /// </summary>
        public Task SaveUiValuesToColorQualityAsync()
        {
            if (!ValidateAndResetPassedIndex())
            {
                CreateToastrInternal(LiteralsResx.LimitPassedIndexReset, ToastrMessageTypeEnum.ToastInfo);
            }

            colorQuality.Settings.PassedIndex = PassedIndex;

            colorQuality.Settings.TemplateData.DestinationFolderPath = RootFolderName;

            colorQuality.Settings.TemplateData.SavePathSchema = SavePathSchema;

            // A selection left empty is stored as Guid.Empty.
            colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid =
                SelectedSequenceEvalPassedFailedOption.GetValueOrDefault();

            colorQuality.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid =
                SelectedJobEvalPassedFailedOption.GetValueOrDefault();

            colorQuality.Settings.JobAttributeSettings.JobPassedAttributeTypeOid =
                SelectedJobPassedFailedOption.GetValueOrDefault();

            colorQuality.Settings.JobAttributeSettings
                    .JobMeasurementEvaluationScoringAttributeTypeOid =
                SelectedMeasurementEvalScoringOption.GetValueOrDefault();

            colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationScoringAttributeTypeOid =
                SelectedSequenceEvalScoringOption.GetValueOrDefault();

            colorQuality.Settings.JobAttributeSettings.JobEvaluationScoringAttributeTypeOid =
                SelectedJobEvalScoringOption.GetValueOrDefault();

            colorQuality.Settings.JobAttributeSettings.JobScoringAttributeTypeOid =
                SelectedJobScoringOption.GetValueOrDefault();

            colorQuality.Settings.TemplateData.OverBlackMeasurementMandatory = OverBlackMeasurementMandatory;

            // Runs last, after the passed index is stored; it only replaces the limit template and
            // the job limits when the items actually differ.
            UpdateLimitTemplateIfNeeded();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Replaces the entity's limit template with one built from the current items, in order.
        /// Every job limit of every condition is then reset to the defaults the factory derives
        /// from the new template. The sorting order and attribute type stay, but earlier custom
        /// limit values are overwritten.
        /// </summary>
        private void UpdateLimitTemplateIfNeeded()
        {
            if (!MustUpdateLimitTemplate())
            {
                return;
            }

            var jobLimitValueTemplates = new List<JobLimitValueTemplate>();
            foreach (var jobLimitValueTemplateItem in jobLimitValueTemplateItems)
            {
                jobLimitValueTemplates.Add(
                    jobLimitValueTemplateFactory.Create(jobLimitValueTemplateItem.LimitName,
                        jobLimitValueTemplateItem.LimitColor, jobLimitValueTemplateItem.LimitIndex));
            }

            colorQuality.Settings.LimitTemplate = jobLimitTemplateFactory.Create(jobLimitValueTemplates.ToArray());

            // Existing target or substrate measurements do not stop the change; the code only logs
            // an error and carries on.
            if (HasTarget || HasSubstrate)
            {
                log.Error("Color quality has target or substrate but template is changes!! Could cause problems with evaluation");
                
            }

            foreach (var condition in colorQuality.Conditions)
            {
                foreach (var jobLimit in condition.GetJobLimits())
                {
                    // Each job limit must map to a known limit identifier; NullCheck stops the
                    // update otherwise.
                    var limitIdentifier = LimitIdentifier.FromAttributeType(jobLimit.AttributeTypeOid);
                    Check.NullCheck(limitIdentifier, nameof(limitIdentifier), nameof(UpdateLimitTemplateIfNeeded));
                    var createAllOrGroupDefaultLimit = jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(
                        limitIdentifier,
                        jobLimit.SortingOrder, colorQuality.Settings.LimitTemplate,
                        JobLimitGroupType.Default());

                    jobLimit.UpperLimitValue = createAllOrGroupDefaultLimit.UpperLimitValue;
                    jobLimit.AboveUpperLimitIndex = createAllOrGroupDefaultLimit.AboveUpperLimitIndex;
                    jobLimit.BelowUpperLimitIndex = createAllOrGroupDefaultLimit.BelowUpperLimitIndex;
                    jobLimit.BelowUpperLimitScoringParameter =
                        createAllOrGroupDefaultLimit.BelowUpperLimitScoringParameter;
                    jobLimit.AboveUpperLimitScoringParameter =
                        createAllOrGroupDefaultLimit.AboveUpperLimitScoringParameter;
                    jobLimit.AdditionalLimitValues = createAllOrGroupDefaultLimit.AdditionalLimitValues;
                }
            }
        }

        /// <summary>
        /// Compares position by position: the index, the name and the color of item i against
        /// template value i. Example: template (0 Passed, 3 Failed) against items (0 Passed, 1
        /// Borderline, 3 Failed) differs in count, so it returns true. A missing template value
        /// list also returns true.
        /// </summary>
        private bool MustUpdateLimitTemplate()
        {
            var templateValues = colorQuality.Settings.LimitTemplate.TemplateValues;

            if (templateValues == null)
            {
                return true;
            }

            if (jobLimitValueTemplateItems.Count != templateValues.Count)
            {
                return true;
            }

            for (var i = 0; i < templateValues.Count; i++)
            {
                // Name.Equals and Color.Equals are called on the template side, so the stored
                // template values need non-null names and colors.
                if (templateValues[i].Index != jobLimitValueTemplateItems[i].LimitIndex ||
                    !templateValues[i].Name.Equals(jobLimitValueTemplateItems[i].LimitName) ||
                    !templateValues[i].Color.Equals(jobLimitValueTemplateItems[i].LimitColor))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the base class dispose its resources, then disposes the cancellation source that
        /// backs CancellationToken.
        /// </summary>
        public void Dispose()
        {
            log.DebugFormat("'{0}' Dispose()", GetType());
            TryTriggerDispose();
            colibriCancellationTokenSource.Dispose();
        }

        private JobLimitValueTemplateItem CreateJobLimitValueTemplate(
            JobLimitValueTemplate limitTemplateTemplateValue)
        {
            return CreateJobLimitValueTemplate(limitTemplateTemplateValue.Name, limitTemplateTemplateValue.Color,
                limitTemplateTemplateValue.Index);
        }

        private JobLimitValueTemplateItem CreateJobLimitValueTemplate(string name, string color, int index)
        {
            return new JobLimitValueTemplateItem
            {
                LimitName = name,
                LimitColor = color,
                LimitIndex = index
            };
        }

        /// <summary>
        /// Two items: Passed at TemplateAIndex (0) and Failed at TemplateDIndex (3). The numeric
        /// argument 0 equals the Passed item's index.
        /// </summary>
        private JobLimitValueTemplatePreset PresetPassedFailed()
        {
            return new JobLimitValueTemplatePreset(
                LiteralsResx.PassedFailed,
                0,
                CreateJobLimitValueTemplate(LiteralsResx.Passed, ColorConstants.GreenWithHalfOpacity,
                    TemplateAIndex),
                CreateJobLimitValueTemplate(LiteralsResx.Failed, ColorConstants.RedWithHalfOpacity,
                    TemplateDIndex));
        }

        /// <summary>
        /// Three items with indices 0, 1 and 3. The numeric argument 1 equals TemplateBIndex, the
        /// Borderline item's index.
        /// </summary>
        private JobLimitValueTemplatePreset PresetPassedBorderlineFailed()
        {
            return new JobLimitValueTemplatePreset(
                LiteralsResx.PassedBorderlineFailed,
                1,
                CreateJobLimitValueTemplate(LiteralsResx.Passed, ColorConstants.GreenWithHalfOpacity,
                    TemplateAIndex),
                CreateJobLimitValueTemplate(LiteralsResx.Borderline, ColorConstants.OrangeWithHalfOpacity,
                    TemplateBIndex),
                CreateJobLimitValueTemplate(LiteralsResx.Failed, ColorConstants.RedWithHalfOpacity,
                    TemplateDIndex));
        }

        /// <summary>
        /// Returns true when PassedIndex equals some item's LimitIndex. Otherwise it resets
        /// PassedIndex to the first item's index and returns false. Example: items 0 and 3 with
        /// PassedIndex 1 give PassedIndex 0 and false. A null item list throws, and so does an
        /// empty one.
        /// </summary>
        public bool ValidateAndResetPassedIndex()
        {
            if (JobLimitValueTemplateItems == null)
            {
                throw new NullReferenceException(nameof(JobLimitValueTemplateItems));
            }

            if (!JobLimitValueTemplateItems.Any())
            {
                throw new Exception("Empty JobLimitValueTemplateItems");
            }

            if (JobLimitValueTemplateItems.Any(t => t.LimitIndex == PassedIndex))
            {
                return true;
            }

            // The first item in list order is the fallback; in both presets that is the Passed
            // item.
            PassedIndex = JobLimitValueTemplateItems[0].LimitIndex;
            return false;
        }
    }
}
