/*
 * Module whose configuration imports four sub-modules: ImportExportModuleSub,
 * QcJobConversionModule, ClassicBrandConversionModule and SubConversionModule, in that order.
 */
using Selratia.Ui.ConversionTools.ClassicBrandConversion.App;
using Selratia.Ui.ConversionTools.QcJobConversion.App;
using Selratia.Ui.ImportExport.Parent.App;
using ObriLin.Core;

namespace Selratia.Ui.ConversionTools.Parent.App;

public class ConversionModule : RamphastosModule
{
    protected override void Configure()
    {
        Import(new ImportExportModuleSub());
        Import(new QcJobConversionModule());
        Import(new ClassicBrandConversionModule());
        Import(new SubConversionModule());
    }
}
