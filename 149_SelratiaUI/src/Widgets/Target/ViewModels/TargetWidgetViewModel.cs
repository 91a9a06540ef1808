/*
 * Presents one target widget in one of two modes, chosen once in Initialize: a single-target view
 * or a strip comparison chart. Both child view models come in through the constructor, and
 * Initialize must run after Context and DataSource are set because it reads both. In single mode
 * only SingleTarget is initialized and the chart never gets a context. In chart mode the chart
 * receives this widget's context and settings, and GetSettings returns whatever the chart holds.
 */
using System;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Ui.Widgets.TargetStripComparisonChart.ViewModels;

namespace Selratia.Ui.Widgets.Target.ViewModels;

public class TargetWidgetViewModel
    : DataContextWidgetViewModel<Guid, IHasTargetSequenceConditionsLimitPassed>
        , ITargetWidget
{
    private TargetStripComparisonChartViewModel targetStripComparisonChartViewModel;
    private SingleTargetWidgetViewModel singleTarget;

    public TargetWidgetViewModel(
        TargetStripComparisonChartViewModel targetStripComparisonChartViewModel,
        SingleTargetWidgetViewModel singleTargetWidgetViewModel
        )
    {
        SingleTarget = singleTargetWidgetViewModel;
        TargetStripComparisonChartViewModel = targetStripComparisonChartViewModel;
    }
    public TargetStripComparisonChartViewModel TargetStripComparisonChartViewModel
    {
        get => targetStripComparisonChartViewModel;
        private set => SetValue(ref targetStripComparisonChartViewModel, value);
    }
    public SingleTargetWidgetViewModel SingleTarget
    {
        get => singleTarget;
        private set => SetValue(ref singleTarget, value);
    }

    private bool isSingleTarget;
    public bool IsSingleTarget
    {
        get => isSingleTarget;
        set => SetValue(ref isSingleTarget, value);
    }

    /// <summary>
    /// Only the chart view model is disposed here, even in single mode where it was never
    /// initialized.
    /// </summary>
    public override void Dispose()
    {
        TargetStripComparisonChartViewModel.Dispose();
    }

    /// <summary>
    /// The test needs both conditions: a context that is not a ColibriDataContext with an
    /// IDataSource yields false, whatever the actual data source is.
    /// </summary>
    private bool IsAJobOverViewDataSource()
    {
        var result = false;

        if (Context is ColibriDataContext<Guid, IDataSource> colibriDataContext &&
            colibriDataContext.DataSource is Domain.DataContext.ColorQualityDataContext.DataSource.JobOverviewDataSource)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// A job overview data source always uses chart mode. Otherwise single mode needs exactly one
    /// target job measurement: 1 gives single, 0 or 3 give chart, and a null list makes the
    /// comparison null == 1, which is false, so it gives chart.
    /// </summary>
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        if (IsAJobOverViewDataSource())
        {
            IsSingleTarget = false;
        }
        else
        {
            IsSingleTarget = DataSource.TargetJobMeasurements?.Count == 1;
        }

        // Returning early leaves the chart without a context or settings, so chart members must
        // not be relied on in single mode.
        if (IsSingleTarget)
        {
            SingleTarget.Initialize();
            return;
        }

        TargetStripComparisonChartViewModel.SetContext(Context, DataSource as IHasStripComparisonChartAndOidListAndDefaultConditionOid);
        TargetStripComparisonChartViewModel.Initialize(widgetSettings);
    }

    /// <summary>
    /// Single mode has no settings to keep, so null is returned; in chart mode the chart's settings
    /// model is returned as is.
    /// </summary>
    public override IWidgetSettingsModel GetSettings()
    {
        if (IsSingleTarget)
        {
            return null;
        }

        return TargetStripComparisonChartViewModel.GetSettings();
    }

    public override string Title => LiteralsResx.TARGET;
}
