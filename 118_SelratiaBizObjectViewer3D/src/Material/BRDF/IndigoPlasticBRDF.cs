/*
 * Evaluates a plastic-like BRDF per wavelength as kd times the spectral intensity plus a
 * Cook-Torrance-style specular lobe. The lobe is built from a Beckmann distribution, a Schlick
 * Fresnel term and a clamped geometric term. The specular part ignores intensity, so it adds the
 * same amount to every wavelength and pulls bright highlights toward neutral. Parameters travel as
 * a five-element object array shared by GetParameters and SetParameters.
 */
using OpenTK.Mathematics;

using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry;
using Exception = System.Exception;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF
{
    internal class IndigoPlasticBRDF : SpectralBRDFBase
    {
        private Color4 DiffuseColor { get; set; }
        private Color4 SpecularColor { get; set; }

        /// <summary>
        /// Diffuse weight, fixed at 1 by the constructor and not part of the parameter array.
        /// </summary>
        private double kd;
        private double microfacetM;
        private double microfacetO;
        private double indiceRefraction;
        /// <summary>
        /// Reflectance at normal incidence: index 1.5 gives 0.5 squared over 2.5 squared = 0.04.
        /// </summary>
        private double inc0;

        /// <summary>
        /// Added to denominators so a zero dot product at grazing directions does not divide by
        /// zero.
        /// </summary>
        private const double epsilon = 0.000001;

        public IndigoPlasticBRDF(double[] spectrum, int steps = 16) : base(spectrum, steps, "BRDF", "BRDF.frag")
        {
            DiffuseColor = new Color4(0.5f, 0.5f, 0.5f, 1f);
            SpecularColor = new Color4(1f, 1f, 1f, 1f);
            kd = 1;
            microfacetM = 0.2;
            microfacetO = -1;
            indiceRefraction = 1.5;
            inc0 = (indiceRefraction - 1) * (indiceRefraction - 1) / ((indiceRefraction + 1) * (indiceRefraction + 1));

            double roughness =  1;
            double Anisotropy = -1;
            // Roughness 1 gives microfacetM = 0.004 + 0.05 = 0.054.
            this.microfacetM = 0.004*roughness*roughness + 0.05;
            // A negative value is replaced with microfacetM on the first CalculateSpectralBRDF
            // call.
            this.microfacetO = Anisotropy;
        }
        protected override double CalculateSpectralBRDF(double thetaIn, double thetaOut, double phi, double intensity)
        {
            var vectorIn = new Vector3d(Math.Sin(thetaIn), 0 , Math.Cos(thetaIn));
            var vectorOut = new Vector3d(Math.Sin(thetaOut) * Math.Cos(phi), 
                                         Math.Sin(thetaOut) * Math.Sin(phi), 
                                         Math.Cos(thetaOut));
            double PIInv = 1.0 / Math.PI;
            Vector3d n = new Vector3d(0, 0, 1);
            var h = Vector3d.Normalize(vectorIn + vectorOut);
            double F = Fresnel(1 * inc0, vectorOut, h);
            double G = GeometricAttenuation(n, h, vectorOut, vectorIn);
            // The replacement is stored, so GetParameters afterwards reports microfacetM in this
            // slot.
            if (microfacetO < 0) microfacetO = microfacetM;
            // Divides by (n·out + epsilon) twice, i.e. by the square of the outgoing cosine.
            double D = Microdist(n, h, microfacetM) * G * PIInv / (Vector3d.Dot(n, vectorOut) + epsilon) / (Vector3d.Dot(n, vectorOut) + epsilon);
            // Diffuse part scales with the sample; the specular part D * F is the same for every
            // wavelength.
            return kd * intensity + D * F;

        }

        //f0 inc0, vectorOut.
        private double Fresnel(double f0, Vector3d vectorOut, Vector3d h)
        {
            // The absolute value keeps woh in [0, 1] even when h faces away from out.
            double woh = Math.Abs(Vector3d.Dot(h, vectorOut));
            // Fifth-power Schlick blend: woh 1 gives f0, and woh 0 gives 1.
            return f0 + (1 - f0) * (1 - woh) * (1 - woh) * (1 - woh) * (1 - woh) * (1 - woh);
        }

        private double GeometricAttenuation(Vector3d n, Vector3d h, Vector3d v, Vector3d l)
        {
            double noh = Vector3d.Dot(n, h);
            double nov = Vector3d.Dot(n, v);
            double oUt_H = Vector3d.Dot(v, h);
            double noWi = Vector3d.Dot(n, l);
                // slight rewrite of Cook-torrence geometric mask term to take into account work by Ashikhmin.
                // must take into account any effects from the mask and shadow terms.
            double a = 2 * (noh * nov) / (oUt_H + epsilon);
            double b = 2 * (noh * noWi) / (oUt_H + epsilon);
            double G = Math.Min( a,b);
            // Clamps to [0, 1]; either ratio goes negative when a direction lies below the
            // surface.
            G = Math.Min(1.0, G);
            G = Math.Max(0.0, G);
            return G;
        }

        /// <summary>
        /// Computes exp(-tan^2 / m^2) / (4 m^2 cos^4) for the angle between n and h. At noh = 1 the
        /// exponent is 0, so m = 0.054 returns 0.25 / 0.002916 = 85.7.
        /// </summary>
        private double Microdist(Vector3d n, Vector3d h, double m)
        {
            double noh = Vector3d.Dot(n, h);
            //Beckmann distribution function.
            double tModM = (noh*noh - 1.0)/noh/noh/m/m;
            return (0.25/(m*m*noh*noh*noh*noh)*Math.Exp(tModM));
        }

        public override object[] GetParameters()
        {
            return [Active, microfacetM, microfacetO, indiceRefraction, inc0];
        }

        /// <summary>
        /// inc0 is taken as given rather than recomputed from indiceRefraction. A length other than
        /// 5 is swallowed with no change; a cast that fails midway keeps the earlier fields and
        /// leaves BufferLoaded set.
        /// </summary>
        public override void SetParameters(object[] data)
        {
            try
            {
                if (data.Length != 5)
                    throw new Exception("data has an unsupported length in IndigoPlasticBRDF");
                Active = (bool)data[0];
                microfacetM   = (double)data[1];
                microfacetO = (double)data[2];
                indiceRefraction = (double)data[3];
                inc0 = (double)data[4];
                BufferLoaded = false;
            }
            catch (Exception)
            {
            }
        }
    }
}
