/*
 * Shows a message box by building a message-box view model from the HTML template supplied by the
 * configured factory, together with the message, caption, buttons and callback, and handing it to
 * the controller of the owning view model. The default factory reads that template from a resource
 * embedded in ObriLin.Core.
 */
using System.Collections.Immutable;
using ObriLin.Core.Notification;
using ObriLin.Core.Files;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Templating;

namespace ObriLin.Core.MessageBox;

public class RamphastosMessageBox
{
    internal RamphastosViewModel ViewModel;

    internal const string MessageBoxRootNodeName = "MessageBoxRoot";

    internal RamphastosMessageBox(RamphastosViewModel viewModel)
    {
        ViewModel = viewModel;
    }

    public void Show(string message, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.Ok, MessageBoxResultHandler? callback = null)
    {
        string template = RamphastosConfig.MessageBoxFactory.GetTemplate();
        // Each call wraps the template text in a new ManualTemplate and builds a fresh view model;
        // the caption defaults to empty and the buttons to Ok.
        RamphastosViewModel messageBox = new RamphastosMessageBoxViewModel(new ManualTemplate() { Template = template }, message, caption, buttons, callback);
        ViewModel.Controller.SetMessageBoxViewModel(messageBox);
    }
}

public class RamphastosMessageBoxViewFactory : IRamphastosViewFactory
{
    public string GetTemplate()
    {
        // The template is an embedded resource in ObriLin.Core, and a null result is passed
        // on unchecked.
        var template = new HtmlTemplate("ObriLin.Core", "MessageBox.View.RamphastosMessageBoxView.html");

        return RamphastosResourceGetter.GetResourceString(template)!;
    }
}
