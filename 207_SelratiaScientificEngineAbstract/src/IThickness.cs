namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Ink layer thickness: a value, a thickness definition id, or opaque.
/// </summary>
public interface IThickness;
