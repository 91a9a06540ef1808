/*
 * Pairs an attribute type id with its value, held as a nullable string.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record AttributeValueDto(Guid TypeOid, string? Value);
