/*
 * Pairs a user group id with its name, compared by value as a record.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record ColibriUserGroupDto(Guid UserGroupOid, string Name);
