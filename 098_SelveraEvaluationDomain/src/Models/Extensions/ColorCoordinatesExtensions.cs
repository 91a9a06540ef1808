/*
 * Picks the coordinates for one illuminant/observer pair. A given component must match exactly;
 * without one, the order of preference is no component, then SCI, then SCE, then anything else.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;

using ColibriEnums = Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Domain.Models.Extensions;

public static class ColorCoordinatesExtensions
{
	public static ColorCoordinates? FindFor(
		this IEnumerable<ColorCoordinates> coordinates,
		ColibriEnums.IlluminantObserverEnum illuminantObserver,
		SpecularComponentEnum? component = null)
	{
		if (component is not null)
		{
			return coordinates.FirstOrDefault(c =>
				c.IlluminantObserver == illuminantObserver &&
				c.SpecularComponent == component);
		}

		// For example, candidates SCE and SCI return SCI. OrderBy is stable, so equal ranks keep
		// their input order.
		return coordinates
			.Where(c => c.IlluminantObserver == illuminantObserver)
			.OrderBy(SortRank)
			.FirstOrDefault();
	}

	private static int SortRank(ColorCoordinates c) => c.SpecularComponent switch
	{
		null => 0,
		SpecularComponentEnum.Sci => 1,
		SpecularComponentEnum.Sce => 2,
		_ => 3,
	};
}
