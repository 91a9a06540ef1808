/*
 * Bundles four read-only lists of lookup DTOs with the permissions response record into one
 * combined settings response.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetSettingsResponseDto(
	IReadOnlyList<IlluminantObserverDto> IlluminantObservers,
	IReadOnlyList<AttributeDefinitionDto> Attributes,
	IReadOnlyList<ColorCoordinateSpaceDto> ColorCoordinateSpaces,
	IReadOnlyList<JobTypeDto> JobTypes,
	GetPermissionsResponseDto Permissions);
