/*
 * Evaluates a layered paint BRDF one wavelength at a time. An optional clear coat reflects part of
 * the light by the Fresnel equations and passes the rest to a blend of the plain spectral
 * intensity and a metallic flake lobe. SpectralBRDFBase.GenerateData calls CalculateSpectralBRDF
 * for each angle triple and each spectrum sample. The parameters travel as a six-element object
 * array whose order GetParameters and SetParameters share. SetParameters clears BufferLoaded so
 * the texture is rebuilt on the next draw.
 */
using OpenTK.Mathematics;

using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry;

using Exception = System.Exception;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF
{
    public class DurikovicBRDF2 : SpectralBRDFBase
    {
        /// <summary>
        /// Blend weight: the underlying term is (1 - RatioMetal) times intensity plus the flake
        /// term, which is itself scaled by RatioMetal; the default 0 gives intensity alone.
        /// </summary>
        public double RatioMetal;
        public bool ClearCoat;

        /// <summary>
        /// Used only in KubelkaMunkMix; with both at 1, the ratio KS_K / KS_S is 1.
        /// </summary>
        private double KS_S = 1d;
        private double KS_K = 1d;
        private double thickness = .15;
        public double AngularDistMetal = .25;
        public double ReflectanceMetallicFlakeAtNormalAngle = .02;

        public DurikovicBRDF2(double[] spectrum, int steps = 16)
            : base(spectrum, steps, "BRDF", "BRDF.frag")
        {
        }

        /// <summary>
        /// Returns a Kubelka-Munk style reflectance for a layer of thickness x over a background of
        /// reflectance r. With the ratio at 1, a = 2 - sqrt(3) = 0.268, the known reflectance of an
        /// infinitely thick layer. A background of r = a returns a for any x.
        /// </summary>
        private double KubelkaMunkMix(double r, double x)
        {
            double a = 1 + KS_K / KS_S - Math.Sqrt(KS_K * KS_K / (KS_S * KS_S) + 2 * KS_K / KS_S);
            double b = Math.Exp(KS_S * x * (1 / a - a));
            double num = (1 - a) * (r - a) - a * (r - 1 / a) * b;
            double den = r - a - (r - 1 / a) * b;
            return num / den;
        }

        protected override double CalculateSpectralBRDF(double thetaIn, double thetaOut, double phi, double intensity)
        {
            var vectorIn = new Vector3d(Math.Sin(thetaIn), 0, Math.Cos(thetaIn));
            var vectorOut = new Vector3d(Math.Sin(thetaOut) * Math.Cos(phi),
                                                Math.Sin(thetaOut) * Math.Sin(phi),
                                                Math.Cos(thetaOut));
            var h = Vector3d.Normalize(vectorIn + vectorOut);
            var n = new Vector3d(0, 0, 1);
            double ndH = Vector3d.Dot(n, h);
            double oUt_H = Vector3d.Dot(vectorOut, h);
            double ndOut = Vector3d.Dot(n, vectorOut);
            double ndIn = Vector3d.Dot(n, vectorIn);
            double sinInToOut = Math.Sqrt(1 - ndIn * ndIn);
            // Refraction from index 1.0 into a coat of index 1.5: at thetaIn 30 degrees, sin 0.5
            // becomes 0.333 and its cosine 0.943.
            double sinOutToIn = 1.0 * sinInToOut / 1.5; //from snell law
            double cosOutToIn = Math.Sqrt(1 - sinOutToIn * sinOutToIn);
            //Clear Coat NON pol
            double fresnelCoatAverage;
            double fresnelUnderlyingMaterial;
            if (ClearCoat)
            {
                // Unpolarised Fresnel: R averages the squared s and p amplitudes, and T averages
                // the squared transmitted ones scaled by 1.5 cos t / cos i. At normal incidence rs
                // = -0.2, rp = 0.2, R = 0.04 and T = 0.96, which sum to 1.
                double rsCoat = (1.0 * ndIn - 1.5 * cosOutToIn) / (1.0 * ndIn + 1.5 * cosOutToIn);
                double rpCoat = (1.5 * ndIn - 1.0 * cosOutToIn) / (1.5 * ndIn + 1.0 * cosOutToIn);
                double tsProjectionOntoP = (2 * ndIn) / (1.0 * ndIn + 1.5 * cosOutToIn);
                double tpProjectionOntoP = (2 * ndIn) / (1.5 * ndIn + 1.0 * cosOutToIn);

                double R = ((rsCoat * rsCoat) + (rpCoat * rpCoat)) / 2d;
                double T = (((1.5 * cosOutToIn) * ((tpProjectionOntoP * tpProjectionOntoP) + (tsProjectionOntoP * tsProjectionOntoP))) / (ndIn * 2));
                fresnelCoatAverage = R;
                fresnelUnderlyingMaterial = T;
            }
            else
            {
                // Without a coat nothing is reflected on top and everything reaches the layer
                // below.
                fresnelCoatAverage = 0;
                fresnelUnderlyingMaterial = 1;
            }

            //metallic flake NON polarized
            double k1 = 2 * ndH;
            double den = oUt_H;
            // Masking and shadowing term, capped at 1.
            double geomFac = Math.Min(1, Math.Min(k1 * ndOut / den, k1 * ndIn / den));

            // Schlick-style blend: equals ReflectanceMetallicFlakeAtNormalAngle when out and h
            // coincide, and rises toward 1 at grazing angles.
            double fresnelFac = ReflectanceMetallicFlakeAtNormalAngle + Math.Pow(1 - oUt_H, 5) *
                (1 - ReflectanceMetallicFlakeAtNormalAngle);
            // The flake reflectance acts as the background under half the layer thickness.
            double kubelkaMunkFac = KubelkaMunkMix(fresnelFac, thickness / 2);
            double den2 = Math.PI * ndIn * ndOut;
            // AngularDistMetal is a constant factor here, and the result is divided by pi times
            // both cosines.
            double metallicComponent = RatioMetal * kubelkaMunkFac * AngularDistMetal * geomFac / den2;

            //------------------
            //Combination
            return fresnelCoatAverage + fresnelUnderlyingMaterial *
                        ((1 - RatioMetal) * intensity + metallicComponent);
        }

        /// <summary>
        /// The order must match the indices that SetParameters reads.
        /// </summary>
        public override object[] GetParameters()
        {
            return [Active, RatioMetal, AngularDistMetal, thickness, ReflectanceMetallicFlakeAtNormalAngle, ClearCoat];
        }

        /// <summary>
        /// A length other than 6 throws inside the try and is swallowed, leaving every field
        /// unchanged. A cast that fails midway keeps the fields already assigned and leaves
        /// BufferLoaded as it was.
        /// </summary>
        public override void SetParameters(object[] data)
        {
            try
            {
                if (data.Length != 6)
                    throw new Exception("data has an unsupported length in DurikovicBRDF2");
                Active = (bool)data[0];
                RatioMetal = (double)data[1];
                AngularDistMetal = (double)data[2];
                thickness = (double)data[3];
                ReflectanceMetallicFlakeAtNormalAngle = (double)data[4];
                ClearCoat = (bool)data[5];
                // Makes the next BeforeRenderCommands regenerate the table with the new values.
                BufferLoaded = false;
            }
            catch (Exception)
            {
            }
        }
    }
}
