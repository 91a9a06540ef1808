namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Contrast the result should have against its target; AnyContrastDto and ConstraintContrastDto are the choices.
/// </summary>
public interface ITargetContrast;
