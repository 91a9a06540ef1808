/*
 * Data for a trend chart of non-numeric values: a name, curves, a limit section group and a flag
 * for no limits.
 */
using Selratia.Domain.Computation;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class NonNumericTrendChartData
{
	public NonNumericTrendChartData()
	{
		Name = "";
		Curves = [];
		// The default limits are a single inner section built from 3, -3 and 0.
		LimitInnerSectionGroup = new LimitInnerSectionGroup([new LimitInnerSection(3, -3, 0)]);
		NoLimits = false;
	}

	public string Name { get; set; }
	public IList<TrendCurve> Curves { get; set; }
	public LimitInnerSectionGroup LimitInnerSectionGroup { get; set; }
	public bool NoLimits { get; set; }
}
