/*
 * One strip comparison row: a target and a sample patch, a selection flag, two sort keys, and
 * deltas.
 */
using Selratia.Domain.Abstractions.Notification;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class StripComparisonElement : NotifyingObject
{
	public StripComparisonPatch Target;
	public StripComparisonPatch Sample;

	public bool Selected;

	private List<StripComparisonDelta> deltas;
	/// <summary>
	/// The list is created on first read and then reused.
	/// </summary>
	public List<StripComparisonDelta> Deltas => deltas ?? (deltas = new List<StripComparisonDelta>());

	public int GroupSortId;
	public int MeasurementSortId;
}
