/*
 * Response record pairing a tolerance tier with a required upper bound and a nullable lower bound.
 */
using Selvera.Evaluation.Domain;

namespace Selvera.Evaluation.Application.Dtos.Responses;

public record ToleranceLDto(ToleranceTierEnum Tier, double Upper, double? Lower);
