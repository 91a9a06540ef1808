/*
 * Presents one job limit for editing. Initialize wraps the limit in a model and builds a read-only
 * parameters editor. It then turns the limit's upper value, above-upper step and additional values
 * into an ordered list of value items, and derives each item's min/max bounds and a set of
 * proportional ranges for display. Each item carries callbacks that write edits back into the
 * limit, converting temperatures from the user's unit to Celsius, and any upper or lower change
 * recomputes bounds and ranges. Initialize must run before the item and range properties are read;
 * Dispose detaches item events and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Widgets.AttributeParametersEditor.App;
using Selratia.Ui.Widgets.AttributeParametersEditor.ViewModels;
using Selratia.Ui.Widgets.JobLimits.Models;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.JobLimits.ViewModels;

public class JobLimitViewModel : ColibriViewModel, IDisposable
{
    /// <summary>
    /// Static initializers run in textual order, so this resolves before WhiteLabelService further
    /// down, which is created through it.
    /// </summary>
    private static readonly IObjectFactory Factory = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory;

    private readonly IColibriLoggerSingleton logger;
    private readonly AttributeParameterViewModelFactory attributeParameterViewModelFactory;
    private readonly IUserState userState;

    private JobLimitTemplate jobLimitTemplate;

    private AbstractJobLimit jobLimit;
    private JobLimitModel jobLimitModel;
    private bool isTemplate;
    private LimitIdentifier limitIdentifier;

    private ImprovedObservableCollection<JobLimitValueTemplateItem> jobLimitValueTemplateItems;

    public JobLimitModel JobLimitModel
    {
        get { return jobLimitModel; }
        private set { SetValue(ref jobLimitModel, value); }
    }

    public bool IsTemplate
    {
        get { return isTemplate; }
        private set { SetValue(ref isTemplate, value); }
    }

    public JobLimitViewModel(AttributeParameterViewModelFactory attributeParameterViewModelFactory, IColibriLoggerSingleton logger, IUserState userState)
    {
        this.attributeParameterViewModelFactory = attributeParameterViewModelFactory;
        this.logger = logger;
        this.userState = userState;
    }

    public void Dispose()
    {
        DisposeJobLimitValueTemplateItems();
    }

    public void Initialize(bool aIsTemplateFlag, AbstractJobLimit aJobLimit, JobLimitTemplate newJobLimitTemplate, JobAttributeSettings jobAttributeSettings, JobVisibilitySettings newJobVisibilitySettings, bool newIsEditMode)
    {
        Check.ArgumentNullCheck(aJobLimit, nameof(aJobLimit), nameof(Initialize));
        Check.ArgumentNullCheck(newJobLimitTemplate, nameof(newJobLimitTemplate), nameof(Initialize));
        // TemplateValues is read by item building and by every template lookup, so a null list is
        // rejected here rather than failing deep inside those steps.
        Check.ArgumentNullCheck(newJobLimitTemplate.TemplateValues, nameof(newJobLimitTemplate.TemplateValues), nameof(Initialize));

        IsTemplate = aIsTemplateFlag;
        jobLimit = aJobLimit;
        JobLimitModel = new JobLimitModel(jobLimit);
        jobVisibilitySettings = newJobVisibilitySettings;

        jobLimitTemplate = newJobLimitTemplate;
        // The identifier decides HasLower, which in turn controls how many items are built and
        // whether they get lower values, so it must be set before the initialization calls below.
        limitIdentifier = LimitIdentifier.FromAttributeType(jobLimit.AttributeTypeOid);
        
        IsEditMode = newIsEditMode;
        InitializeParametersViewModel(jobLimit.AttributeType, jobAttributeSettings);
        // Order matters: items need the template and identifier, bounds need the finished items,
        // and ranges need the items' Upper and Lower values.
        InitializeJobLimitValueTemplateItems();
        UpdateLimitMinMaxValues();
        InitializeJobLimitRanges();
    }

    #region LimitIdentifier

    public Guid LimitIdentifierId
    {
        get
        {
            if (limitIdentifier != null)
            {
                return limitIdentifier.AttributeType.AttributeOid;
            }

            // Before Initialize, or without an identifier, callers get Guid.Empty instead of an
            // exception.
            return Guid.Empty;
        }
    }

    public string DisplayName
    {
        get
        {
            if (limitIdentifier != null)
            {
                return limitIdentifier.DisplayName;
            }

            return "";
        }
    }

    public bool HasLower
    {
        // Only an upper/lower limit type produces lower values; before Initialize this is false.
        get { return limitIdentifier != null && limitIdentifier.LimitType == LimitType.UpperLower; }
    }
    #endregion

    #region JobLimitValueTemplateItems

    public ImprovedObservableCollection<JobLimitValueTemplateItem> JobLimitValueTemplateItems
    {
        get { return jobLimitValueTemplateItems; }
        private set { SetValue(ref jobLimitValueTemplateItems, value); }
    }

    private void InitializeJobLimitValueTemplateItems()
    {
        // Two items are always built from the limit's own indexes (above-upper and below-upper),
        // and each needs its own template entry.
        if (2 > jobLimitTemplate.TemplateValues.Count)
        {
            throw new ArgumentException("jobLimitTemplate.TemplateValues must contain at least 2 elements");
        }

        ImprovedObservableCollection<JobLimitValueTemplateItem> tempJobLimitValueTemplateItems = new ImprovedObservableCollection<JobLimitValueTemplateItem>();
        // genau is the number of items to build: two fixed ones plus one per additional value.
        // With lower values, pairs of additional values share an item. For example, 4 additional
        // values give 6, then (6 - 1) / 2 + 1 = 3 with integer division, so only one additional
        // value becomes an item and the rest supply lower values.
        int genau = 2;
        if (jobLimit.AdditionalLimitValues != null && jobLimit.AdditionalLimitValues.Any())
        {
            genau += jobLimit.AdditionalLimitValues.Count;
        }
        if (HasLower)
        {
            genau = (genau - 1) / 2 + 1;
        }

        //AboveUpperLimitIndex
        int index = jobLimit.AboveUpperLimitIndex;
        // The upper shown for the above-upper item is the upper limit shifted by the index
        // difference. For example, indexes 5 and 4 with an upper limit of 2.0 show 3.0.
        double eps = (jobLimit.AboveUpperLimitIndex - jobLimit.BelowUpperLimitIndex);
        double upper = jobLimit.UpperLimitValue + eps;
        double score = jobLimit.AboveUpperLimitScoringParameter;
        // This item has neither lower nor upper flags, so only its score can be edited and written
        // back.
        JobLimitValueTemplateItem jobLimitValueTemplateItem = CreateJobLimitValueTemplateItem(index, ConvertToUserUnit(jobLimit.AttributeType, upper), score, false, false);
        jobLimitValueTemplateItem.SetScoreActions.Add(s => { jobLimit.AboveUpperLimitScoringParameter = s; });
        tempJobLimitValueTemplateItems.Add(jobLimitValueTemplateItem);

        // BelowUpperLimitIndex
        index = jobLimit.BelowUpperLimitIndex;
        upper = jobLimit.UpperLimitValue;
        score = jobLimit.BelowUpperLimitScoringParameter;
        jobLimitValueTemplateItem = CreateJobLimitValueTemplateItem(index, ConvertToUserUnit(jobLimit.AttributeType, upper), score, HasLower, true);
        jobLimitValueTemplateItem.SetUpperActions.Add(s => { jobLimit.UpperLimitValue = ConvertBackFromUserUnit(jobLimit.AttributeType, s); });
        jobLimitValueTemplateItem.SetScoreActions.Add(s => { jobLimit.BelowUpperLimitScoringParameter = s; });
        // Inserting at the front puts the below-upper item before the above-upper item; each
        // additional item is also inserted at the front, so the above-upper item always ends up
        // last.
        tempJobLimitValueTemplateItems.Insert(0, jobLimitValueTemplateItem);

        //jobLimitValues
        if (jobLimit.AdditionalLimitValues != null)
        {
            int lowerIndex = 0;
            foreach (JobLimitValue jobLimitAdditionalLimitValue in jobLimit.AdditionalLimitValues)
            {
                // Additional values become new front items until genau is reached; every later
                // value is instead applied as the Lower of existing items, walking from the front.
                if (genau > tempJobLimitValueTemplateItems.Count)
                {
                    index = jobLimitAdditionalLimitValue.Index;
                    upper = jobLimitAdditionalLimitValue.Value;
                    score = jobLimitAdditionalLimitValue.ScoringParameter;
                    jobLimitValueTemplateItem = CreateJobLimitValueTemplateItem(index, ConvertToUserUnit(jobLimit.AttributeType, upper), score, HasLower, true);
                    jobLimitValueTemplateItem.SetUpperActions.Add(s => { jobLimitAdditionalLimitValue.Value = ConvertBackFromUserUnit(jobLimit.AttributeType, s); });
                    jobLimitValueTemplateItem.SetScoreActions.Add(s => { jobLimitAdditionalLimitValue.ScoringParameter = s; });
                    tempJobLimitValueTemplateItems.Insert(0, jobLimitValueTemplateItem);
                }
                else
                {
                    // Trace with items [A1, BelowUpper, AboveUpper]: the next value becomes A1's
                    // Lower, and its score is attached to BelowUpper; the value after that sets
                    // BelowUpper's Lower, and so on.
                    if (lowerIndex < tempJobLimitValueTemplateItems.Count)
                    {
                        JobLimitValueTemplateItem jobLimitValueTemplateItemI = tempJobLimitValueTemplateItems[lowerIndex];
                        jobLimitValueTemplateItemI.Lower = ConvertToUserUnit(jobLimit.AttributeType, jobLimitAdditionalLimitValue.Value);
                        jobLimitValueTemplateItemI.SetLowerActions.Add(s => { jobLimitAdditionalLimitValue.Value = ConvertBackFromUserUnit(jobLimit.AttributeType, s); });
                    }
                    else
                    {
                        // The value then has no lower write-back action; only a debug message is
                        // logged.
                        logger.DebugFormat("Error wrong lowerIndex{0} cannot set lower action (tempJobLimitValueTemplateItems.Count={1})", lowerIndex, tempJobLimitValueTemplateItems.Count);
                    }

                    lowerIndex++;
                    if (lowerIndex < tempJobLimitValueTemplateItems.Count)
                    {
                        // The score of a lower-side value is bound to the next item, which then
                        // holds two score actions, so one score edit writes both the upper-side
                        // and lower-side parameter.
                        tempJobLimitValueTemplateItems[lowerIndex].SetScoreActions.Add(s => { jobLimitAdditionalLimitValue.ScoringParameter = s; });
                    }
                    else
                    {
                        logger.DebugFormat("Error wrong lowerIndex{0} cannot set score action (tempJobLimitValueTemplateItems.Count={1})", lowerIndex, tempJobLimitValueTemplateItems.Count);
                    }
                }

            }
        }

        // Handlers are attached before the swap so that every item in the new list recomputes
        // bounds and ranges on change.
        foreach (var valueTemplateItem in tempJobLimitValueTemplateItems)
        {
            valueTemplateItem.UpperLowerValueChanged+= UpdateJobLimitRanges;
        }
        // Detaches the handlers from the previous list's items and clears that list before it is
        // replaced.
        DisposeJobLimitValueTemplateItems();
        JobLimitValueTemplateItems = tempJobLimitValueTemplateItems;
    }

    /// <summary>
    /// Limits are stored in Celsius; only temperature attributes are converted, and without UI
    /// settings the value passes through unchanged.
    /// </summary>
    private double ConvertToUserUnit(AttributeType attributeType, double toleranceValue)
    {
        if (!attributeType.IsTemperature())
        {
            return toleranceValue;
        }

        double convertedTolValue = toleranceValue;

        if (userState?.UiSettings != null)
        {
            convertedTolValue = TemperatureUnits.Convert(toleranceValue, TemperatureUnitsEnum.Celsius, userState.UiSettings.TemperatureUnit);
        }

        return convertedTolValue;
    }

    /// <summary>
    /// Inverse of ConvertToUserUnit, used by the write-back actions so edited temperatures are
    /// stored in Celsius again.
    /// </summary>
    private double ConvertBackFromUserUnit(AttributeType attributeType, double toleranceValue)
    {
        if (!attributeType.IsTemperature())
        {
            return toleranceValue;
        }

        double convertedTolValue = toleranceValue;
        if (userState?.UiSettings != null)
        {
            convertedTolValue = TemperatureUnits.Convert(toleranceValue, userState.UiSettings.TemperatureUnit, TemperatureUnitsEnum.Celsius);
        }

        return convertedTolValue;
    }
    
    private JobLimitValueTemplateItem CreateJobLimitValueTemplateItem(int index, double upper, double score, bool hasLower, bool hasUpper)
    {
        JobLimitValueTemplate correspondingTemplate = GetCorrespondingTemplate(index);

        // Lower starts as the mirror of upper, for example 1.5 gives -1.5; the lower-value pass
        // may overwrite it later.
        JobLimitValueTemplateItem jobLimitValueTemplateItem = new JobLimitValueTemplateItem(correspondingTemplate.Name, index, correspondingTemplate.Color, hasLower, hasUpper, -upper, upper, score);
        return jobLimitValueTemplateItem;
    }

    private JobLimitValueTemplate GetCorrespondingTemplate(int index)
    {
        JobLimitValueTemplate template = jobLimitTemplate.TemplateValues.FirstOrDefault(t => t.Index == index);
        if (template == null)
        {
            // Every index used by the limit or its additional values must exist in the template,
            // or item building stops here.
            throw new NullReferenceException($"JobLimitValueTemplate no template for index {index} in jobLimitTemplate");
        }

        return template;
    }

    /// <summary>
    /// Neighbouring items bound each other so values stay ordered. For example, uppers 1, 2, 3 give
    /// the middle item UpperMin 1 and UpperMax 3. Lower values grow more negative outward, so each
    /// item's LowerMax is the previous item's Lower.
    /// </summary>
    private void UpdateLimitMinMaxValues()
    {
        JobLimitValueTemplateItem previousTemplateItem = null;
        foreach (var templateItem in JobLimitValueTemplateItems)
        {
            if (previousTemplateItem is null)
            {
                if (templateItem.HasUpper)
                {
                    // The first item's upper cannot go below its own lower on a two-sided limit,
                    // or below 0 on a one-sided one.
                    templateItem.UpperMin = HasLower ? templateItem.Lower : 0.0;
                    templateItem.UpperMax = double.MaxValue;
                }

                if (templateItem.HasLower)
                {
                    templateItem.LowerMax = templateItem.Upper;
                    templateItem.LowerMin = double.MinValue;
                }
            }
            else
            {
                if (templateItem.HasUpper)
                {
                    templateItem.UpperMin = previousTemplateItem.Upper;
                    previousTemplateItem.UpperMax = templateItem.Upper;
                }
                else
                {
                    // An item without an upper, such as the trailing above-upper item, leaves the
                    // previous item unbounded above.
                    previousTemplateItem.UpperMax = double.MaxValue;
                }

                if (templateItem.HasLower)
                {
                    templateItem.LowerMax = previousTemplateItem.Lower;
                    templateItem.LowerMin = double.MinValue;
                    previousTemplateItem.LowerMin = templateItem.Lower;
                }
            }

            previousTemplateItem = templateItem;
        }
    }

    /// <summary>
    /// Removed items would otherwise keep calling UpdateJobLimitRanges on this view model after
    /// they are discarded.
    /// </summary>
    private void DisposeJobLimitValueTemplateItems()
    {
        if (JobLimitValueTemplateItems == null)
        {
            return;
        }

        foreach (var valueTemplateItem in JobLimitValueTemplateItems)
        {
            valueTemplateItem.UpperLowerValueChanged -= UpdateJobLimitRanges;
        }
        JobLimitValueTemplateItems.Clear();
    }

    #endregion JobLimitValueTemplateItems

    private static readonly IWhiteLabelService WhiteLabelService = Factory.Create<IWhiteLabelService>();

    #region JobLimitRanges
    private ImprovedObservableCollection<JobLimitRange> jobLimitRanges;
        
    public ImprovedObservableCollection<JobLimitRange> JobLimitRanges
    {
        get { return jobLimitRanges; }
        private set { SetValue(ref jobLimitRanges, value); }
    }

    /// <summary>
    /// A lifted comparison with a null template yields false, so this is true only with more than
    /// two template values.
    /// </summary>
    public bool? ShowLimitRanges => jobLimitTemplate?.TemplateValues?.Count > 2;
    
    /// <summary>
    /// Lays the ranges out as reversed lower ranges, then the best range, then the upper ranges.
    /// Positive ranges get a width share of 79 when lower values exist, or 89 otherwise. For
    /// example, with no lower values and uppers 1 and 3 followed by a last item, the ranges 1 and 2
    /// out of 3 give widths of about 29.7 and 59.3.
    /// </summary>
    private void InitializeJobLimitRanges()
    {
        List<JobLimitRange> lowerList = new List<JobLimitRange>();
        List<JobLimitRange> upperList = new List<JobLimitRange>();
        JobLimitRange bestRange = null;
        int rangeindex = 0;
        JobLimitValueTemplateItem previousTemplateItem = null;
        double allRanges = 0.0;
        foreach (var item in JobLimitValueTemplateItems)
        {
            if (rangeindex == 0)
            {   // upper (n ... 0)
                double range;
                if (HasLower)
                {
                  // The first item spans from its lower to its upper, for example -1 to 1 gives 2.
                  range = -item.Lower + item.Upper;
                }
                else
                {
                  range = item.Upper;
                }

                allRanges += range;
                bestRange = new JobLimitRange(item.Name, item.Color, range, 0.0);
            }
            else if (rangeindex == JobLimitValueTemplateItems.Count - 1)
            {   // Last 
                // The last item gets range -1, so the percentage pass skips it and leaves it at
                // the values given here.
                upperList.Add(new JobLimitRange(item.Name, item.Color, -1.0, 10.0));
                if (HasLower)
                {
                    lowerList.Add(new JobLimitRange(item.Name, item.Color, -1.0, 10.0));
                }
            }
            else
            {   // 1 .. n-1 
                // Middle items contribute only their step beyond the previous item, for example
                // upper 3 after 1 gives 2.
                double upper = item.Upper - (previousTemplateItem?.Upper ?? 0.0);
                allRanges += upper;
                upperList.Add(new JobLimitRange(item.Name, item.Color, upper, 0.0));
                if (HasLower)
                {
                    double lower = -item.Lower + (previousTemplateItem?.Lower ?? 0.0);
                    allRanges += lower;
                    lowerList.Add(new JobLimitRange(item.Name, item.Color, lower, 0.0));
                }
            }

            previousTemplateItem = item;
            rangeindex++;
        }

        // Lower items were collected from the centre outward; reversing places the outermost lower
        // range first, mirroring the upper side.
        lowerList.Reverse();

        ImprovedObservableCollection<JobLimitRange> TempJobLimitRanges = new ImprovedObservableCollection<JobLimitRange>(lowerList);
        TempJobLimitRanges.Add(bestRange);
        TempJobLimitRanges.AddRange(upperList);

        // percent
        foreach (JobLimitRange jobLimitRange in TempJobLimitRanges)
        {
            // Zero and negative ranges, including the last items' -1, keep the width they were
            // constructed with.
            if (jobLimitRange.Range > 0.0)
            {
                jobLimitRange.Width = jobLimitRange.Range / allRanges * (HasLower ? 79 : 89);
            }
        }

        JobLimitRanges = TempJobLimitRanges;
    }

    /// <summary>
    /// Bounds are recomputed before ranges so both reflect the edited value.
    /// </summary>
    private void UpdateJobLimitRanges(object sender, EventArgs e)
    {
        UpdateLimitMinMaxValues();
        InitializeJobLimitRanges();
    }

    #endregion

    #region StandardParameters

    public RamphastosViewModel ParametersViewModel
    {
        get { return parametersViewModel; }
        private set { SetValue(ref parametersViewModel, value); }
    }

    public bool HasParameters
    {
        // The empty placeholder counts as no parameters.
        get { return ParametersViewModel != null && ParametersViewModel.GetType() != typeof(SelratiaEmptyViewModel); }
    }

    private void InitializeParametersViewModel(AttributeType jobLimitAttributeType, JobAttributeSettings jobAttributeSettings)
    {
        // The configuration is looked up by the parent attribute's oid; when the type or its
        // parent is missing, the lookup uses Guid.Empty.
        JobAttributeConfiguration jobAttributeConfiguration = jobAttributeSettings?.GetConfiguration(jobLimitAttributeType?.ParameterParentAttributeType?.AttributeOid??Guid.Empty);

        if (jobAttributeConfiguration == null)
        {
            ParametersViewModel = new SelratiaEmptyViewModel();
            return;
        }

        AttributeParametersEditorViewModel attributeParametersEditorViewModel =
            attributeParameterViewModelFactory.Create(jobAttributeConfiguration.Parameters.GetType(), jobAttributeConfiguration.Parameters);
        // Parameters are shown here for reference, so the editor is set to disabled.
        attributeParametersEditorViewModel.AttributeParametersVisibility = GuiElementStateEnum.DISABLED;
        
        ParametersViewModel = attributeParametersEditorViewModel;
    }
    #endregion

    #region visibility

    /// <summary>
    /// Without visibility settings, every part below falls back to false or hidden.
    /// </summary>
    public bool ShowAllUiParts => jobVisibilitySettings?.ShowAllUiParts ?? false;
    public GuiElementStateEnum LimitActiveVisibility => jobVisibilitySettings?.JobVisibilityConditionSettings?.LimitActive ?? GuiElementStateEnum.HIDDEN;
    public GuiElementStateEnum LimitRangeVisibility => jobVisibilitySettings?.JobVisibilityConditionSettings?.LimitRange ?? GuiElementStateEnum.HIDDEN;
    public GuiElementStateEnum LimitPenaltyScoreVisibility => jobVisibilitySettings?.JobVisibilityConditionSettings?.LimitPenaltyScore ?? GuiElementStateEnum.HIDDEN;
    public GuiElementStateEnum AttributeSelectionVisibility => jobVisibilitySettings?.JobVisibilityAttributeSettings?.AttributeSelectionEnum ?? GuiElementStateEnum.HIDDEN;

    /// <summary>
    /// The visibility properties are computed and have no setters, so change notifications must be
    /// raised by hand after the settings are replaced.
    /// </summary>
    public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
    {
        jobVisibilitySettings = newJobVisibilitySettings;
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        OnPropertyChanged(nameof(LimitActiveVisibility));
        OnPropertyChanged(nameof(LimitRangeVisibility));
        OnPropertyChanged(nameof(LimitPenaltyScoreVisibility));
        OnPropertyChanged(nameof(AttributeSelectionVisibility));
        OnPropertyChanged(nameof(ShowAllUiParts));
    }
    #endregion
    
    #region editm ode
    public bool IsEditMode
    {
        get { return isEditMode; }
        internal set { SetValue(ref isEditMode, value); }
    }
    #endregion

    /// <summary>
    /// The label text is passed through the white-label service before display.
    /// </summary>
    public string ColorDisplayName => WhiteLabelService.Whiten(LiteralsResx.COLOR);
    private RamphastosViewModel parametersViewModel;
    private JobVisibilitySettings jobVisibilitySettings;
    private bool isEditMode;
}
