/*
 * Carries only the name needed to create a thickness configuration.
 */
#nullable disable

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record ThicknessConfigurationCreateDto
{
    public required string Name { get; init; }
}
