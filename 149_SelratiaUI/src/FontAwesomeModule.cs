/*
 * Loads the Font Awesome icon stylesheet bundled in Selratia.Ui.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class FontAwesomeModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Selratia.Ui", "style/fonts/fontawesome/css/all.min.css");
    }
}
