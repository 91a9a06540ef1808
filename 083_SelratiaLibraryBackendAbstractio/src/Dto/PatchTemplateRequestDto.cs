namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// A change to a classic report template.
/// </summary>
public class PatchTemplateRequestDto
{
}
