/*
 * Holds up to three optional illuminant/observer entries, each paired with an optional metamerism
 * index.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Metamerism;

public record MetamerismIndexResultDto(
    IlluminantObserver? Illuminant1,
    double? MetamerismIndex1,
    IlluminantObserver? Illuminant2,
    double? MetamerismIndex2,
    IlluminantObserver? Illuminant3,
    double? MetamerismIndex3
);
