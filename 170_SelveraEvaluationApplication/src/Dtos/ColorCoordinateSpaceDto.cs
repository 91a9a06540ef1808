/*
 * Immutable records describing a color coordinate space: its name, enum identity and a read-only
 * list of attributes with value ranges.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record ColorCoordinateSpaceDto(
    string Name,
    ColorCoordinateSpaceEnum ColorCoordinateSpace,
    IReadOnlyList<ColorCoordinateSpaceAttributeDto> ColorCoordinateSpaceAttributes);

/// <summary>
/// Either range may be null, so an attribute can have bounds for standard illuminants, LED
/// illuminants, both or neither.
/// </summary>
public record ColorCoordinateSpaceAttributeDto(
    string Label,
    Guid AttributorOid,
    ColorCoordinateSpaceRangeDto? StandardIlluminantRange,
    ColorCoordinateSpaceRangeDto? LedIlluminantRange);

/// <summary>
/// Nothing here checks that Min is at most Max.
/// </summary>
public record ColorCoordinateSpaceRangeDto(
    double Min,
    double Max);
