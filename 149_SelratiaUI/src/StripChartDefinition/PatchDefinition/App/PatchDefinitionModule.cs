/*
 * Registers the patch definition UI with the module framework. Configure loads the stylesheet,
 * then maps each of three view models to its view, so the data template manager can pick the view
 * for whichever view model is bound.
 */
using Selratia.Ui.StripChartDefinition.PatchDefinition.ViewModels;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Views;
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition.App;

public class PatchDefinitionModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "StripChartDefinition/PatchDefinition/Style/patchDefinition.css");

        DataTemplateManager.RegisterDataTemplate<PatchDefinitionViewModel, PatchDefinitionView>();

        // should also work without registration but causes hot reload issues with exchange assemblies without it
        DataTemplateManager.RegisterDataTemplate<InkDefinitionViewModel, InkDefinitionView>();
        DataTemplateManager.RegisterDataTemplate<OptionalPatchDefinitionViewModel, OptionalPatchDefinitionView>();
    }
}
