/*
 * Sets up the spectral data widget by loading its stylesheet and pairing
 * SpectralDataWidgetViewModel with SpectralDataWidgetView as its data template.
 */
using Selratia.Ui.Widgets.SpectralData.ViewModels;
using Selratia.Ui.Widgets.SpectralData.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectralData.App
{
    public class SpectralDataWidgetModule : RamphastosModule
    {
        protected override void Configure()
        {
            //Files
            LoadCssFile("Colibri.Ui", "Widgets/SpectralData/Style/spectralDataWidget.css");

            //DataTemplates
            DataTemplateManager.RegisterDataTemplate<SpectralDataWidgetViewModel, SpectralDataWidgetView>();
        }
    }
}
