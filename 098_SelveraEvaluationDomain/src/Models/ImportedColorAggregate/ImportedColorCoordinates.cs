/*
 * An immutable record of one imported color's coordinate values for a single illuminant/observer
 * pair, with its RGB components.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate
{
	public record ImportedColorCoordinates(
		double L,
		double A,
		double B,
		double C,
		double H,
		double X,
		double Y,
		double Z,
		IlluminantObserverEnum IlluminantObserver,
		int RgbR,
		int RgbG,
		int RgbB);
}
