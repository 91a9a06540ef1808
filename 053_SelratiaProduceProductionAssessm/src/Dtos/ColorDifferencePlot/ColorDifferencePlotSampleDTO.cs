/*
 * Describes one plotted sample with its tooltip lines, delta Lab coordinates, plot template and a
 * correction flag that defaults to false.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot
{
  public record ColorDifferencePlotSampleDTO(
    string Id,
    string Name,
    IEnumerable<string> TooltipLines,
    ColorDifferencePlotLabDTO DeltaCoordinates,
    PlotTemplate TemplateId,
    bool IsCorrection = false)
  { }
}
