/*
 * Holds three boolean permission flags in one positional, value-compared response record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetPermissionsResponseDto(
	bool CanEditPaintTemplate,
	bool CanAccessEvaluation,
	bool CanArchiveEvaluation);
