/*
 * Pairs a user group's Guid Oid with its Name.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record UserGroupDto(Guid Oid, string Name);
