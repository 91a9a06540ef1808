/*
 * Loads the CIE Lab definition stylesheet and binds its view model to its view, so the dialog is
 * styled and can be displayed.
 */
using Selratia.Ui.CieLabDefinition.ViewModels;
using Selratia.Ui.CieLabDefinition.Views;
using ObriLin.Core;

namespace Selratia.Ui.CieLabDefinition.App;

public class CieLabDefinitionModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "CieLabDefinition/Style/cieLabDefinition.css");
        DataTemplateManager.RegisterDataTemplate<CieLabDefinitionViewModel, CieLabDefinitionView>();
    }
}
