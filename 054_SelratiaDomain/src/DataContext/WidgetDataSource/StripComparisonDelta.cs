/*
 * Plain data for one labeled, colored delta in a strip comparison. Value may be null.
 */
using System;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class StripComparisonDelta
{
	public String Label;
	public String Color;
	public Double? Value;
	public StripComparisonDeltaTypeEnum Type;
}
