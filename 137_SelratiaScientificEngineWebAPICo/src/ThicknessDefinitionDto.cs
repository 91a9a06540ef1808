using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A wet thickness, represented by a thickness definition.
/// </summary>
public record ThicknessDefinitionDto : IThickness
{
    /// <summary>
    /// The ID of the associated thickness definition.
    /// </summary>
    public required Guid Id { get; init; }
}
