/*
 * Carries one a/b coordinate pair as an immutable record that is compared by value.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot
{
  public record ColorDifferencePlotAbDTO(double A, double B);
}
