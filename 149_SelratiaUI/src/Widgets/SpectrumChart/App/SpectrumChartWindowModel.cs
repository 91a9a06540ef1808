/*
 * Window model whose Initialize builds a SpectrumChartViewModel through the object factory given
 * to its constructor. It then makes that view model the root view model and sets the window title.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectrumChart.App
{
    public class SpectrumChartWindowModel : RamphastosWindowModel
    {
        private readonly IObjectFactory objectFactory;
        public SpectrumChartWindowModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }
        protected override void Initialize()
        {
            var viewModel = objectFactory.Create<SpectrumChartViewModel>();
            RootViewModel = viewModel;
            WindowTitle = "SpectrumChart";
        }
    }
}
