namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Target value of a constraint: one of the absolute or relative value or range records.
/// </summary>
public interface IConstraintTargetValue;
