/*
 * Request for a color difference plot; both selection ids default to null when the caller leaves
 * them out.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

public record ColorDifferencePlotRequestDTO(AssessmentIdentifierDTO Identifier, string SelectedToleranceSpaceId = null, string SelectedIlluminantObserverId = null);
