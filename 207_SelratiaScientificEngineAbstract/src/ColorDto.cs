/*
 * Pairs LabChDto coordinates with a LightDto in one record compared by value.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record ColorDto(
    LabChDto coordinates,
    LightDto light
);
