/*
 * Records for a plot template's display: its name, background and dot colours as strings, and a
 * stacking order.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

public record ColorDifferencePlotTemplateDTO(
    PlotTemplate Id,
    string Name,
    ColorDifferencePlotTemplateColorsDTO Colors,
    int ZIndex);

public record ColorDifferencePlotTemplateColorsDTO(string Background, string Dot);
