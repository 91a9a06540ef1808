#region using

using System;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

// ReSharper disable once RedundantExtendsListEntry
public record ColorWithSpectrumDto(
    Double[] spectrum,
    LightDto light
) : ITargetColor;
