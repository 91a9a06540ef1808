/*
 * Supplies a message box's HTML template by asking RamphastosResourceGetter for the resource named
 * by an HtmlTemplate built from two fixed strings, passing null as the second argument.
 */
using ObriLin.Core;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Files;

namespace Selratia.Ui.CustomMessageBox
{
    class CustomMessageBoxFactory : IRamphastosViewFactory
    {
        public string GetTemplate()
        {
            return RamphastosResourceGetter.GetResourceString(new HtmlTemplate("Colibri.Ui", "CustomMessageBox.Views.ColibriMessageBox.html"), null);
        }
    }
}
