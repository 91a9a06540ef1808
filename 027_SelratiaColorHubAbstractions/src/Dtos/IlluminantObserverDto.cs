/*
 * Pairs an illuminant-observer enum value with its display text, both fixed at construction;
 * ColorCoordinateDto carries the same pair inline.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

public class IlluminantObserverDto(string displayName, IlluminantObserverDtoEnum illuminantObserverDtoEnum)
{
    public string DisplayName { get; } = displayName;

    public IlluminantObserverDtoEnum IlluminantObserverDtoEnum { get; } = illuminantObserverDtoEnum;
}
