/*
 * Adapts domain spectra to the compute layer's Kubelka-Munk routines. Each spectrum method copies
 * the values into a fresh array with a spread, passes the mapped boundary condition, the
 * spectrum's own gloss flag and the caller's Saunderson choice, then rewraps the result. The two
 * scalar helpers skip spectra and always use an opaque layer with no gloss and no Saunderson
 * correction. An unmapped sample kind throws ArgumentOutOfRangeException while the arguments are
 * built, so the compute call is never reached.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using ComputeKubelkaMunkTransform = Selratia.Compute.Services.Colorimetry.KubelkaMunkTransform;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Kubelka-Munk transform on <see cref="ReadOnlyColibriSpectrum"/>: maps the sample kind to the
/// compute layer's boundary condition and takes the gloss flag from the spectrum.
/// </summary>
public class KubelkaMunkTransform : IKubelkaMunkTransform
{
    /// <summary>
    /// Gloss inclusion is read from the input spectrum, not passed in by the caller.
    /// </summary>
    public ReadOnlyColibriSpectrum RtoKdS(ReadOnlyColibriSpectrum r, SeSampleKind sampleKind, bool doSaundersonCorrection)
        => Wrap(r, ComputeKubelkaMunkTransform.KdSFromReflection([.. r], ToBoundaryCondition(sampleKind), r.IsGlossIncluded, doSaundersonCorrection));

    /// <summary>
    /// A single value is sent as a one-element spectrum, and element 0 of the result is returned.
    /// </summary>
    public double GetKdS(double refl)
        => ComputeKubelkaMunkTransform.KdSFromReflection([refl], KubelkaMunkBoundaryCondition.Opaque, false, false)[0];

    /// <summary>
    /// Same argument pattern as RtoKdS; only the compute routine differs.
    /// </summary>
    public ReadOnlyColibriSpectrum SpectrumToColorStrength(ReadOnlyColibriSpectrum spectrum, SeSampleKind sampleKind, bool doSaundersonCorrection)
        => Wrap(spectrum, ComputeKubelkaMunkTransform.SpectrumToColorStrength([.. spectrum], ToBoundaryCondition(sampleKind), spectrum.IsGlossIncluded, doSaundersonCorrection));

    public ReadOnlyColibriSpectrum KdStoR(ReadOnlyColibriSpectrum kds, SeSampleKind sampleKind, bool doSaundersonCorrection)
        => Wrap(kds, ComputeKubelkaMunkTransform.ReflectionFromKdS([.. kds], ToBoundaryCondition(sampleKind), kds.IsGlossIncluded, doSaundersonCorrection));

    /// <summary>
    /// Counterpart of GetKdS with the same fixed opaque, no-gloss, no-Saunderson settings.
    /// </summary>
    public double GetR(double t)
        => ComputeKubelkaMunkTransform.ReflectionFromKdS([t], KubelkaMunkBoundaryCondition.Opaque, false, false)[0];

    public ReadOnlyColibriSpectrum ColorStrengthToSpectrum(ReadOnlyColibriSpectrum colorStrength, SeSampleKind sampleKind, bool doSaundersonCorrection)
        => Wrap(colorStrength, ComputeKubelkaMunkTransform.ColorStrengthToSpectrum([.. colorStrength], ToBoundaryCondition(sampleKind), colorStrength.IsGlossIncluded, doSaundersonCorrection));

    /// <summary>
    /// Only the specular type and the strength and instrument correction flags are carried over
    /// from the source; the values are the compute result.
    /// </summary>
    private static ReadOnlyColibriSpectrum Wrap(ReadOnlyColibriSpectrum source, double[] values)
        => new(values, source.SpecularType, source.IsStrengthCorrected, source.IsInstrumentCorrected);

    /// <summary>
    /// Same mapping as KubelkaMunkBoundaryConditionType.ToCompute; R (plain reflectance) is the
    /// opaque layer.
    /// </summary>
    private static KubelkaMunkBoundaryCondition ToBoundaryCondition(SeSampleKind sampleKind) => sampleKind switch
    {
        SeSampleKind.Opaque or SeSampleKind.R => KubelkaMunkBoundaryCondition.Opaque,
        SeSampleKind.TransparentInk => KubelkaMunkBoundaryCondition.TransparentInk,
        SeSampleKind.Transmission => KubelkaMunkBoundaryCondition.Transmission,
        _ => throw new ArgumentOutOfRangeException(nameof(sampleKind), sampleKind, null)
    };
}
