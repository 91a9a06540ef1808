/*
 * The black process color version of the 2D CIE L*a*b* chart, which only supplies the black title
 * and the black color index to the shared process color logic.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.CieLab2DChart.ViewModels
{
    public class
        CieLab2DBlackChartViewModel : AbstractProcessColorCieLab2DChartViewModel, ICieLab2DBlackChartWidget
    {
        public CieLab2DBlackChartViewModel(IObjectFactory objectFactory) : base(objectFactory)
        {
        }

        protected override string TitleBase() => LiteralsResx.CieLab2dBlack;

        protected override ProcessColorIndex GetProcessColorIndex() => ProcessColorIndex.Black;
    }
}
