/*
 * An empty ITargetContrast record whose type alone is its content.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record AnyContrastDto : ITargetContrast;
