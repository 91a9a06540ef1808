/*
 * Record pairing a Guid id with a thickness value; it implements no interface.
 */
#region using

using System;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

public record ThicknessDefinitionDto(Guid id, Double thickness);
