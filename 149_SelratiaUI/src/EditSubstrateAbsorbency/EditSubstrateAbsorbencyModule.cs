/*
 * Configures the substrate absorbency editing feature: it loads its stylesheet from "Colibri.Ui"
 * and maps EditSubstrateAbsorbencyViewModel to the view that renders it.
 */
using Selratia.Ui.EditSubstrateAbsorbency.ViewModels;
using Selratia.Ui.EditSubstrateAbsorbency.Views;
using ObriLin.Core;

namespace Selratia.Ui.EditSubstrateAbsorbency;

public class EditSubstrateAbsorbencyModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "EditSubstrateAbsorbency/style/substrateAbsorbencyStyle.css");

        DataTemplateManager.RegisterDataTemplate<EditSubstrateAbsorbencyViewModel, EditSubstrateAbsorbencyView>();
    }
}
