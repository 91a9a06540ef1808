/*
 * Computes one grey Cook-Torrance-style value per angle triple and returns it for red, green and
 * blue. The value combines a Beckmann-like microfacet term, a Schlick-style Fresnel blend and a
 * clamped geometric term, divided by both cosines. The default 64 steps make 262,144 samples.
 */
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF.Unused
{
    internal class CookTorranceBrdf : BRDFBase
    {
        /// <summary>
        /// Both values are readonly, so changing them needs a new instance.
        /// </summary>
        private readonly double roughnessValue;
        private readonly double refractionIndex;

        public CookTorranceBrdf(double roughnessValue, double refractionIndex, int steps = 64)
            : base(steps, "BRDF", "BRDF.frag")
        {
            this.roughnessValue = roughnessValue;
            this.refractionIndex = refractionIndex;
        }

        public override float[] CalculateBRDF(double thetaIn, double thetaOut, double phi)
        {
            var vectorIn = new Vector3d(Math.Sin(thetaIn), 0, Math.Cos(thetaIn));
            var vectorOut = new Vector3d(Math.Sin(thetaOut) * Math.Cos(phi),
                                                Math.Sin(thetaOut) * Math.Sin(phi),
                                                Math.Cos(thetaOut));
            var h = Vector3d.Normalize(vectorIn + vectorOut);
            var n = new Vector3d(0, 0, 1);
            double ndH = Vector3d.Dot(n, h);
            double ohU_int = Vector3d.Dot(vectorOut, h);
            double ndOut = Vector3d.Dot(n, vectorOut);
            double ndIn = Vector3d.Dot(n, vectorIn);

            double num = 2.0 * ndH;
            double den = ohU_int;
            double val1 = num / den;
            // Masking and shadowing term, clamped to [0, 1].
            double geomFac = MathHelper.Clamp(Math.Min(val1 * ndOut, val1 * ndIn), 0, 1);

            double num2 = 1;
            // Denominator 4 r^2 ndH^4 and exponent (ndH^2 - 1) / (r^2 ndH^2) of the microfacet
            // term.
            double den21 = 4 * Math.Pow(roughnessValue * ndH * ndH, 2);
            double a = ndH * ndH - 1;
            double b = roughnessValue * roughnessValue * ndH * ndH;
            double den22 = Math.Exp(a / b);
            double microFac = num2 * den22 / den21;
            // refractionIndex is used directly as the normal-incidence end of the blend.
            double val = (refractionIndex + Math.Pow(1 - ohU_int, 5) * (1 - refractionIndex)) *
                            microFac *
                            geomFac / (ndOut * ndIn);
            float returnedVal = (float)val;
            // Only the magnitude is returned.
            returnedVal = (float)Math.Abs(returnedVal);
            return [returnedVal, returnedVal, returnedVal];
        }
    }
}
