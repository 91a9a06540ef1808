/*
 * Immutable records for colour-difference plot limits: a/b limits as point sequences and L limits
 * as a bound pair.
 */
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

public record ColorDifferencePlotLimitAbDTO(
    IEnumerable<ColorDifferencePlotAbDTO> Points,
    PlotTemplate TemplateId);

/// <summary>
/// Upper and Lower are plain doubles, and nothing here checks that Upper exceeds Lower.
/// </summary>
public record ColorDifferencePlotLimitLDTO(
    double Upper,
    double Lower,
    PlotTemplate TemplateId);

public record ColorDifferencePlotLabDTO(
    double L,
    double A,
    double B);
