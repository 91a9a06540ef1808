using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.JobAggregate;

public record Spectrum(
    /// <summary>
    /// samples, optical density, optional
    /// </summary>
    double[]? ReflectanceCurve,
    GeometryTypeEnum Geometry,
    /// <summary>
    /// filter
    /// </summary>
    MeasuringModeEnum Filter,
    string Aperture,
    /// <summary>
    /// The Sci or Sce measurement component of a D8 spectrum.
    /// For D8 spectra this is <see langword="null"/> when the "Measure All Specular Components" option is active.
    /// For non-D8 spectra this is <see langword="null"/> and the geometry implies the component.
    /// </summary>
    SpecularComponentEnum? SpecularComponent = null)
{
    /// <summary>
    /// Returns the effective specular component for this spectrum, falling back to the
    /// component implied by <see cref="Geometry"/> when <see cref="SpecularComponent"/> is <see langword="null"/>.
    /// </summary>
    public SpecularComponentEnum? GetEffectiveSpecularComponent()
        => SpecularComponent ?? ComponentOf(Geometry);

    /// <summary>
    /// The specular component implied by a measurement geometry:
    /// D8Sci → SCI, D8Sce → SCE, anything else (D0/D45, non-gloss) → none.
    /// </summary>
    public static SpecularComponentEnum? ComponentOf(GeometryTypeEnum geometry)
        => geometry switch
        {
            GeometryTypeEnum.D8Sci => SpecularComponentEnum.Sci,
            GeometryTypeEnum.D8Sce => SpecularComponentEnum.Sce,
            _ => null
        };
}
