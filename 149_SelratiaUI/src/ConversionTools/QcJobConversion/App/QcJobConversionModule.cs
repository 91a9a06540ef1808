/*
 * Registers the QC job conversion module: pairs its view model with its view for data templating
 * and loads the module's stylesheet from the Selratia.Ui resources.
 */
using Selratia.Ui.ConversionTools.QcJobConversion.ViewModels;
using Selratia.Ui.ConversionTools.QcJobConversion.Views;
using ObriLin.Core;

namespace Selratia.Ui.ConversionTools.QcJobConversion.App;

public class QcJobConversionModule : RamphastosModule
{
    protected override void Configure()
    {
        this.DataTemplateManager.RegisterDataTemplate<QcJobConversionViewModel, QcJobConversionView>();

        LoadCssFile("Selratia.Ui", "ConversionTools/QcJobConversion/style/qcConversionStyle.css");
    }
}
