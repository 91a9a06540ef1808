namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Represents the baseline ingredient scope for relative constraints.
/// </summary>
public enum RelativeConstraintBaselineType
{
    /// <summary>
    /// Includes all fully known recipe ingredients.
    /// </summary>
    All = 0,
    /// <summary>
    /// Includes all fully known recipe ingredients except solvent types.
    /// </summary>
    ExcludingSolvent = 1
}
