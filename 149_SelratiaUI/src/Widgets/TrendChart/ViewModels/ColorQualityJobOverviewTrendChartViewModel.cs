/*
 * Declares a trend chart view model for the color quality job overview widget, with all of its
 * behavior coming from the non-numeric trend chart base.
 */
using IColibriDataContextWidget = Selratia.Domain.Interfaces.Ui.IColibriDataContextWidget;
using IColorQualityJobOverviewTrendChartWidget = Selratia.Domain.Interfaces.Ui.Widgets.IColorQualityJobOverviewTrendChartWidget;
using IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid = Selratia.Domain.DataContext.DataSource.Interface.IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid;
using IObjectFactory = Selratia.Framework.DependencyInjection.IObjectFactory;

namespace Selratia.Ui.Widgets.TrendChart.ViewModels;

/// <summary>
/// The primary constructor hands the object factory straight to the base class, and the widget
/// interface is the only thing added here.
/// </summary>
public class ColorQualityJobOverviewTrendChartViewModel(IObjectFactory objectFactory) :
    NonNumericTrendChartViewModel(objectFactory), IColorQualityJobOverviewTrendChartWidget;
