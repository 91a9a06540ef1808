/*
 * An empty IThickness record whose type alone is its content.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record OpaqueThicknessDto : IThickness;
