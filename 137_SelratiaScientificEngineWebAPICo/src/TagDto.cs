using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Represents a tag.
/// </summary>
/// <param name="Name">The name of the tag.</param>

public record TagDto(string Name);
