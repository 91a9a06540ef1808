/*
 * Configures the classic main UI module: it imports MainModule, built through the service
 * locator's object factory, and maps ClassicMainViewModel to ClassicMainView.
 */
using Selratia.Ui.ClassicMain.ViewModels;
using Selratia.Ui.ClassicMain.Views;
using Selratia.Ui.Main;
using ObriLin.Core;

namespace Selratia.Ui.ClassicMain.App;

using ObriLin.Core;

public class ClassicMainModule : RamphastosModule
{
    protected override void Configure()
    {
        Import(Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<MainModule>());
        DataTemplateManager.RegisterDataTemplate<ClassicMainViewModel, ClassicMainView>();
    }
}
