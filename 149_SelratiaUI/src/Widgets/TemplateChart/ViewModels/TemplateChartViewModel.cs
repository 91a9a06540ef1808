/*
 * Holds the bindable settings of the template chart widget: a settings object, a legend flag, the
 * aspect ratio bounds, the minimal width, the legend width and the transition duration. Every
 * setter goes through SetValue with the property name, so bound views receive change
 * notifications.
 */
using Selratia.Ui.Widgets.Common;
using Selratia.Ui.Widgets.Common.ViewModels;

namespace Selratia.Ui.Widgets.TemplateChart.ViewModels;

public class TemplateChartViewModel : WidgetViewModel, IUiWidgetSettings
{
    /// <summary>
    /// Starts as a fresh instance; TemplateChartWindowModel replaces it right after creating the
    /// view model.
    /// </summary>
    private TemplateChartSettings templateChartSettings = new();
    private bool legend;
    private double minimalAspectRatio;
    private double maximalAspectRatio;
    private double minimalWidth;
    private int legendWidth;
    private int transitionDuration;

    /// <summary>
    /// Defaults are assigned through the property setters, so they pass through SetValue like later
    /// changes. Legend stays false, and the aspect ratio range starts at 1.0 to 3.5.
    /// </summary>
    public TemplateChartViewModel()
    {
        MaximalAspectRatio = 3.5;
        MinimalAspectRatio = 1.0;
        MinimalWidth = 300.0;
        LegendWidth = 100;
        TransitionDuration = 250;
    }

    public TemplateChartSettings TemplateChartSettings
    {
        get => templateChartSettings;
        set => SetValue(ref templateChartSettings, value, nameof(TemplateChartSettings));
    }

    public bool Legend
    {
        get => legend;
        set => SetValue(ref legend, value, nameof(Legend));
    }

    public double MinimalAspectRatio
    {
        get => minimalAspectRatio;
        set => SetValue(ref minimalAspectRatio, value, nameof(MinimalAspectRatio));
    }

    public double MaximalAspectRatio
    {
        get => maximalAspectRatio;
        set => SetValue(ref maximalAspectRatio, value, nameof(MaximalAspectRatio));
    }

    public double MinimalWidth
    {
        get => minimalWidth;
        set => SetValue(ref minimalWidth, value, nameof(MinimalWidth));
    }

    public int LegendWidth
    {
        get => legendWidth;
        set => SetValue(ref legendWidth, value, nameof(LegendWidth));
    }

    public int TransitionDuration
    {
        get => transitionDuration;
        set => SetValue(ref transitionDuration, value, nameof(TransitionDuration));
    }
}
