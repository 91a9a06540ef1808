/*
 * Declares conversions between spectra and their Kubelka-Munk K/S form in both directions. The
 * spectrum-level methods take a sample kind and a Saunderson-correction switch, and GetKdS and
 * GetR handle single values.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IKubelkaMunkTransform
{
    ReadOnlyColibriSpectrum RtoKdS(ReadOnlyColibriSpectrum r, SeSampleKind sampleKind, bool doSaundersonCorrection);

    double GetKdS(double refl);

    ReadOnlyColibriSpectrum SpectrumToColorStrength(
        ReadOnlyColibriSpectrum spectrum,
        SeSampleKind sampleKind,
        bool doSaundersonCorrection);

    ReadOnlyColibriSpectrum KdStoR(ReadOnlyColibriSpectrum kds, SeSampleKind sampleKind, bool doSaundersonCorrection);

    double GetR(double t);

    ReadOnlyColibriSpectrum ColorStrengthToSpectrum(
        ReadOnlyColibriSpectrum colorStrength,
        SeSampleKind sampleKind,
        bool doSaundersonCorrection);
}
