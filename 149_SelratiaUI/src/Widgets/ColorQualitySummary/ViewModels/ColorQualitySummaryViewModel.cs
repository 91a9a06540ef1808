/*
 * Presents a summary of one color quality job taken from the widget's data source. Initialize
 * stores that job in ColorQuality, starts the folder path and brand lookups in the background,
 * copies names, dates, counts and scores into change-notifying properties, and then builds the
 * custom properties view model before raising visibility notifications. Name, Memo and the status
 * setter write edits straight back to the shared ColorQuality object. Editability and visibility
 * come from the job's template visibility settings, the report-view flag and a user permission,
 * and each limit-template row carries a sequence count from the color quality service.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomProperties;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.AppState;
using ObriLin.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Framework.Extensions;
using Selratia.Domain.Abstractions;

namespace Selratia.Ui.Widgets.ColorQualitySummary.ViewModels;
public class ColorQualitySummaryViewModel : DataContextWidgetViewModel<Guid, IHasColorQuality>, ISummaryWidget
{
    /// <summary>
    /// Its token cancels the background folder and brand loads and the custom properties factory
    /// call; Dispose releases it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();

    #region members
    private readonly IColibriLogger logger;
    private readonly CustomPropertiesViewModelFactory customPropertiesViewModelFactory;
    private readonly IColorQualityService colorQualityService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly IFolderRepository folderRepository;
    private readonly IBrandAndDesignService brandAndDesignService;
    private JobType jobType;
    private string name;
    private bool folderPathLoaded;
    private string brand;
    private string subBrand;
    private string brandItem;
    private string colibriUser;
    private DateTime? modificationDate;
    private DateTime? creationDate;
    /// <summary>
    /// Stays null until DateTimeFormat is first read, then holds the cached format string.
    /// </summary>
    private string dateTimeFormat;
    private double? totalScore;
    private int numberOfTargetMeasurements;
    private int numberOfSequences;
    private int numberOfDisabledSequences;
    private bool? passed;
    private int? jobEvaluationIndex;
    private int? lastSequenceEvaluationIndex;
    private bool showPassedIndexOfLastSequenceInsteadOfWholeJob;
    private ImprovedObservableCollection<ILimitValueTemplate> limitValueTemplates;
    private string memo;
    private bool hasCustomProperties;
    private CustomPropertiesViewModel customPropertiesViewModel;
    #endregion

    public ColorQualitySummaryViewModel(IColibriLogger logger, 
        CustomPropertiesViewModelFactory customPropertiesViewModelFactory,
        IColorQualityService colorQualityService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IFolderRepository folderRepository,
        IBrandAndDesignService brandAndDesignService)
    {
        this.logger = logger;
        this.customPropertiesViewModelFactory = customPropertiesViewModelFactory;
        this.colorQualityService = colorQualityService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.folderRepository = folderRepository;
        this.brandAndDesignService = brandAndDesignService;

        WatchPropertyChanges = false;
    }

    private CancellationToken CancellationToken
        => colibriCancellationTokenSource.CancellationTokenSource.Token;

    [DoNotSerializeToUi]
    public ColorQuality ColorQuality { get; private set; }

    public JobType JobType
    {
        get => jobType;
        private set
        {
            // IsPrintingIndustry is derived from JobType and has no backing field, so its change
            // must be raised here by hand.
            SetValue(ref jobType, value);
            OnPropertyChanged(nameof(IsPrintingIndustry));
        }
        
    }

    /// <summary>
    /// Returns false while JobType is null; otherwise it returns true only for job types that
    /// IsCmyk accepts.
    /// </summary>
    public bool IsPrintingIndustry => JobType != null && JobType.IsCmyk();

    [RamphastosWatchOnClient]
    public string Name
    {
        get => name;
        set
        {
            SetValue(ref name, value);
            // The setter writes through to ColorQuality, so ColorQuality must be assigned before
            // this is set; Initialize does that before calling UpdateColorQualityProperties.
            ColorQuality.Name = name;
        }
    }


    public bool FolderPathLoaded
    {
        // Also reports true once a non-empty FolderPath exists, so a path filled in by
        // InitFolderPathAsync counts as loaded without the flag being set.
        get => folderPathLoaded || !string.IsNullOrEmpty(FolderPath);
        private set => SetValue(ref folderPathLoaded, value);
    }


    public string FolderPath => ColorQuality?.FolderPath;

    public string Brand
    {
        get => brand;
        private set => SetValue(ref brand, value);
    }

    public string SubBrand
    {
        get => subBrand;
        private set => SetValue(ref subBrand, value);
    }

    public string BrandItem
    {
        get => brandItem;
        private set => SetValue(ref brandItem, value);
    }


    public string ColibriUser
    {
        get => colibriUser;
        private set => SetValue(ref colibriUser, value);
    }

    public DateTime? ModificationDate
    {
        get => modificationDate;
        private set => SetValue(ref modificationDate, value);
    }

    public DateTime? CreationDate
    {
        get => creationDate;
        private set => SetValue(ref creationDate, value);
    }

    /// <summary>
    /// Built once from the user's culture as the short date pattern, a space, and the long time
    /// pattern, then cached. For example, "dd.MM.yyyy" and "HH:mm:ss" give "dd.MM.yyyy HH:mm:ss"
    /// before the Angular conversion. If no culture is found, both parts are null and only the
    /// space is passed on.
    /// </summary>
    public string DateTimeFormat
        => dateTimeFormat ??= MakeDateTimeFormatAngularCompatible(colibriClaimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault()?.DateTimeFormat.ShortDatePattern + " " + colibriClaimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault()?.DateTimeFormat.LongTimePattern);

    public double? TotalScore
    {
        get => totalScore;
        private set => SetValue(ref totalScore, value);
    }

    public string CurrentStatusName
    {
        get => JobStatusType.FromEnumOrDefault(ColorQuality.CurrentStatusType).DisplayName;
    }

    public JobStatusTypeEnum CurrentStatusTypeEnum
    {
        get => ColorQuality.CurrentStatusType;
        set
        {
            // Short-circuit evaluation means nothing is written when editing is not allowed. The
            // status name notification is raised only when SetValue reports a change.
            if (AllowEditState && SetValue(ColorQuality.CurrentStatusType, value, v => { ColorQuality.CurrentStatusType = v; }))
            {
                OnPropertyChanged(nameof(CurrentStatusName));
            }
        }
    }

    public bool AllowEditState
    {
        get
        {
            // In a report view the state is read-only whatever the user's permissions are.
            if (DataSource.IsReportView) return false;
            return colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.ColorQualityChangeStateAllowed) &&
                   JobStateVisibility == GuiElementStateEnum.ENABLED;
        }
    }
    /// <summary>
    /// Any missing link in the settings chain yields the enum's default value, whereas
    /// JobMemoVisibility falls back to DISABLED.
    /// </summary>
    private GuiElementStateEnum JobStateVisibility => ColorQuality.Settings.TemplateData?.JobVisibilitySettings?.JobVisibilityJobExecutionSettings?.JobState ?? default;

    [RamphastosSerializeClientOnly]
    public IList<JobStatusType> AllowedStatesForEdit =>
        JobStatusType.GetAllowedStates(ColorQuality?.JobType);

    public int NumberOfTargetMeasurements
    {
        get => numberOfTargetMeasurements;
        private set => SetValue(ref numberOfTargetMeasurements, value);
    }

    public int NumberOfSequences
    {
        get => numberOfSequences;
        private set => SetValue(ref numberOfSequences, value);
    }

    public int NumberOfDisabledSequences
    {
        get => numberOfDisabledSequences;
        private set => SetValue(ref numberOfDisabledSequences, value);
    }

    public bool? Passed
    {
        get => passed;
        private set => SetValue(ref passed, value);
    }

    public int? JobEvaluationIndex
    {
        get => jobEvaluationIndex;
        private set => SetValue(ref jobEvaluationIndex, value);
    }

    public int? LastSequenceEvaluationIndex
    {
        get => lastSequenceEvaluationIndex;
        private set => SetValue(ref lastSequenceEvaluationIndex, value);
    }

    public bool ShowPassedIndexOfLastSequenceInsteadOfWholeJob
    {
        get => showPassedIndexOfLastSequenceInsteadOfWholeJob;
        private set => SetValue(ref showPassedIndexOfLastSequenceInsteadOfWholeJob, value);
    }

    public ImprovedObservableCollection<ILimitValueTemplate> LimitValueTemplates
    {
        get => limitValueTemplates;
        private set => SetValue(ref limitValueTemplates, value);
    }

    [RamphastosWatchOnClient]
    public string Memo
    {
        get => memo;
        set
        {
            SetValue(ref memo, value);
            ColorQuality.Memo = memo;
        }
    }

    public bool MemoEditable
    {
        get
        {
            if (DataSource.IsReportView) return false;
            return JobMemoVisibility == GuiElementStateEnum.ENABLED;
        }
    }


    public bool ShowMemo
    {
        // The memo is shown read-only when DISABLED and editable when ENABLED (outside report
        // views); any other state hides it.
        get => JobMemoVisibility == GuiElementStateEnum.ENABLED || JobMemoVisibility == GuiElementStateEnum.DISABLED;
    }

    private GuiElementStateEnum JobMemoVisibility =>
        ColorQuality.Settings.TemplateData?.JobVisibilitySettings?.JobVisibilityJobExecutionSettings?.JobMemoSummaryState ??
        GuiElementStateEnum.DISABLED;

    public bool HasCustomProperties
    {
        get => hasCustomProperties;
        private set => SetValue(ref hasCustomProperties, value);
    }

    public CustomPropertiesViewModel CustomPropertiesViewModel
    {
        get => customPropertiesViewModel;
        private set => SetValue(ref customPropertiesViewModel, value);
    }

    /// <summary>
    /// Relies on Initialize having created CustomPropertiesViewModel, since the property is null
    /// until then.
    /// </summary>
    public bool IsValid()
        => CustomPropertiesViewModel.IsValid(true);

    public override void Initialize(IWidgetSettingsModel aWidgetSettings)
    {
        logger.Debug("Initialize ColorQualitySummaryViewModel");
        // Taken first because every later step and most properties read ColorQuality.
        ColorQuality = DataSource.ColorQuality;
        //don't await this so that the UI renders immediately
        _ = Task.Run(InitFolderPathAsync, CancellationToken);
        _ = Task.Run(InitBrandAndDesignAsync, CancellationToken);
        UpdateColorQualityProperties();
        // Blocks until the custom properties view model exists, so the field used on the next line
        // is set. Cancelling the token makes Wait throw instead.
        Task.Run(async () => { await UpdateCustomPropertiesAsync(); }, CancellationToken).Wait(CancellationToken);
        customPropertiesViewModel.DisplayedWithRows = false;
        // Raised last because these computed flags depend on ColorQuality's settings and on the
        // data source.
        UpdateVisibility();
    }

    public async Task InitFolderPathAsync()
    {
        // Loads the path only when the job has a folder but no path yet. If the loaded path is
        // still blank, FolderPathLoaded stays false, because the flag is set only in the else
        // branch.
        if (ColorQuality.FolderOid is { } && string.IsNullOrWhiteSpace(ColorQuality.FolderPath))
        {
            await ColorQuality.UpdateFolderPathAsync(folderRepository).ConfigureAwait(false);
        }
        else
        {
            FolderPathLoaded = true;
        }

        OnPropertyChanged(nameof(FolderPath));
    }

    private async Task InitBrandAndDesignAsync()
    {
        try
        {
            // Chain of lookups: the SKU of the classic design gives BrandItem, its root brand
            // gives Brand, and the sub-brand matching the SKU's direct parent gives SubBrand.
            // SubBrand is null if none matches. A null response at either step leaves the
            // remaining values unset.
            if (ColorQuality.ClassicDesignOid is Guid classicDesignOid)
            {
                var skuResponseDto = await brandAndDesignService.GetSkuAsync(classicDesignOid, CancellationToken).ConfigureAwait(false);
                if (skuResponseDto is { })
                {
                    BrandItem = skuResponseDto.Name;

                    var brandResponseDto = await brandAndDesignService.GetBrandDetailsAsync(skuResponseDto.RootBrandOid, CancellationToken).ConfigureAwait(false);
                    if (brandResponseDto is { })
                    {
                        Brand = brandResponseDto.Name;
                        SubBrand = brandResponseDto.SubBrands.FirstOrDefault(b => b.Oid == skuResponseDto.DirectParentBrandOid)?.Name;
                    }
                }
            }
        }
        catch (OperationCanceledException oce)
        {
            logger.Debug("InitBrandAndDesignAsync was cancelled.", oce);
        }
        catch (Exception ex)
        {
            logger.Error("Error while loading Brand/SubBrand/BrandItem information for ColorQuality summary.", ex);
        }
        // Uses RamphastosCancellationToken rather than this widget's own token. The three
        // notifications below are raised whether or not the lookup succeeded.
        await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

        OnPropertyChanged(nameof(BrandItem));
        OnPropertyChanged(nameof(Brand));
        OnPropertyChanged(nameof(SubBrand));
    }

    public override string Title => LiteralsResx.SUMMARY;

    /// <summary>
    /// Disposes only the token source whose token the background loads and the factory call use.
    /// </summary>
    public override void Dispose() => colibriCancellationTokenSource.Dispose();

    /// <summary>
    /// Copies a snapshot of ColorQuality into the bindable properties. If ColorQuality is null,
    /// strings fall back to empty, dates to the current UTC time, counts and score to zero, Passed
    /// to false and JobType to Undefined.
    /// </summary>
    public void UpdateColorQualityProperties()
    {
        Name = ColorQuality?.Name ?? string.Empty;
        ColibriUser = ColorQuality?.ColibriUser ?? string.Empty;
        CreationDate = ColorQuality?.CreationDate ?? DateTime.UtcNow;
        ModificationDate = ColorQuality?.ModificationDate ?? DateTime.UtcNow;
        JobEvaluationIndex = ColorQuality?.CalculatedPassedIndex;
        // Evaluates the last sequence against the default condition. The null-forgiving operator
        // only silences the compiler, and a missing condition is reported below with a warning.
        LastSequenceEvaluationIndex = ColorQuality?.LastSequence?.GetOrCreateEvaluation(ColorQuality.DefaultCondition!)?.PassedIndex;
        ShowPassedIndexOfLastSequenceInsteadOfWholeJob = ColorQuality?.Settings?.TemplateData?.ShowPassedIndexOfLastSequenceInsteadOfWholeJob ?? false;
        // Counts sequences that are neither Ignored nor Broken, while the disabled count below
        // takes only Ignored ones. For example, 5 sequences with 1 Ignored and 1 Broken give 3
        // sequences and 1 disabled, and the Broken one appears in neither count.
        NumberOfSequences = ColorQuality?.JobSequences.Count(js =>
            js.Classification != JobSequenceClassification.Ignored &&
            js.Classification != JobSequenceClassification.Broken) ?? 0;
        NumberOfTargetMeasurements = ColorQuality?.Target?.Measurements.Count ?? 0;
        NumberOfDisabledSequences = ColorQuality?.JobSequences.Count(js =>
                                        js.Classification == JobSequenceClassification.Ignored) ?? 0;
        JobType = ColorQuality?.JobType ?? JobType.Undefined;
        // A missing calculated score becomes 0 rather than null.
        TotalScore = ColorQuality?.CalculatedScore ?? 0;
        Passed = ColorQuality?.CalculatedPassed ?? false;
        Memo = ColorQuality?.Memo ?? string.Empty;

        if (ColorQuality is null)
        {
            // A new collection is assigned on every call, so bindings receive a fresh instance
            // instead of edits to the old one.
            LimitValueTemplates = new ImprovedObservableCollection<ILimitValueTemplate>();
        }
        else
        {
            LimitValueTemplates = new ImprovedObservableCollection<ILimitValueTemplate>(
                GetSummaryLimitValueTemplates(ColorQuality));

            if (ColorQuality.DefaultCondition == null)
            {
                logger.Warn("No default condition - no display");
            }
        }
    }

    private async Task UpdateCustomPropertiesAsync()
    {
        // Editable only outside report views and only when the template explicitly enables the
        // custom properties summary; missing settings count as DISABLED.
        var editable = !DataSource.IsReportView &&
                       (ColorQuality.Settings.TemplateData?.JobVisibilitySettings?.JobVisibilityJobExecutionSettings?.JobCustomPropertiesSummaryState ?? GuiElementStateEnum.DISABLED) == GuiElementStateEnum.ENABLED;
        // Releases the previous view model before it is replaced. On the first call the property
        // is still null, so nothing happens.
        CustomPropertiesViewModel?.Dispose();
        var customPropertiesViewModel = await customPropertiesViewModelFactory.CreateColorQualityCustomPropertiesViewModelAsync(
            ColorQuality, editable, false, false, RenderStyle.FormStyle, CancellationToken).ConfigureAwait(false);

        CustomPropertiesViewModel = customPropertiesViewModel;
        // Taken from the job's domain custom properties rather than from the created view model.
        HasCustomProperties = ColorQuality.DomainCustomProperties.Any();
    }

    public bool IsTemplate => ColorQuality.IsTemplate;

    public GuiElementStateEnum PenaltyScoreVisibility => ColorQuality.Settings.TemplateData?.JobVisibilitySettings?.JobVisibilityJobExecutionSettings?.PenaltyScore ?? default;

    /// <summary>
    /// Returns null, so this widget supplies no settings model.
    /// </summary>
    public override IWidgetSettingsModel GetSettings() => null;

    /// <summary>
    /// These four properties are computed and have no backing fields, so nothing raises their
    /// changes unless this is called after the settings or data source change.
    /// </summary>
    public void UpdateVisibility()
    {
        OnPropertyChanged(nameof(PenaltyScoreVisibility));
        OnPropertyChanged(nameof(AllowEditState));
        OnPropertyChanged(nameof(ShowMemo));
        OnPropertyChanged(nameof(MemoEditable));
    }

    private IEnumerable<ILimitValueTemplate> GetSummaryLimitValueTemplates(ColorQuality cq)
    {
        var limitValueTemplates = new List<ILimitValueTemplate>();

        // Sequence counts keyed by limit-template index, calculated by the service over the job's
        // conditions.
        var seqCounts = colorQualityService.GetLimitSummaryInformation(cq.Conditions, cq);

        // One row per template value, in template order. An index without an entry in seqCounts
        // gets 0. For example, indices 0, 1 and 2 with counts {0: 4, 2: 1} yield rows with counts
        // 4, 0 and 1.
        foreach (var limitValueTemplate in cq.Settings.LimitTemplate.TemplateValues)
        {
            var count = 0;

            if (seqCounts.TryGetValue(limitValueTemplate.Index, out var seqCount))
            {
                count = seqCount;
            }
            var newLimitValueTemplate = new SummaryLimitValueTemplate(limitValueTemplate, count);
            logger.Debug(newLimitValueTemplate.Count);
            limitValueTemplates.Add(newLimitValueTemplate);
        }

        return limitValueTemplates;
    }

    /// <summary>
    /// Immutable row that copies a template's Name, Color and Index and adds the Count of sequences
    /// for that index.
    /// </summary>
    public class SummaryLimitValueTemplate : ILimitValueTemplate
    {
        public SummaryLimitValueTemplate(ILimitValueTemplate limitValueTemplate, int count)
        {
            Name = limitValueTemplate.Name;
            Color = limitValueTemplate.Color;
            Index = limitValueTemplate.Index;
            Count = count;
        }
        public string Name { get; }
        public string Color { get; }
        public int Index { get; }
        public int Count { get; }
    }
}
