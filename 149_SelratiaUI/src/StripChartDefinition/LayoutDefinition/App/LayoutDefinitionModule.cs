/*
 * Loads the layout-definition stylesheet and maps LayoutDefinitionViewModel to
 * LayoutDefinitionView as a data template, so the framework can render that view model.
 */
using Selratia.Ui.StripChartDefinition.LayoutDefinition.ViewModels;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.Views;
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.LayoutDefinition.App;

public class LayoutDefinitionModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "StripChartDefinition/LayoutDefinition/Style/layoutDefinition.css");
        DataTemplateManager.RegisterDataTemplate<LayoutDefinitionViewModel, LayoutDefinitionView>();
    }
}
