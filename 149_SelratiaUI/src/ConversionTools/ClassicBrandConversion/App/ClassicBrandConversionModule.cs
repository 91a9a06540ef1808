/*
 * Registers the classic brand conversion view as the template for its view model and loads that
 * tool's stylesheet when the module is configured.
 */
using Selratia.Ui.ConversionTools.ClassicBrandConversion.ViewModels;
using Selratia.Ui.ConversionTools.ClassicBrandConversion.Views;
using ObriLin.Core;

namespace Selratia.Ui.ConversionTools.ClassicBrandConversion.App;

public class ClassicBrandConversionModule : RamphastosModule
{
    protected override void Configure()
    {
        //Register ViewModel<->View couplings
        DataTemplateManager.RegisterDataTemplate<ClassicBrandConversionViewModel, ClassicBrandConversionView>();
        //Register CSS file
        LoadCssFile("Colibri.Ui", "ConversionTools/ClassicBrandConversion/style/brandConversionStyle.css");
    }
}
