/*
 * Module setup whose Configure loads the module's stylesheet, found by relative path in its own
 * assembly, and registers LimitCreationView as the template for LimitCreationViewModel.
 */
using Selratia.Ui.LimitCreation.ViewModels;
using Selratia.Ui.LimitCreation.Views;
using ObriLin.Core;

namespace Selratia.Ui.LimitCreation.App;

public class LimitCreationModule : RamphastosModule
{
    private const string RelativeCssFile = "LimitCreation/Style/limitCreation.css";

    protected override void Configure()
    {
        LoadCssFile(GetType().Assembly.GetName().Name, RelativeCssFile);

        DataTemplateManager.RegisterDataTemplate<LimitCreationViewModel, LimitCreationView>();
    }
}
