/*
 * On configuration, registers the data template pairing ConversionViewModel with ConversionView
 * and loads the conversion stylesheet from the Selratia.Ui resources.
 */
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.ConversionTools.Parent.Views;
using ObriLin.Core;

namespace Selratia.Ui.ConversionTools.Parent.App;

public class SubConversionModule : RamphastosModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<ConversionViewModel, ConversionView>();

        LoadCssFile("Selratia.Ui", @"ConversionTools/Parent/style/conversionStyle.css");
    }
}
