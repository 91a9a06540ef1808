/*
 * Holds four caches, each keyed by CieLabChartDeltaType: chart samples, standard coordinate
 * arrays, illuminant collections and one illuminant string. The constructor starts them all empty,
 * and because the fields are readonly, callers can fill the dictionaries but cannot replace them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Framework.Collections;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class ColorCoordinateDataTuple
{
	public readonly Dictionary<CieLabChartDeltaType, ImprovedObservableCollection<IChartSample>> ColorCoordinatesCache;

	/// <summary>
	/// For each delta type, maps a string key to an array of coordinate values.
	/// </summary>
	public readonly Dictionary<CieLabChartDeltaType, Dictionary<string, double[]>> StandardCoordinatesCache;
	public readonly Dictionary<CieLabChartDeltaType, ImprovedObservableCollection<StdIlluminant>> AllStdIlluminantsCache;
	public readonly Dictionary<CieLabChartDeltaType, string> FirstIlluminantCache;

	public ColorCoordinateDataTuple()
	{
		ColorCoordinatesCache = [];

		StandardCoordinatesCache = [];
		AllStdIlluminantsCache = [];
		FirstIlluminantCache = [];
	}
}
