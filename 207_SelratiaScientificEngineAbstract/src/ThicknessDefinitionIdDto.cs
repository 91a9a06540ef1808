/*
 * IThickness record that holds only a Guid id, with no thickness value.
 */
#region using

using System;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

public record ThicknessDefinitionIdDto(Guid id) : IThickness;
