using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Common.Exceptions.Jobs;

namespace Selvera.Evaluation.Domain.Models.JobAggregate;

/// <summary>
/// Shared validation and lookup for the over-white / over-black spectrum lists of a job
/// measurement settings (one instance for the target measurement, one per batch measurement).
/// </summary>
internal static class MeasurementSpectra
{
    /// <summary>
    /// Validates two spectrum lists: no duplicate specular component within a list, every
    /// spectrum of the over-black list has its matching entry in the over-white list, and the
    /// explicit <see cref="Spectrum.SpecularComponent"/> does not deviate from the component
    /// implied by the measurement <see cref="Spectrum.Geometry"/>.
    /// </summary>
    /// <exception cref="InvalidMeasurementSpectraException">If any of the rules is violated.</exception>
    public static void Validate(IReadOnlyList<Spectrum> overWhite, IReadOnlyList<Spectrum> overBlack)
    {
        // Each list is checked by itself first, so a duplicate or a geometry mismatch is reported
        // before the cross-list rule.
        ValidateList(overWhite, "over white");
        ValidateList(overBlack, "over black");

        // A null component counts as a value of its own here, so an over-black spectrum with no
        // component is matched by an over-white one that also has none.
        var whiteComponents = overWhite.Select(s => s.SpecularComponent).ToHashSet();
        if (overBlack.Any(s => !whiteComponents.Contains(s.SpecularComponent)))
        {
            throw new InvalidMeasurementSpectraException(
                "Every over black specular component must also have an over white spectrum.");
        }
    }

    /// <summary>
    /// Looks up the over-white spectrum for a specular component; a <see langword="null"/> component
    /// is the fallback used when there is no component at all (i.e. all-components mode).
    /// </summary>
    /// <exception cref="NoSpectrumDefinedException">If no over-white spectrum is defined for the component.</exception>
    public static Spectrum GetOverWhite(IReadOnlyList<Spectrum> overWhite, SpecularComponentEnum? component)
    {
        // With a null component the first spectrum is returned whatever its component is, so list
        // order matters in all-components mode.
        var spectrum = Find(overWhite, component);
        if (spectrum == null)
        {
            throw new NoSpectrumDefinedException(component?.ToString());
        }

        return spectrum;
    }

    /// <summary>Looks up the over-black spectrum for a specular component, or <see langword="null"/> if not defined (over-black is skippable).</summary>
    public static Spectrum? GetOverBlack(IReadOnlyList<Spectrum> overBlack, SpecularComponentEnum? component)
    {
        // Null is returned here instead of an exception because an over-black spectrum may be
        // absent.
        return Find(overBlack, component);
    }

    private static Spectrum? Find(IReadOnlyList<Spectrum> spectra, SpecularComponentEnum? component)
    {
        return component.HasValue
            ? spectra.FirstOrDefault(s => s.SpecularComponent == component)
            : spectra.FirstOrDefault();
    }

    private static void ValidateList(IReadOnlyList<Spectrum> spectra, string listName)
    {
        // Null components are compared too, so two spectra that both lack a component count as
        // duplicates.
        if (spectra.Select(s => s.SpecularComponent).Distinct().Count() != spectra.Count)
        {
            throw new InvalidMeasurementSpectraException(
                "Duplicate specular component in the " + listName + " spectra.");
        }

        foreach (var spectrum in spectra)
        {
            var geometryComponent = Spectrum.ComponentOf(spectrum.Geometry);
            // A mismatch is raised only when both sides give a component; a null on either side is
            // accepted.
            if (geometryComponent.HasValue
                && spectrum.SpecularComponent.HasValue
                && spectrum.SpecularComponent != geometryComponent)
            {
                throw new InvalidMeasurementSpectraException(
                    $"Geometry {spectrum.Geometry} disagrees with specular component {spectrum.SpecularComponent} in the {listName} spectra.");
            }
        }
    }
}
