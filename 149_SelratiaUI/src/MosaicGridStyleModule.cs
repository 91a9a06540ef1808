/*
 * Loads the mosaic grid stylesheet whose location MosaicModule declares.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class MosaicGridStyleModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile(MosaicModule.MosaicGridCssFile);
    }
}
