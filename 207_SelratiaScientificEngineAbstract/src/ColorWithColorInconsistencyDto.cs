#region using

using System.Collections.Generic;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

// ReSharper disable once RedundantExtendsListEntry
public record ColorWithColorInconsistencyDto(
    ColorDto color,
    List<LightDto> additional_lights
) : ITargetColor;
