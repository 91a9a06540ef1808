using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// Lightweight summary of an imported color, including the computed Pass/Fail status.
/// </summary>
public record ImportedColorSummaryDto(
    Guid Id,
    string ExternalColorId,
    string Name,
    ColorRgbDto Rgb,
    bool ConditionMismatch,
    bool IsStandard,
    PassFailStatusEnum PassFailStatus);
