/*
 * Response for a color difference plot. It bundles the chosen tolerance space and illuminant ids,
 * the target Lab point, the a/b and L limits, the circle center, the templates, the samples and
 * the display settings.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

public record ColorDifferencePlotResponseDTO(string ToleranceSpaceId, string IlluminantId, ColorDifferencePlotLabDTO Target, IEnumerable<ColorDifferencePlotLimitAbDTO> LimitsAB, IEnumerable<ColorDifferencePlotLimitLDTO> LimitsL, ColorDifferencePlotAbDTO CircleCenter, IEnumerable<ColorDifferencePlotTemplateDTO> Templates, IEnumerable<ColorDifferencePlotSampleDTO> Samples, ColorDifferencePlotSettingsDTO Settings);
