/*
 * Plain data for one strip comparison patch: color, Guid, tooltip and generated name.
 */
using System;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class StripComparisonPatch
{
	public String Color;
	public Guid Oid;
	public String Tooltip;
	public String GeneratedName;
}
