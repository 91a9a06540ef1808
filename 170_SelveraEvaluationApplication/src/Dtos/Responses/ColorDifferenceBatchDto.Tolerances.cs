/*
 * Pairs one L limit value with its tolerance tier.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Responses;

public record ToleranceLDto(
    ToleranceTierEnum Tier,
    double Value);
