/*
 * Gives one named spectrum an identifier and flags whether it is the standard.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record SpectralCurveDataDto(Guid Id, string Name, bool IsStandard, SpectralDataDto Spectrum);
