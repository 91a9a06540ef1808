/*
 * IThickness record that holds the thickness directly as a Double value.
 */
#region using

using System;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

public record ThicknessValueDto(Double value) : IThickness;
