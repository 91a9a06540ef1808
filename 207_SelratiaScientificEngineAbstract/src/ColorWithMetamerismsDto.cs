#region using

using System.Collections.Generic;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

// ReSharper disable once RedundantExtendsListEntry
public record ColorWithMetamerismsDto(
    ColorDto color,
    List<ColorDto> additional_colors)
    : ITargetColor;
