/*
 * Returns a thickness configuration with its identifier and name.
 */
#nullable disable

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record ThicknessConfigurationDto
{
    public Guid Id { get; init; }

    public required string Name { get; init; }
}
