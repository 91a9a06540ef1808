/*
 * Scales each spectrum sample by the cosine between the surface normal and the half vector raised
 * to 2.5. Hue follows the spectrum, and only brightness varies with direction.
 */
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF.Unused
{
    public class BlinnPhongBrdf : SpectralBRDFBase
    {
        public BlinnPhongBrdf(double[] spectrum, int steps = 16) : base(spectrum, steps, "BRDF", "BRDF.frag")
        {
        }

        protected override double CalculateSpectralBRDF(double thetaIn, double thetaOut, double phi, double intensity)
        {
            var vectorIn = new Vector3d(Math.Sin(thetaIn), 0, Math.Cos(thetaIn));
            var vectorOut = new Vector3d(Math.Sin(thetaOut) * Math.Cos(phi),
                                         Math.Sin(thetaOut) * Math.Sin(phi),
                                         Math.Cos(thetaOut));
            var halfVector = Vector3d.Normalize(vectorIn + vectorOut);//Normalize
            double ndoth = Vector3d.Dot(new Vector3d(0, 0, 1), halfVector);
            // E.g. ndoth 0.9 keeps 0.9^2.5 = 0.768 of the intensity.
            return intensity*1.0*Math.Pow(ndoth,2.5);

        }
    }
}
