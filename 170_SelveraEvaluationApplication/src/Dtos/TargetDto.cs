/*
 * Record pairing a target id with its custom properties; members are marked implicitly used.
 */
using JetBrains.Annotations;

namespace Selvera.Evaluation.Application.Dtos;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public record TargetDto(
    Guid TargetId,
    IReadOnlyList<CustomPropertyDto> CustomProperties
);
