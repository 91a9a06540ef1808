/*
 * The record's equality compares the Values array by reference, not by its contents.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate
{
	public record ImportedSpectralReading(double[] Values);
}
