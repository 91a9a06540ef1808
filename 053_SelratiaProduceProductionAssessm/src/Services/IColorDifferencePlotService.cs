/*
 * Contract mapping a color-difference plot request DTO to its response, asynchronously.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Services;

public interface IColorDifferencePlotService
{
    /// <summary>
    /// Omitting ct passes default, which equals CancellationToken.None.
    /// </summary>
    Task<ColorDifferencePlotResponseDTO> GetColorDifferencePlotAsync(
        ColorDifferencePlotRequestDTO request,
        CancellationToken ct = default);
}
