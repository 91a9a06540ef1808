/*
 * Configures the color quality summary widget module by loading the widget's CSS stylesheet and
 * then registering ColorQualitySummaryView as the data template for ColorQualitySummaryViewModel.
 */
using Selratia.Ui.Widgets.ColorQualitySummary.ViewModels;
using Selratia.Ui.Widgets.ColorQualitySummary.Views;
using ObriLin.Core;
using System.Runtime.CompilerServices;

namespace Selratia.Ui.Widgets.ColorQualitySummary.App;

public class ColorQualitySummaryModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadFiles();
        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        LoadCssFile("Colibri.Ui", "Widgets/ColorQualitySummary/Style/colorqualitysummary.css");
    }

    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<ColorQualitySummaryViewModel, ColorQualitySummaryView>();
    }
}
