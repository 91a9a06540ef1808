using Selratia.Ui.Widgets.SimpleErrorMessage.ViewModels;
using Selratia.Ui.Widgets.SimpleErrorMessage.Views;
using ObriLin.Core;

namespace Selratia.Ui;

public class EmptyModule : RamphastosModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<SelratiaEmptyViewModel, SelratiaEmptyView>();
        // Registers the base ColibriViewModel type itself against the empty view, so it renders
        // as a blank placeholder.
        DataTemplateManager.RegisterDataTemplate<ColibriViewModel, SelratiaEmptyView>();
        DataTemplateManager.RegisterDataTemplate<SimpleErrorMessageViewModel, SimpleErrorMessageView>();
    }
}
