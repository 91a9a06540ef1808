/*
 * Evaluates a per-wavelength reflectance for a clear coat over a base layer with metallic flakes,
 * which SpectralBRDFBase samples through CalculateSpectralBRDF. Each call builds light and view
 * vectors from the angles. It splits light at the coat into reflected and transmitted parts with
 * Fresnel terms for indices 1.0 and 1.5. It then adds a flake term built from a Schlick Fresnel
 * value, a Kubelka-Munk mix and a geometry clamp. GetParameters and SetParameters exchange Active
 * and the six tunable fields as one array in a fixed order.
 */
using System;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF.Unused;

internal class DurikovicBrdf : SpectralBRDFBase
{
    /// <summary>
    /// ksS and ksK feed KubelkaMunkMix: only their ratio enters a, while ksS also scales the
    /// exponent, so ksS must stay nonzero.
    /// </summary>
    private double ksS = 0.2;
    private double ksK = 0.7;
    private double xmetal = 0.15;
    private double ratioMetal = 0.2;
    private double angularDistMetal = 0.25;
    private double reflectanceMetallicFlakeAtNormalAngle = 0.02;

    public DurikovicBrdf(double[] spectrum, int steps = 16)
        : base(spectrum, steps, "BRDF", "BRDF.frag")
    {
    }

    /// <summary>
    /// Closed-form Kubelka-Munk mix of r over a layer of thickness x. With the defaults K/S = 3.5,
    /// so a = 4.5 − sqrt(19.25) ≈ 0.1125, and with x = 0.15, b = exp(0.03 × (8.889 − 0.1125)) ≈
    /// 1.30.
    /// </summary>
    private double KubelkaMunkMix(double r, double x)
    {
        var a = 1 + (ksK / ksS) - Math.Sqrt((ksK * ksK / (ksS * ksS)) + (2 * ksK / ksS));
        var b = Math.Exp(ksS * x * ((1 / a) - a));

        var f = ((1 - a) * (r - a)) - (a * (r - (1 / a)) * b);
        var e = r - a - ((r - (1 / a)) * b);

        return f / e;
    }

    /// <summary>Calculates the spectral BRDF for Durikovic at the given parameters.</summary>
    /// <param name="thetaIn">Angle of the incoming light ray.</param>
    /// <param name="thetaOut">Angle of the outgoing light ray.</param>
    /// <param name="phi">Azimuth angle. (Rotation around the surface normal.)</param>
    /// <param name="intensity">Light intensity at the current wavelength.</param>
    /// <returns>Calculated BRDF value.</returns>
    protected override double CalculateSpectralBRDF(
        double thetaIn,
        double thetaOut,
        double phi,
        double intensity
    )
    {
        // Convert angles to 3D vectors
        var l = new Vector3d(Math.Sin(thetaIn), 0, Math.Cos(thetaIn));
        // l lies in the xz-plane, so phi alone sets the azimuth difference between light and view.
        var v = new Vector3d(
            Math.Sin(thetaOut) * Math.Cos(phi),
            Math.Sin(thetaOut) * Math.Sin(phi),
            Math.Cos(thetaOut)
        );
        var h = Vector3d.Normalize(l + v);
        // The normal is +z, so every dot product with n is simply the other vector's z component.
        var n = new Vector3d(0, 0, 1);

        // Cosine terms
        var NdotH = Vector3d.Dot(n, h);
        var VdotH = Vector3d.Dot(v, h);
        var NdotV = Vector3d.Dot(n, v);
        var NdotL = Vector3d.Dot(n, l);

        // Refraction terms (clear coat and goniopactic flakes)
        var sinThetaL = Math.Sqrt(1 - NdotL * NdotL);
        // Snell's law from index 1.0 into 1.5; sinThetaT never exceeds 1/1.5, so cosThetaT stays
        // real.
        var sinThetaT = 1.0 * sinThetaL / 1.5;
        var cosThetaT = Math.Sqrt(1 - sinThetaT * sinThetaT);

        // At normal incidence NdotL = cosThetaT = 1, giving rParallel = −0.5/2.5 = −0.2 and
        // rPerpendicular = 0.2.
        var rParallel = ((1.0 * NdotL) - (1.5 * cosThetaT)) / ((1.0 * NdotL) + (1.5 * cosThetaT));
        var rPerpendicular =
            ((1.5 * NdotL) - (1.0 * cosThetaT)) / ((1.5 * NdotL) + (1.0 * cosThetaT));

        var tParallel = 2 * NdotL / ((1.0 * NdotL) + (1.5 * cosThetaT));
        var tPerpendicular = 2 * NdotL / ((1.5 * NdotL) + (1.0 * cosThetaT));

        var fr = (rParallel * rParallel + rPerpendicular * rPerpendicular) / 2.0;
        // With those values tParallel = tPerpendicular = 0.8, so fr = 0.04 and ft = 1.5 × 1.28 / 2
        // = 0.96, summing to 1.
        var ft =
            (1.5 * cosThetaT) * (tParallel * tParallel + tPerpendicular * tPerpendicular)
            / (1.0 * NdotL * 2.0);

        // Geometry condition
        var geomCoeff = 2 * NdotH;
        var dotProd = VdotH;
        var geomTerm1 = geomCoeff * NdotV / dotProd;
        var geomTerm2 = geomCoeff * NdotL / dotProd;
        // Masking/shadowing factor: the smaller of the two ratios, capped at 1.
        var geomTerm = Math.Min(1.0, Math.Min(geomTerm1, geomTerm2));

        // Schlick Fresnel Approximation
        var fresnelApprox =
            reflectanceMetallicFlakeAtNormalAngle
            + Math.Pow(1 - VdotH, 5) * (1 - reflectanceMetallicFlakeAtNormalAngle);

        // Kubelka-Munk theory
        var kubelkaMunkMixResult = KubelkaMunkMix(fresnelApprox, xmetal);

        // Microfacet distribution term
        var microfacetDistrib = Math.PI * NdotL * NdotV;
        // Dividing by π·NdotL·NdotV makes the flake term grow toward grazing angles. The return
        // then adds fr to ft times the base part, intensity scaled by 1 − ratioMetal, plus this
        // flake term.
        var metallicBRDF =
            (ratioMetal * kubelkaMunkMixResult * angularDistMetal * geomTerm) / microfacetDistrib;

        // Calculate the final BRDF value
        return fr
            + (
                ft
                * (
                    ((1.0 - ratioMetal) * intensity) // Base
                    + (metallicBRDF) // Metallic
                )
            );
    }

    /// <summary>
    /// SetParameters reads back exactly this order of seven entries.
    /// </summary>
    public override object[] GetParameters()
    {
        return [
            Active,
            ratioMetal,
            angularDistMetal,
            xmetal,
            ksK,
            ksS,
            reflectanceMetallicFlakeAtNormalAngle,
        ];
    }

    public override void SetParameters(object[] data)
    {
        // An array of any other length is ignored without error.
        if (data.Length != 7)
        {
            return;
        }

        // A failed cast stops assignment at that index, leaving earlier fields updated and later
        // ones unchanged.
        try
        {
            Active = (bool)data[0];
            ratioMetal = (double)data[1];
            angularDistMetal = (double)data[2];
            xmetal = (double)data[3];
            ksK = (double)data[4];
            ksS = (double)data[5];
            reflectanceMetallicFlakeAtNormalAngle = (double)data[6];
        }
        catch (Exception) { }
    }
}
