/*
 * Application model whose Initialize sets the default window to a SpectrumChartWindowModel created
 * through the base class's ObjectFactory.
 */
using Selratia.Framework.DependencyInjection;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectrumChart.App
{
    public class SpectrumChartApplicationModel : SelratiaApplicationModel
    {
        public SpectrumChartApplicationModel(IObjectFactory objectFactory) : base(objectFactory)
        {
        }

        public override void Initialize()
        {
            DefaultWindowModel = ObjectFactory.Create<SpectrumChartWindowModel>();
        }
    }
}
