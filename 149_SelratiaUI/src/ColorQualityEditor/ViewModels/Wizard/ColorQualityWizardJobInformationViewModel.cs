using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tracking;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.CustomProperties;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Framework.Architecture;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class ColorQualityWizardJobInformationViewModel : ColibriViewModel, IColorQualityWizardStep, IDisposable
{
    public ColorQualityWizardJobInformationViewModel(
        CustomPropertiesViewModelFactory newCustomPropertiesViewModelFactory,
        IColibriLoggerSingleton logger,
        ILibraryUiService libraryUiService,
        IDataBrowserBizService dataBrowserBizService,
        IColorQualityUiValidationService colorQualityUiValidationService,
        IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        IFolderRepository folderRepository,
        IWhiteLabelService whiteLabelService,
        IObjectFactory objectFactory,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        WatchPropertyChanges = true;
        customPropertiesViewModelFactory = newCustomPropertiesViewModelFactory;
        this.logger = logger;
        this.libraryUiService = libraryUiService;
        this.dataBrowserBizService = dataBrowserBizService;
        this.colorQualityUiValidationService = colorQualityUiValidationService;
        this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
        this.folderRepository = folderRepository;
        this.objectFactory = objectFactory;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        // In the global settings context, the title uses the default job information literal,
        // prefixed with the color quality literal and " - ".
        var jobInformationLiteral = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQualityDefaultJobInformation)
            : whiteLabelService.Whiten(LiteralsResx.ColorQualityJobInformation);

        SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQuality) + " - " + jobInformationLiteral
            : jobInformationLiteral;
    }

    /// <summary>
    ///     Initializes the step with the color quality and its folder type.
    /// </summary>
    public async Task InitializeAsync(ColorQuality cq, FolderType ft)
    {
        Check.NullCheck(cq, nameof(cq), nameof(InitializeAsync));

        ColorQuality = cq;
        FolderType = ft;
        IsTemplate = cq.IsTemplate;
        // Custom properties are built first. The report template path is then resolved, and that
        // step may modify the color quality.
        await UpdateCustomPropertiesAsync().ConfigureAwait(false);
        ReportTemplateInputValue = await GetAndUpdateColorQualityReportTemplatePath(ColorQuality);

        // These properties read straight from ColorQuality, which has just been replaced, so
        // bindings are told to refresh them.
        OnPropertyChanged(nameof(AllJobTypes));
        OnPropertyChanged(nameof(SelratiaUser));
        OnPropertyChanged(nameof(QcCreationDate));
        OnPropertyChanged(nameof(QcModificationDate));
        OnPropertyChanged(nameof(CurrentStateName));
        OnPropertyChanged(nameof(CurrentStatusTypeEnum));
    }

    private async Task<string> GetAndUpdateColorQualityReportTemplatePath(ColorQuality? colorQuality)
    {
        // Reconciles the stored report template path with the template's current folder path and
        // name. For example, a stored "/Old/Report" whose template now sits in folder "/Reports"
        // with name "Report" becomes "/Reports/Report". The template is also reassigned and the
        // modification date is updated.
        var storedReportTemplatePath = colorQuality?.ColorQualityReportTemplatePath ?? string.Empty;
        var colorQualityReportTemplateOid = colorQuality?.ColorQualityReportTemplateOid;
        if (colorQualityReportTemplateOid is not null)
        {
            var template = await colorQualityReportTemplateRepository.GetSingleAsync((Guid)colorQualityReportTemplateOid, CancellationToken.None);

            // If the referenced template no longer exists, an empty path is shown and the stored
            // path is left unchanged.
            if (template is null)
                return string.Empty;

            var actualReportTemplatePath = await GetActualReportTemplatePath(template);
            if (storedReportTemplatePath != actualReportTemplatePath)
            {
                await colorQuality.SetColorQualityReportTemplateAsync(folderRepository, template);
                colorQuality.ColorQualityReportTemplatePath = actualReportTemplatePath;
                colorQuality.UpdateModificationDate(selratiaClaimsPrincipalProvider);
            }
            return actualReportTemplatePath;
        }

        return storedReportTemplatePath;
    }

    async private Task<string> GetActualReportTemplatePath(
        ColorQualityReportTemplate template)
    {
        // A template without a folder is looked up with Guid.Empty as the folder id.
        var folderPath = await folderRepository.GetFolderPathAsync(
            template.FolderOid.GetValueOrDefault(Guid.Empty),
            CancellationToken.None);

        var templateName = template.Name;

        return $"{folderPath}/{templateName}";
    }

    private void InitializeAllJobTypes()
    {
        allJobTypes = new List<JobTypeSimpleDescriptor>();
        // The job type list is built once from the user's permissions and cached. If permissions
        // change later, the list is not rebuilt.
        foreach (var aJobtype in JobType.GetAllJobTypesDependingOnPermissions(objectFactory.Create<IUserState>()))
        {
            if (aJobtype == JobType.Undefined)
            {
                // The Undefined job type is offered only for the default color quality template.
                // It is placed first, with an empty display name.
                if (ColorQuality?.Oid is Guid oid && oid == DEFAULT_ITEMS.DefaultColorQualityTemplateOid)
                {
                    allJobTypes.Insert(0, new JobTypeSimpleDescriptor { TypeEnum = aJobtype.TypeEnum, DisplayName = "" });
                }
            }
            else
            {
                allJobTypes.Add(new JobTypeSimpleDescriptor { TypeEnum = aJobtype.TypeEnum, DisplayName = aJobtype.DisplayName });
            }
        }
    }

    private readonly IColibriLoggerSingleton logger;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ILibraryUiService libraryUiService;
    private readonly IColorQualityUiValidationService colorQualityUiValidationService;
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
    private readonly IFolderRepository folderRepository;
    private readonly CustomPropertiesViewModelFactory customPropertiesViewModelFactory;
    private readonly IObjectFactory objectFactory;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    private bool loading;
    private JobTypeEnum? currentJobTypeEnum;
    private List<JobTypeSimpleDescriptor>? allJobTypes;
    private string? dateTimeFormat;
    private CustomPropertiesViewModel? customPropertiesViewModel;
    private string settingsTitle = string.Empty;
    private ObriLin.Core.Commands.RamphastosVoidCommand? selectFolderCommand;
    private ObriLin.Core.Commands.RamphastosVoidCommand? selectReportTemplateCommand;
    private bool hasCustomProperties;
    private bool jobTypeNotValid;
    private bool jobNameNotValid;
    private readonly object enterExitValidLocker = new();
    private string reportTemplateInputValue = string.Empty;
    private string qcName = string.Empty;
    private string memo = string.Empty;
    private string jobId = string.Empty;
    private bool? isTemplate;

    private FolderType FolderType { get; set; }

    /// <summary>
    ///     Gets the settings title.
    /// </summary>
    public string SettingsTitle
    {
        get => settingsTitle;
        set => SetValue(ref settingsTitle, value);
    }

    /// <summary>
    ///     Gets the color quality
    /// </summary>
    [Domain.Abstractions.DoNotSerializeToUi]
    [ObriLin.Core.Serialization.RamphastosSerializeSessionOnly]
    public ColorQuality? ColorQuality { get; private set; }

    /// <summary>
    ///     Gets a value indicating whether loading.
    /// </summary>
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    public string? FolderPath => ColorQuality?.FolderPath;

    /// <summary>
    ///     Gets the color quality report template path
    /// </summary>
    public string ReportTemplateInputValue
    {
        get => reportTemplateInputValue;
        private set => SetValue(ref reportTemplateInputValue, value);
    }

    /// <summary>
    ///     Gets a value indicating whether the User has correcty permissions if the SelectReportCommand was rised..
    /// </summary>
    public bool HasReportPermissions => objectFactory.Create<IUserState>().Principal.HasColibriPermission(
        Permission.ColorQualityReportTemplateViewUse);

    /// <summary>
    ///     Gets or sets tje Name of the QC record.
    /// </summary>
    public string QcName
    {
        get => ColorQuality == null ? string.Empty : ColorQuality.Name;
        set
        {
            // The model is written before change notification. ColorQuality must already be set by
            // InitializeAsync, or this throws.
            ColorQuality!.Name = value;
            SetValue(ref qcName, value);
        }
    }

    /// <summary>
    ///     When was the color quality created.
    /// </summary>
    public DateTime QcCreationDate => ColorQuality?.CreationDate ?? DateTime.Now;

    /// <summary>
    ///     When was the color quality modified.
    /// </summary>
    public DateTime? QcModificationDate => ColorQuality?.ModificationDate ?? DateTime.Now;

    /// <summary>
    ///     Gets the System user who created the color quality.
    /// </summary>
    public string SelratiaUser => ColorQuality == null ? string.Empty : ColorQuality.ColibriUser;

    /// <summary>
    ///     ame of the QC related memo, memo is a string value that can be added to the color quality
    /// </summary>
    public string Memo
    {
        get => ColorQuality?.Memo ?? string.Empty;
        set
        {
            // Unlike QcName and JobId, the backing field is set first and the model is updated
            // only when a color quality exists.
            SetValue(ref memo, value);
            if (ColorQuality != null)
            {
                ColorQuality.Memo = memo;
            }
        }
    }

    /// <summary>
    ///     Gets or sets value indicating whether memo can be edited by the user.
    /// </summary>
    public bool MemoEditable => JobMemoVisibility == Produce.Cq.Entities.Constants.GuiElementStateEnum.ENABLED;

    /// <summary>
    ///     Gets or sets value indicating whether show all ui parts is enabled.
    /// </summary>
    public bool ShowAllUiParts => ColorQuality?.Settings.TemplateData?.JobVisibilitySettings?.ShowAllUiParts ?? false;

    /// <summary>
    ///     We need to check the job visibility settings from the color quality job type.
    ///     If the job is not of a Show type, and settings are not to show the id and creation date then we will hide them.
    /// </summary>
    public Produce.Cq.Entities.Constants.GuiElementStateEnum JobIdVisibility => ColorQuality?.Settings.TemplateData?
        .JobVisibilitySettings?.JobVisibilityJobInformationSettings?.JobIdState ?? Produce.Cq.Entities.Constants.GuiElementStateEnum.HIDDEN;

    /// <summary>
    ///     Gets or sets visibility of the Job Memo UI element.
    /// </summary>
    public Produce.Cq.Entities.Constants.GuiElementStateEnum JobMemoVisibility => ColorQuality?.Settings.TemplateData?
        .JobVisibilitySettings?.JobVisibilityJobInformationSettings?.JobMemoState ?? Produce.Cq.Entities.Constants.GuiElementStateEnum.DISABLED;

    /// <summary>
    ///     Updates the job visibility settings of the color quality and notifies the dependent properties.
    /// </summary>
    /// <param name="jobVisibilitySettings">Job Visibility Settings.</param>
    public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettings)
    {
        // TemplateData must be non-null here, although the visibility getters allow for it being
        // null.
        ColorQuality!.Settings.TemplateData.JobVisibilitySettings = jobVisibilitySettings;

        // These properties all derive from the visibility settings just replaced, so each one is
        // notified.
        OnPropertyChanged(nameof(JobIdVisibility));
        OnPropertyChanged(nameof(JobIdEditable));
        OnPropertyChanged(nameof(JobMemoVisibility));
        OnPropertyChanged(nameof(MemoEditable));
        OnPropertyChanged(nameof(ShowAllUiParts));
    }

    /// <summary>
    ///     Gets or sets the current color quality job type.
    /// </summary>
    public JobTypeEnum? CurrentJobTypeEnum
    {
        get
        {
            // The getter overwrites the backing field with the model value, so SetValue in the
            // setter compares against the current model rather than a stale value.
            currentJobTypeEnum = ColorQuality?.JobTypeEnum ?? JobTypeEnum.Undefined;
            return currentJobTypeEnum;
        }
        set
        {
            // A null selection is stored in the model as JobTypeEnum.Undefined. The backing field
            // keeps the null until the next get.
            ColorQuality!.JobTypeEnum = value ?? JobTypeEnum.Undefined;
            SetValue(ref currentJobTypeEnum, value);
        }
    }

    /// <summary>
    ///     Gets whether the job type should be editable by the user.
    ///     It is editable when the job type is empty.
    ///     Otherwise it is only editable for a template that contains no target measurements,
    ///     no substrate and no condition limits.
    /// </summary>
    public bool JobTypeEditable =>
        ColorQuality.JobType.TypeEnum is JobTypeEnum.Undefined ||
        (ColorQuality.IsTemplate &&
         !(ColorQuality.Target?.Measurements?.Count > 0) &&
         ColorQuality.Substrate == null &&
         ColorQuality.Conditions.SelectMany(c => c.GetJobLimits()).Any() is false);

    /// <summary>
    ///     Gets the list of all currently available job types.
    /// </summary>
    public IReadOnlyCollection<JobTypeSimpleDescriptor> AllJobTypes
    {
        get
        {
            if (allJobTypes == null)
            {
                InitializeAllJobTypes();
            }

            return allJobTypes;
        }
    }

    /// <summary>
    ///     Gets the application's current locale date & time format.
    /// </summary>
    public string DateTimeFormat =>
        dateTimeFormat ??= MakeDateTimeFormatAngularCompatible(
            WindowModel.ApplicationModel.Culture.DateTimeFormat.ShortDatePattern + " " +
            WindowModel.ApplicationModel.Culture.DateTimeFormat.LongTimePattern);

    /// <summary>
    ///     Gets or sets the ViewModel for the Custom Properties UI component.
    /// </summary>
    public CustomPropertiesViewModel? CustomPropertiesViewModel
    {
        get => customPropertiesViewModel;
        private set => SetValue(ref customPropertiesViewModel, value);
    }

    /// <summary>
    ///     Gets a value indicating whether the quality color is a default template.
    /// </summary>
    public bool IsDefaultTemplate => ColorQuality?.IsDefaultTemplate ?? false;

    /// <summary>
    ///     Command to show the dialog for choosing a folder.
    /// </summary>
    public ObriLin.Core.Commands.RamphastosVoidCommand? SelectFolderCommand
    {
        get
        {
            return selectFolderCommand ?? CreateCommand(ref selectFolderCommand, async () =>
            {
                try
                {
                    logger.Info("SelectFolderCommand");

                    Loading = true;

                    // A short delay runs before the modal library opens. The command's
                    // cancellation token can cancel it.
                    await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), RamphastosCancellationToken)
                        .ConfigureAwait(false);

                    await libraryUiService
                        .SelectFolderFromModalLibraryAsync(this, async (_, e) => { await OnFolderSelectedAsync(e); },
                            new List<FolderType> { FolderType }, cancelAction: null, cancellationToken: RamphastosCancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(SelectFolderCommand));
                }
                finally
                {
                    // Loading is cleared in finally, so the busy state also ends after an error or
                    // a cancellation.
                    Loading = false;
                }
            }, nameof(SelectFolderCommand));
        }
    }

    private async Task OnFolderSelectedAsync(FolderSelectedEventArgs e)
    {
        var configuration =
            await dataBrowserBizService.LoadElementAsync(typeof(Folder), e.Folder.Oid, RamphastosCancellationToken)
                .ConfigureAwait(false) as Folder;
        await SetFolderAsync(configuration).ConfigureAwait(false);
    }

    public async Task SetFolderAsync(Folder folder)
    {
        ColorQuality!.FolderOid = folder.Oid;
        // The modification date is written in UTC here, while the creation and modification
        // fallbacks above use local time.
        ColorQuality.ModificationDate = DateTime.UtcNow;
        await ColorQuality.UpdateFolderPathAsync(folderRepository)
            .ConfigureAwait(false);
        OnPropertyChanged(nameof(FolderPath));
    }

    /// <summary>
    ///     Command to show the dialog for choosing the report template.
    /// </summary>
    public ObriLin.Core.Commands.RamphastosVoidCommand? SelectReportTemplateCommand
    {
        get
        {
            return selectReportTemplateCommand ?? CreateCommand(ref selectReportTemplateCommand, async () =>
            {
                try
                {
                    logger.Info("SelectReportTemplateCommand");

                    Loading = true;

                    await libraryUiService
                        .SelectColorQualityReportTemplateFromModalLibraryAsync(this,
                            OnReportTemplateSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(SelectReportTemplateCommand));
                }
                finally
                {
                    Loading = false;
                }
            }, nameof(SelectReportTemplateCommand));
        }
    }

    private async Task OnReportTemplateSelected(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> e)
    {
        // Permission is checked again when a template is actually selected, not only when the
        // dialog is opened.
        if (!HasReportPermissions)
        {
            throw new NotEnoughPermissionsException();
        }

        // Only the first selected element is used, and it must be a report template preview.
        if (e.Elements.FirstOrDefault() is not IPreviewColorQualityReportTemplate previewColorQualityReportTemplate)
        {
            throw new NoElementSelectedException();
        }

        var reportTemplate = await dataBrowserBizService.LoadElementAsync(
            typeof(ColorQualityReportTemplate),
            previewColorQualityReportTemplate.Oid,
            RamphastosCancellationToken).ConfigureAwait(false) as ColorQualityReportTemplate;

        await ColorQuality.SetColorQualityReportTemplateAsync(folderRepository, reportTemplate);

        // The shown path is taken from the model after SetColorQualityReportTemplateAsync, so it
        // matches what was stored.
        ReportTemplateInputValue = ColorQuality.ColorQualityReportTemplatePath;
        ColorQuality.ModificationDate = DateTime.UtcNow;
    }

    private async Task UpdateCustomPropertiesAsync()
    {
        var customPropertiesViewModel =
            await customPropertiesViewModelFactory.CreateColorQualityCustomPropertiesViewModelAsync(
                ColorQuality, true, false, false, RenderStyle.FormStyle, RamphastosCancellationToken).ConfigureAwait(false);

        CustomPropertiesViewModel = customPropertiesViewModel;

        // Custom properties are shown only when the container holds at least one property.
        HasCustomProperties = CustomPropertiesViewModel.CustomPropertiesContainer.Properties.Count > 0;

    }

    /// <summary>
    ///     Gets a value indicating whether the color quality has any custom properties.
    /// </summary>
    public bool HasCustomProperties
    {
        get => hasCustomProperties;
        private set => SetValue(ref hasCustomProperties, value);
    }

    /// <summary>
    ///     Gets whether the input on thevJob type is not valid. This property is updated once the validation is performed.
    /// </summary>
    public bool JobTypeNotValid
    {
        get => jobTypeNotValid;
        private set => SetValue(ref jobTypeNotValid, value);
    }

    /// <summary>
    ///     Gets the literal for the job name or a template name.
    /// </summary>
    public string JobOrTemplateName => ColorQuality.IsTemplate
        ? LiteralsResx.TemplateName
        : LiteralsResx.JobName;

    /// <summary>
    ///     Gets whether the input on job name is not valid. This property is updated once the validation is performed.
    /// </summary>
    public bool JobNameNotValid
    {
        get => jobNameNotValid;
        private set => SetValue(ref jobNameNotValid, value);
    }


    /// <summary>
    ///     Gets the literal for the Job or a template ID.
    /// </summary>
    public string JobOrTemplateId => LiteralsResx.JobID;

    /// <summary>
    ///     Gets or sets the id of the color quality which is custom set by the customer.
    /// </summary>
    public string JobId
    {
        get => ColorQuality == null ? string.Empty : ColorQuality.BusinessId;
        set
        {
            ColorQuality!.BusinessId = value;
            SetValue(ref jobId, value);
        }
    }

    /// <summary>
    ///     Gets or sets whether the job id is editable.
    ///     We need to check the Job Visibility Settings from the job type selected.
    /// </summary>
    public bool JobIdEditable => JobIdVisibility is Produce.Cq.Entities.Constants.GuiElementStateEnum.ENABLED;

    /// <summary>
    ///     Gets the current state of the job.
    /// </summary>
    public string CurrentStateName => JobStatusType.FromEnumOrDefault(ColorQuality.CurrentStatusType).DisplayName;

    /// <summary>
    ///     Gets or sets the current state that is set to QC, similar to CurrentJobTypeEnum.
    /// </summary>
    public JobStatusTypeEnum CurrentStatusTypeEnum
    {
        get => ColorQuality.CurrentStatusType;
        set
        {
            // The state changes only when the user may edit it or the item is a template.
            // Otherwise the assignment is ignored silently.
            if (AllowEditState && SetValue(ColorQuality.CurrentStatusType, value, v => ColorQuality.CurrentStatusType = v))
            {
                // CurrentStateName derives from CurrentStatusType, so it must be re-raised
                // whenever the state changes.
                OnPropertyChanged(nameof(CurrentStateName));
            }
        }
    }

    /// <summary>
    ///     Gets a list of the states that can be set (if AllowEditState is true).
    /// </summary>
    [ObriLin.Core.Serialization.RamphastosSerializeClientOnly]
    public IList<JobStatusType> AllowedStatesForEdit =>
        JobStatusType.GetAllowedStates(ColorQuality?.JobType);

    /// <summary>
    ///     Gets whether the current set state is editable.
    /// </summary>
    public bool AllowEditState =>
        objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityChangeStateAllowed)
        || ColorQuality.IsTemplate;

    /// <summary>
    ///     Validates the current ViewModel.
    /// </summary>
    /// <param name="aColorQuality">Current color quality that should be validated.</param>
    /// <returns>Whether the current ViewModel is valid.</returns>
    public bool IsValid(ColorQuality aColorQuality)
    {
        // Serializes concurrent validation calls, because the loop above may add to
        // DomainCustomProperties and the NotValid flags are rewritten here.
        lock (enterExitValidLocker)
        {
            var isValidResult = true;

            // Copies every custom property value from the UI container onto the color quality
            // before validation runs, so the model holds the entered values even when validation
            // fails.
            foreach (var searchCustomProperty in CustomPropertiesViewModel!.CustomPropertiesContainer.Properties)
            {
                ColorQualityDomainCustomProperty? colorQualityDomainCustomProperty = null;
                // Properties are matched on PropertyTypeId. SingleOrDefault throws if the color
                // quality holds two properties with the same type id.
                var existingCustomProperty = aColorQuality.DomainCustomProperties.SingleOrDefault(i =>
                    i.PropertyTypeId == searchCustomProperty.PropertyTypeId);

                if (existingCustomProperty != null)
                {
                    colorQualityDomainCustomProperty = existingCustomProperty;
                }

                // A missing property is only added when its Type is known. Properties without a
                // Type are skipped and never reach the model.
                if (existingCustomProperty == null && searchCustomProperty.Type != null)
                {
                    // A null value is stored as an empty string when the property is created. Line
                    // 613 then assigns the raw value, which may be null again.
                    colorQualityDomainCustomProperty = new ColorQualityDomainCustomProperty(aColorQuality.Oid,
                        searchCustomProperty.PropertyValue ?? "", searchCustomProperty.Type);
                    aColorQuality.DomainCustomProperties.Add(colorQualityDomainCustomProperty);
                }

                if (colorQualityDomainCustomProperty != null)
                {
                    colorQualityDomainCustomProperty.PropertyValue = searchCustomProperty.PropertyValue;
                }
            }

            // Templates skip custom property validation and are validated only by the service call
            // below.
            if (aColorQuality.IsTemplate == false && ValidateCustomProperties() == false)
            {
                isValidResult = false;
            }

            // The result is combined with &=, so the service check and its warning toasts still
            // run after custom property validation has already failed.
            isValidResult &= colorQualityUiValidationService.IsJobInformationStepValid(aColorQuality,
                out var warningCollection, out var jobTypeNotValid, out var jobNameNotValid);

            foreach (var warning in warningCollection)
            {
                CreateToastr(warning.Description, warning.Name, ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastWarning);
            }

            // The validation service's out flags are negated before being stored, so
            // JobTypeNotValid and JobNameNotValid hold the opposite of what the service returned.
            // Keep this negation in step with the meaning of the service's outputs.
            JobTypeNotValid = !jobTypeNotValid;
            JobNameNotValid = !jobNameNotValid;

            return isValidResult;
        }
    }

    private bool ValidateCustomProperties()
    {
        var customPropertiesValid = true;

        if (!ColorQuality.IsTemplate)
        {
            customPropertiesValid = CustomPropertiesViewModel!.IsValid(true);
        }

        return customPropertiesValid;
    }

    public void Dispose()
    {
        // The custom properties view model is created by this step, so this step disposes it.
        customPropertiesViewModel?.Dispose();
    }

    public Task OnEnterStepAsync(ColorQuality a)
    {
        return Task.CompletedTask;
    }

    public Task OnExitStepAsync()
    {
        return Task.CompletedTask;
    }

    public bool? IsTemplate
    {
        get => isTemplate;
        private set => SetValue(ref isTemplate, value);
    }
}
