namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// A target colour given to the engine: with spectrum, with metamerisms or with colour inconsistency.
/// </summary>
public interface ITargetColor;
