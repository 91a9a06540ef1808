namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Illuminant of a light: a well-known name or tristimulus weighting factors.
/// </summary>
public interface IIlluminant;
