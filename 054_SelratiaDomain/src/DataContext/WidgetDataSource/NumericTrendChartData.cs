/*
 * Holds a named numeric trend chart as a map from Guid to a curve paired with its limit section
 * group.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Produce.Cq.Entities.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class NumericTrendChartData
{
	public NumericTrendChartData()
	{
		Name = "";
		Data = new Dictionary<Guid, CurveAndLimit>();
	}

	public string Name { get; set; }

	public Dictionary<Guid, CurveAndLimit> Data { get; set; }

	/// <summary>
	/// An immutable pair. Nothing here rejects a null limit group, so readers of
	/// LimitInnerSectionGroup should allow for null.
	/// </summary>
	public class CurveAndLimit(TrendCurve curve, LimitInnerSectionGroup optionalLimitInnerSectionGroup)
	{
		public TrendCurve Curve { get; } = curve;
		public LimitInnerSectionGroup LimitInnerSectionGroup { get; } = optionalLimitInnerSectionGroup;
	}
}
