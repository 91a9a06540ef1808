/*
 * Adds the color preview stylesheet from the Selratia.Ui resources.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class ColorPreviewStyleModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Selratia.Ui", "style/utilities/colorPreview.css");
    }
}
