/*
 * Builds a read-only grid that summarizes color limits for a color quality, with one row per
 * condition and target measurement and one column per limit attribute type in use. Initialize,
 * Update, UpdateSettings and OnSelect store any new input and then rebuild through
 * UpdateSummaryGrid, which replaces both the row collection and GridViewModel. Row values come
 * from the color quality service's combined target and job limits under the settings' limit
 * preference. Cell band colors come from the settings' limit template with their last component
 * set to 0.5. HasTargetsDefined and HasLimitsDefined tell the view whether there is anything to
 * show.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.Interfaces.Tabs.Limit;
using Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit.LimitSummary;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Tabs;

public class LimitsSummaryTabViewModel : ColibriViewModel, ILimitTabViewModel
{
    private readonly IColorQualityService colorQualityService;
    /// <summary>
    /// Rows bound to the current grid; ClearSummaryGrid swaps in a new instance on every rebuild,
    /// so this reference must not be cached elsewhere.
    /// </summary>
    private ImprovedObservableCollection<LimitSummaryUiModel> limitSummaryModels;
    private ColorQuality colorQuality;
    private JobSettings colorQualitySettings;
    private GenericGridViewModel<LimitSummaryUiModel> gridViewModel;
    private bool hasTargetsDefined;
    private bool hasLimitsDefined;

    public LimitsSummaryTabViewModel(IColorQualityService colorQualityService)
    {
        this.colorQualityService = colorQualityService;
        this.limitSummaryModels = new ImprovedObservableCollection<LimitSummaryUiModel>();

        // Gives the view an empty, column-less grid to bind to before Initialize supplies any
        // data.
        this.GridViewModel = new GenericGridViewModel<LimitSummaryUiModel>(new GridOptions<LimitSummaryUiModel>(new ObservableCollection<ColumnDefiniton>(), this.limitSummaryModels));
    }

    /// <summary>
    /// Empty until settings arrive through Initialize or UpdateSettings; raised manually by both,
    /// since it is a computed property.
    /// </summary>
    public string ColorQualityLimitPreference => colorQualitySettings?.TemplateData.GetLimitPreference().DisplayName ?? string.Empty;

    public GenericGridViewModel<LimitSummaryUiModel> GridViewModel
    {
        get => this.gridViewModel;
        private set => this.SetValue(ref this.gridViewModel, value);
    }

    /// <summary>
    /// Must run, or Update must run, before OnSelect or UpdateSettings, because UpdateSummaryGrid
    /// dereferences colorQuality without a null check.
    /// </summary>
    public void Initialize(ColorQuality aColorQuality)
    {
        Check.ArgumentNullCheck(aColorQuality, nameof(aColorQuality), nameof(Initialize));
        this.colorQuality = aColorQuality;
        this.colorQualitySettings = aColorQuality?.Settings;
        this.OnPropertyChanged(nameof(ColorQualityLimitPreference));

        this.UpdateSummaryGrid();
    }

    /// <summary>
    /// Leaves the stored settings unchanged and therefore does not raise
    /// ColorQualityLimitPreference.
    /// </summary>
    public void Update(ColorQuality aColorQuality)
    {
        Check.ArgumentNullCheck(aColorQuality, nameof(aColorQuality), nameof(Update));
        this.colorQuality = aColorQuality;
        this.UpdateSummaryGrid();
    }

    public void UpdateSettings(JobSettings newColorQualitySettings)
    {
        Check.ArgumentNullCheck(newColorQualitySettings, nameof(newColorQualitySettings), nameof(UpdateSettings));
        this.colorQualitySettings = newColorQualitySettings;
        this.OnPropertyChanged(nameof(ColorQualityLimitPreference));
        this.UpdateSummaryGrid();
    }

    public void OnSelect()
    {
        this.UpdateSummaryGrid();
    }

    /// <summary>
    /// Clears first, so when the target has no measurements the grid the view shows is emptied and
    /// no new view model is created.
    /// </summary>
    private void UpdateSummaryGrid()
    {
        this.ClearSummaryGrid();
        if (this.colorQuality.Target?.Measurements is null || this.colorQuality.Target.Measurements.Count == 0)
        {
            this.HasTargetsDefined = false;
            return;
        }
        // Reset here so that GenerateColumnDefinitions, which only ever sets it to true, decides
        // its value for this rebuild.
        this.HasLimitsDefined = false;

        var columnDefinitions = this.GenerateColumnDefinitions();
        // Rows must exist before the check below, which inspects their CMYK fields to decide which
        // columns to keep.
        this.CreateGridData();

        // A single row without CMYK print metadata removes both the classification and position
        // columns for the whole grid.
        if (this.limitSummaryModels.Any(l => l.TargetClassification is null || l.TargetPosition is null))
            this.RemoveCmykRelatedColumnDefinitions(columnDefinitions);

        // Assigning a new view model raises a change notification, so the view rebinds to the new
        // columns and rows.
        this.GridViewModel = this.CreateSummaryGridViewModel(columnDefinitions);
        this.HasTargetsDefined = true;
    }

    private GenericGridViewModel<LimitSummaryUiModel> CreateSummaryGridViewModel(ObservableCollection<ColumnDefiniton> columnDefinitions)
    {
        var viewModel = new GenericGridViewModel<LimitSummaryUiModel>(new GridOptions<LimitSummaryUiModel>(columnDefinitions, this.limitSummaryModels))
        {
            Options =
            {
                enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                enableRowHeaderSelection = false
            },
        };

        viewModel.TriggerOptionsChanged();
        return viewModel;
    }

    private ObservableCollection<ColumnDefiniton> GenerateColumnDefinitions()
    {
        // Five fixed columns pinned to the left, followed by one column per limit type. The
        // Condition column is visible only when there is more than one condition.
        var columnDefinitions = new ObservableCollection<ColumnDefiniton>
        {
            new()
            {
                name = "ColorPreview",
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                displayName = LiteralsResx.ColorPreview,
                maxWidth = 32,
                minWidth = 32,
                pinnedLeft = true,
                enableSorting = false,
                enableColumnMenu = false
            },
            new()
            {
                name = "TargetName",
                displayName = LiteralsResx.TargetName,
                width = "120",
                enablePinning = true,
                pinnedLeft = true,
                enableColumnMenu = false
            },
            new()
            {
                name = "TargetClassification",
                displayName = LiteralsResx.TargetClassification,
                width = "90",
                enablePinning = true,
                pinnedLeft = true,
                enableColumnMenu = false
            },
            new()
            {
                name = "TargetPosition",
                displayName = LiteralsResx.TargetPosition,
                width = "70",
                enablePinning = true,
                pinnedLeft = true,
                enableColumnMenu = false
            },
            new()
            {
                name = "Condition",
                displayName = LiteralsResx.Condition,
                minWidth = 120,
                width = "120",
                pinnedLeft = true,
                enableColumnMenu = false,
                visible = this.colorQuality.Conditions.Count > 1
            }
        };

        // HasLimitsDefined becomes true only when the service reports at least one limit type in
        // use.
        var usedLimits = this.colorQualityService.GetAllAttributeLimitTypesInUse(this.colorQuality).ToList();
        if (usedLimits.Any())
            this.HasLimitsDefined = true;

        foreach (var limit in usedLimits)
        {
            // The name "Properties.{oid}" binds to the row's Properties dictionary, which
            // CreateGridData keys by the same AttributeTypeOid. Types without a value for a row
            // leave that cell empty.
            columnDefinitions.Add(new ColumnDefiniton
                                  {
                                      name = $"Properties.{limit.AttributeTypeOid.ToString()}",
                                      cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/limitSummaryCell.html",
                                      displayName = limit.DisplayName,
                                      minWidth = 125,
                                      enableColumnMenu = false
                                  });

        }

        return columnDefinitions;
    }

    private void RemoveCmykRelatedColumnDefinitions(ObservableCollection<ColumnDefiniton> columnDefinitions)
    {
        foreach (var column in columnDefinitions.Where(cd => cd.name.Equals("TargetClassification") || cd.name.Equals("TargetPosition")).ToList())
            columnDefinitions.Remove(column);
    }

    private void CreateGridData()
    {
        var newLimitSummaryModels = new List<LimitSummaryUiModel>();
        // Rows are grouped by condition, in measurement order. For example, 2 conditions and 3
        // measurements give 6 rows: the three measurements under the first condition, then the
        // same three under the second.
        foreach (var condition in this.colorQuality.Conditions)
        {
            foreach (var measurement in this.colorQuality.Target.Measurements)
            {
                var targetLimits = this.colorQualityService.GetTargetAndJobLimits(this.colorQualitySettings.TemplateData.GetLimitPreference(), condition, measurement);
                // Distinct identifiers sorted by display name, so each row's Properties are added
                // in alphabetical order with one entry per attribute type.
                var orderedLimitIdentifiers = targetLimits.Select(t => LimitIdentifier.FromAttributeType(t.AttributeTypeOid)).Distinct().OrderBy(a => a.DisplayName).ToList();

                var cmykMetaData = measurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();

                var uiLimitSummaryModel = new LimitSummaryUiModel(
                    measurement.ColorPreview,
                    measurement.Name,
                    condition.Name,
                    targetClassification: cmykMetaData?.GenericDisplayName,
                    targetPosition: cmykMetaData?.Coordinates
                );
                foreach (var orderedLimitIdentifier in orderedLimitIdentifiers)
                {
                    // When the target and the job both supply a limit for the same attribute type,
                    // the first one in the service's result is used.
                    var limit = targetLimits.FirstOrDefault(l => l.AttributeTypeOid == orderedLimitIdentifier.AttributeTypeOid);
                    if (limit is null)
                        continue;

                    var uiLimitSummaryItemModel = this.CreateLimitSummaryItemModel(limit);
                    uiLimitSummaryModel.Properties.Add(orderedLimitIdentifier.AttributeTypeOid, uiLimitSummaryItemModel);
                }

                newLimitSummaryModels.Add(uiLimitSummaryModel);
            }
        }

        this.limitSummaryModels.AddRange(newLimitSummaryModels);
    }

    /// <summary>
    /// Produces the cells in display order: additional limit values in reverse, then two cells
    /// built from UpperLimitValue, colored by BelowUpperLimitIndex and AboveUpperLimitIndex.
    /// </summary>
    private LimitSummaryItemModel CreateLimitSummaryItemModel(IJobLimit limit)
    {
        Check.ArgumentNullCheck(limit, nameof(limit), nameof(CreateLimitSummaryItemModel));

        var limits = new List<LimitCell>();
        limits.AddRange(limit.GetAdditionalLimitValues().Select(l => new LimitCell(l.Value, CreateTransparentLimitColor(l.Index))).Reverse().ToList());

        var upperCell = new LimitCell(limit.UpperLimitValue, CreateTransparentLimitColor(limit.BelowUpperLimitIndex));
        var lowerCell = new LimitCell(limit.UpperLimitValue, CreateTransparentLimitColor(limit.AboveUpperLimitIndex));

        limits.Add(upperCell);
        limits.Add(lowerCell);

        return new LimitSummaryItemModel(limits);
    }

    /// <summary>
    /// Expects a color string ending in ")" and replaces its last comma-separated component. For
    /// example, "rgba(255,0,0,1)" becomes "rgba(255,0,0" plus ",0.5)", giving "rgba(255,0,0,0.5)".
    /// </summary>
    private string CreateTransparentLimitColor(int index)
    {
        var colorValue = this.colorQualitySettings?.LimitTemplate.GetByIndex(index).Color;
        Check.NullCheck(colorValue, nameof(colorValue), nameof(CreateTransparentLimitColor));

        var splitValues = colorValue.Substring(0, colorValue.Length - 1).Split(',');
        // Invariant culture keeps the decimal point, so cultures that use a comma cannot add an
        // extra component.
        splitValues[^1] = 0.5.ToString(CultureInfo.InvariantCulture);
        return $"{string.Join(",", splitValues)})";
    }

    private void ClearSummaryGrid()
    {
        // The old collection is still bound to the current GridViewModel, so clearing it after the
        // swap empties the displayed grid, while the new instance is filled for the next view
        // model.
        var oldLimitModels = this.limitSummaryModels;
        this.limitSummaryModels = new ImprovedObservableCollection<LimitSummaryUiModel>();
        oldLimitModels.Clear();
    }

    public bool HasTargetsDefined
    {
        get => this.hasTargetsDefined;
        private set => this.SetValue(ref this.hasTargetsDefined, value);
    }

    public bool HasLimitsDefined
    {
        get => this.hasLimitsDefined;
        private set => this.SetValue(ref this.hasLimitsDefined, value);
    }
}
