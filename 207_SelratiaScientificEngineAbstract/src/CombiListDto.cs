using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Data Transfer Object containing a list of pigment GUID combinations that should be excluded from calculations.
/// </summary>
/// <param name="excluded_combinations">List of pigment GUID combinations to be excluded from calculations.</param>
public record CombiListDto(List<List<Guid>> excluded_combinations)
{
    /// <summary>
    /// Returns an empty <see cref="CombiListDto"/> instance with no excluded combinations.
    /// </summary>
    /// <returns>An empty CombiListDto.</returns>
    public static CombiListDto Empty() => new([]);
}
