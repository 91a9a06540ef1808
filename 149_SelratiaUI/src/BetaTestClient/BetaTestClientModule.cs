/*
 * Configures the beta test client module by loading its stylesheet from the Colibri.Ui resources
 * and registering the view that renders its view model.
 */
using Selratia.Ui.BetaTestClient.ViewModels;
using Selratia.Ui.BetaTestClient.Views;
using ObriLin.Core;

namespace Selratia.Ui.BetaTestClient;

public class BetaTestClientModule : RamphastosModule
{
    protected override void Configure()
    {
        base.LoadCssFile(
            "Colibri.Ui",
            "BetaTestClient/style/betaTestClientStyle.css");

        base.DataTemplateManager.RegisterDataTemplate<BetaTestClientViewModel, BetaTestClientView>();
    }
}
