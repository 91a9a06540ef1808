/*
 * Evaluates the same coat-plus-metallic-flake reflectance as DurikovicBrdf, but on
 * SpectralAndDepthBrdfBase, which bakes it into a 4D texture. The coat Fresnel split applies only
 * when ClearCoat is set. The Kubelka-Munk coefficients stay at 1, and the layer thickness enters
 * the mix halved. SetParameters clears BufferLoaded after a full update, so the base class
 * regenerates the texture on its next CreateBuffer call.
 */
#nullable enable
using System;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF.Unused;

internal class DurikovicBeerLambertBrdf : SpectralAndDepthBrdfBase
{
    /// <summary>
    /// When false, the coat neither reflects nor attenuates: fr is 0 and ft is 1.
    /// </summary>
    public bool ClearCoat;

    /// <summary>
    /// Not exchanged through GetParameters or SetParameters, so these keep their initial value of 1
    /// unless changed in code.
    /// </summary>
    private double KS_S = 1;
    private double KS_K = 1;
    /// <summary>
    /// Passed to KubelkaMunkMix as thickness / 2, so the default 0.15 gives x = 0.075.
    /// </summary>
    private double thickness = 0.15;
    private double ratioMetal = 0.2;
    private double angularDistMetal = 0.25;
    private double reflectanceMetallicFlakeAtNormalAngle = 0.02;

    public DurikovicBeerLambertBrdf(double[] spectrum, int steps = 16)
        : base(spectrum, steps)
    {
    }

    /// <summary>
    /// Same closed form as DurikovicBrdf. With K = S = 1, a = 2 − sqrt(3) ≈ 0.268, 1/a ≈ 3.732, so
    /// b = exp(x × 3.464).
    /// </summary>
    private double KubelkaMunkMix(double r, double x)
    {
        var a = 1 + (KS_K / KS_S) - Math.Sqrt((KS_K * KS_K / (KS_S * KS_S)) + (2 * KS_K / KS_S));
        var b = Math.Exp(KS_S * x * ((1 / a) - a));

        var f = ((1 - a) * (r - a)) - (a * (r - (1 / a)) * b);
        var e = r - a - ((r - (1 / a)) * b);

        return f / e;
    }

    /// <summary>Calculates the spectral BRDF for DurikovicBeerLambert at the given parameters.</summary>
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
        // l is fixed in the xz-plane, so phi alone sets the azimuth between light and view.
        var v = new Vector3d(
            Math.Sin(thetaOut) * Math.Cos(phi),
            Math.Sin(thetaOut) * Math.Sin(phi),
            Math.Cos(thetaOut)
        );
        var h = Vector3d.Normalize(l + v);
        var n = new Vector3d(0, 0, 1);

        // Cosine terms
        var NdotH = Vector3d.Dot(n, h);
        var VdotH = Vector3d.Dot(v, h);
        var NdotV = Vector3d.Dot(n, v);
        var NdotL = Vector3d.Dot(n, l);

        // Clear-coat specific refraction terms
        var sinThetaL = Math.Sqrt(1 - NdotL * NdotL);
        // Snell's law from index 1.0 into 1.5; sinThetaT stays at or below 1/1.5, keeping
        // cosThetaT real.
        var sinThetaT = 1.0 * sinThetaL / 1.5;
        var cosThetaT = Math.Sqrt(1 - sinThetaT * sinThetaT);

        // Parallel and perpendicular polarized Fresnel relection coefficient
        var rParallel = ((1.0 * NdotL) - (1.5 * cosThetaT)) / ((1.0 * NdotL) + (1.5 * cosThetaT));
        var rPerpendicular =
            ((1.5 * NdotL) - (1.0 * cosThetaT)) / ((1.5 * NdotL) + (1.0 * cosThetaT));

        // Parallel and perpendicular polarized Fresnel transmission coefficient
        var tParallel = 2 * NdotL / ((1.0 * NdotL) + (1.5 * cosThetaT));
        var tPerpendicular = 2 * NdotL / ((1.5 * NdotL) + (1.0 * cosThetaT));

        // Fresnel reflection and transmission coefficients for unpolarized light
        double fr,
            ft;
        // At normal incidence this branch gives fr = (0.04 + 0.04) / 2 = 0.04 and ft = 1.5 × (0.64
        // + 0.64) / 2 = 0.96, so fr + ft = 1.
        if (ClearCoat)
        {
            fr = (rParallel * rParallel + rPerpendicular * rPerpendicular) / 2.0;
            ft = (1.5 * cosThetaT) * (tParallel * tParallel + tPerpendicular * tPerpendicular) / (1.0 * NdotL * 2.0);
        }
        else
        {
            // Without the coat, the base and flake terms pass through unscaled.
            fr = 0;
            ft = 1;
        }

        // Geometry term coefficient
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
        var kubelkaMunkMixResult = KubelkaMunkMix(fresnelApprox, thickness / 2);

        // Microfacet distribution
        var microfacetDistrib = Math.PI * NdotL * NdotV;
        // Dividing by π·NdotL·NdotV makes the flake term grow toward grazing angles.
        var metallicBRDF =
            (ratioMetal * kubelkaMunkMixResult * angularDistMetal * geomTerm) / microfacetDistrib;

        // Final BRDF value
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
    /// Six entries in this order; SetParameters expects the same order.
    /// </summary>
    public override object[] GetParameters()
    {
        return [
            Active,
            ratioMetal,
            angularDistMetal,
            thickness,
            reflectanceMetallicFlakeAtNormalAngle,
            ClearCoat,
        ];
    }

    public override void SetParameters(object[] data)
    {
        try
        {
            // A wrong length throws into the empty catch, so the call changes nothing and
            // BufferLoaded keeps its value.
            if (data.Length != 6)
            {
                throw new Exception(
                    "data has an unsupported length in DurikovicBeerLambertBRDF"
                );
            }
            Active = (bool)data[0];
            ratioMetal = (double)data[1];
            angularDistMetal = (double)data[2];
            thickness = (double)data[3];
            reflectanceMetallicFlakeAtNormalAngle = (double)data[4];
            ClearCoat = (bool)data[5];

            // Reached only when every assignment succeeds; a cast failing part-way leaves earlier
            // fields changed without forcing a texture rebuild.
            BufferLoaded = false;
        }
        catch (Exception) { }
    }
}
