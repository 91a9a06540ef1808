/*
 * Guid-keyed data-context widget holding two observable collections, one of curves and one of
 * deviation curves.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

public interface ISpectrumChartWidget : IColibriDataContextWidget<System.Guid, IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid>
{
    ImprovedObservableCollection<ISpectralCurve> Curves { get; }
    ImprovedObservableCollection<ISpectralCurve> DeviationCurves { get; }
}
