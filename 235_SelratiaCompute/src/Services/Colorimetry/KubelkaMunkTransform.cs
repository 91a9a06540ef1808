/*
 * Converts reflectance spectra to per-wavelength colour-strength values and back, under a chosen
 * boundary condition. With None, the conversion is the decadic absorbance −log10 R. Otherwise it
 * is a K/S-style value from one of three models. Each forward formula is the algebraic inverse of
 * the matching reverse formula, so a value inside the clamp range survives a round trip.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public static class KubelkaMunkTransform
{
    public static double[] KdSFromReflection(double[] reflection,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
        bool glossIncluded, bool doSaundersonCorrection)
    {
        // With gloss included, a 0.04 surface reflection is subtracted before conversion.
        // ReflectionFromKdS adds it back.
        double ro0 = glossIncluded ? 0.04 : 0.0;
        double[] kds = new double[reflection.Length];
        for (int i = 0; i < reflection.Length; i++)
        {
            double ri = reflection[i] - ro0;

            // The value is clamped to [0.0001, 0.9999] so that the divisions and logarithms below
            // stay finite. For example, R = 0 is treated as 0.0001.
            if (ri < 0.0001)
            {
                ri = 0.0001;
            }

            if (ri > 0.9999)
            {
                ri = 0.9999;
            }

            // A boundary condition without a case, such as None, leaves the entry at 0.
            switch (kubelkaMunkBoundaryCondition)
            {
                case KubelkaMunkBoundaryCondition.Opaque:
                {
                    if (doSaundersonCorrection)
                    {
                        // The Saunderson correction removes surface effects from R.
                        // ReflectionFromKdS reverses it with 0.384R/(1 − 0.6R).
                        ri = ri / (0.384 + 0.6 * ri);
                    }

                    // The opaque Kubelka–Munk formula is K/S = (1 − R)²/(2R). For example, R = 0.5
                    // gives 0.25.
                    kds[i] = (1 - ri) * (1 - ri) / (2 * ri);
                    break;
                }
                case KubelkaMunkBoundaryCondition.TransparentInk:
                {
                    // This formula inverts R = exp(−2.58·x^0.61).
                    kds[i] = Math.Pow(-Math.Log(ri) / 2.58, 1 / 0.61);
                    break;
                }
                case KubelkaMunkBoundaryCondition.Transmission:
                {
                    // This solves 0.0016·R·T² + 0.9216·T − R = 0 for T. The equation is the
                    // reverse formula rearranged. The result is then the negative natural
                    // logarithm of T.
                    ri = (Math.Sqrt(0.9216 * 0.9216 + 0.0064 * ri * ri) -
                          0.9216) / (0.0032 * ri);
                    kds[i] = -Math.Log(ri);
                    break;
                }
            }
        }

        return kds;
    }

    public static double[] SpectrumToColorStrength(double[] spectrum,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
        bool glossIncluded,
        bool doSaundersonCorrection)
    {
        // With None, the output is the absorbance −log10 R with the same clamping. There is no
        // gloss subtraction and no Saunderson step. For example, R = 0.1 gives 1.
        if (kubelkaMunkBoundaryCondition == KubelkaMunkBoundaryCondition.None)
        {
            double[] result = new double[spectrum.Length];
            for (int i = 0; i < spectrum.Length; i++)
            {
                double ri = spectrum[i];

                if (ri < 0.0001)
                {
                    ri = 0.0001;
                }

                if (ri > 0.9999)
                {
                    ri = 0.9999;
                }

                result[i] = -Math.Log10(ri);

            }

            return result;
        }

        return KdSFromReflection(spectrum, kubelkaMunkBoundaryCondition, glossIncluded, doSaundersonCorrection);
    }


    public static double[] ReflectionFromKdS(double[] kds,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
        bool glossIncluded,
        bool doSaundersonCorrection)
    {
        double ro0 = glossIncluded ? 0.04 : 0.0;
        double[] reflection = new double[kds.Length];
        for (int i = 0; i < kds.Length; i++)
        {
            double ri = kds[i];

            switch (kubelkaMunkBoundaryCondition)
            {
                case KubelkaMunkBoundaryCondition.Opaque:
                {
                    // This is the inverse of the opaque formula. For example, K/S = 0.25 gives
                    // 1.25 − sqrt(0.5625) = 0.5.
                    ri = ri + 1 - Math.Sqrt(ri * (ri + 2));

                    if (doSaundersonCorrection)
                    {
                        ri = 0.384 * ri / (1 - 0.6 * ri);
                    }

                    break;
                }
                case KubelkaMunkBoundaryCondition.TransparentInk:
                {
                    ri = Math.Exp(-2.58 * Math.Pow(ri, 0.61));
                    break;
                }
                case KubelkaMunkBoundaryCondition.Transmission:
                {
                    ri = Math.Exp(-ri);
                    ri = 0.9216 * ri / (1 - 0.0016 * ri * ri);
                    break;
                }
            }

            // The reverse direction applies no clamping. A boundary condition without a case
            // returns the input value plus the gloss offset.
            reflection[i] = ri + ro0;
        }

        return reflection;
    }

    public static double[] ColorStrengthToSpectrum(double[] colorStrength,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
        bool glossIncluded,
        bool doSaundersonCorrection)
    {
        // With None, the result is 10^−x, the inverse of the absorbance branch in
        // SpectrumToColorStrength. For example, 4 gives 0.0001.
        if (kubelkaMunkBoundaryCondition == KubelkaMunkBoundaryCondition.None)
        {
            double[] result = new double[colorStrength.Length];
            for (int i = 0; i < colorStrength.Length; i++)
            {
                result[i] = Math.Pow(10, -colorStrength[i]);
            }

            return result;
        }

        return ReflectionFromKdS(colorStrength, kubelkaMunkBoundaryCondition, glossIncluded, doSaundersonCorrection);
    }
}
