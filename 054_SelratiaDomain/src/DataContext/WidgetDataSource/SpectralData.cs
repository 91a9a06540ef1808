/*
 * Holds one spectrum's values keyed by integer label, along with its name, angle, step, range and
 * measurement Guid. It derives label and display-string arrays from the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class SpectralData(string name, string angle,
	IDictionary<int, double> spectralDataLabelToValueDict,
	int step, int start, int end,
	Guid measurementOid)
{
	public string Name { get; } = name;
	public string Angle { get; } = angle;

	public IDictionary<int, double> SpectralDataLabelToValueDict { get; } = spectralDataLabelToValueDict;

	public int Step { get; } = step;
	public int Start { get; } = start;
	public int End { get; } = end;
	public Guid MeasurementOid { get; } = measurementOid;

	public int[] Labels => SpectralDataLabelToValueDict.Keys.ToArray();
	public string[] Values => SpectralDataLabelToValueDict.Values.Select(static v =>
	{
		// Negative values become empty strings, and other values are cut to five invariant-culture
		// characters. For example, 0.123456 gives "0.123" and 100.25 gives "100.2".
		var cropStr = v < 0 ? "" : v.ToString(CultureInfo.InvariantCulture);
		return cropStr[..(cropStr.Length < 5 ? cropStr.Length : 5)];
	}).ToArray();
}
