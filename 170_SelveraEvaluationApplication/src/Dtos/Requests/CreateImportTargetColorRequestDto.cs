/*
 * Positional record pairing an import color id with a job id.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests;

public record CreateImportTargetColorRequestDto(Guid ImportColorId, Guid JobId);
