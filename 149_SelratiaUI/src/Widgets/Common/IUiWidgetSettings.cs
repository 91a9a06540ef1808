/*
 * Settable widget layout values: aspect ratio bounds, minimum width, transition duration, legend
 * width and a flag for showing the legend.
 */
namespace Selratia.Ui.Widgets.Common;

public interface IUiWidgetSettings
{
    double MinimalAspectRatio { get; set; }
    double MaximalAspectRatio { get; set; }
    double MinimalWidth { get; set; }
    int TransitionDuration { get; set; }
    int LegendWidth { get; set; }
    bool Legend { get; set; }
}
