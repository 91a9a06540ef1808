namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;


/// <summary>
/// Represents the baseline type for relative constraints, indicating whether the baseline includes all components or excludes the solvent.
/// </summary>
public enum RelativeConstraintBaselineType
{
    /// <summary>
    /// The baseline includes all components, including the solvent.
    /// </summary>
    All = 0,

    /// <summary>
    /// The baseline excludes the solvent component.
    /// </summary>
    ExcludingSolvent = 1,
    FFF, Sample,
}
