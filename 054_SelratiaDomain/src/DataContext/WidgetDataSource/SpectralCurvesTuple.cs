/*
 * Groups a spectral curve collection with a minimum and maximum value, each set once from the
 * primary constructor.
 */
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Domain.Interfaces.Ui.Widgets;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class SpectralCurvesTuple(ImprovedObservableCollection<ISpectralCurve> curves, double minValue, double maxValue)
{
	public readonly ImprovedObservableCollection<ISpectralCurve> Curves = curves;

	public readonly double MinValue = minValue;
	public readonly double MaxValue = maxValue;
}
