/*
 * Holds fifteen scalar paint parameters and a nine-value observer array, and copies them all into
 * uniforms of Durikovic.frag before each draw. Nothing is precomputed or uploaded as a texture.
 * Values change only through SetParameters or by writing the public fields.
 */
using OpenTK.Graphics.OpenGL;

using Selratia.Biz.ObjectViewer3D.Tools;

namespace Selratia.Biz.ObjectViewer3D.Material.Unused
{
    public class Durikovic : MaterialProperty
    {
        /// <summary>
        /// Each public float maps to a uniform named u_durikovic_ followed by the field name in
        /// camel case.
        /// </summary>
        public float RefractionIndex1;

        public float RefractionIndex2;

        public float RatioVisibleMetallicFlakes;

        public float RatioVisiblePearlescentFlakes;

        public float NormColorOverWhite;

        public float NormColorOverBlack;

        public float ReflectancePrimer;

        public float ThicknessPigmentedLayer;

        public float DepthMetallicFlakes;

        /// <summary>
        /// Like every field here, sent unchanged; this class applies no range check to any value.
        /// </summary>
        public float MetallicRefractionIndex1;

        public float MetallicRefractionIndex2;

        public float ReflectancePearlescentFlakeAtNormalAngle;

        public float DepthPearlescentFlakes;

        public float DistributionMetallicFlakes;

        public float DistributionPearlescentFlakes;

        /// <summary>
        /// Null until SetParameters runs. BeforeRenderCommands reads its Length, so drawing before
        /// SetParameters throws a NullReferenceException.
        /// </summary>
        public float[] CIEStandardObserver;

        /// <summary>
        /// All floats start at 0.
        /// </summary>
        public Durikovic() :
            base("Durikovic", "Durikovic.frag")
        {
        }

        /// <summary>
        /// Assigns the arguments in declaration order, so callers must pass them in exactly this
        /// sequence. All fifteen are floats, so a swapped pair still compiles.
        /// </summary>
        public void SetParameters(float refractionIndex1, float refractionIndex2, float ratioVisibleMetallicFlakes,
                                    float ratioVisiblePearlescentFlakes, float normColorOverWhite,
                                    float normColorOverBlack, float reflectancePrimer, float thicknessPigmentedLayer,
                                    float depthMetallicFlakes, float metallicRefractionIndex1,
                                    float metallicRefractionIndex2, float reflectancePearlescentFlakeAtNormalAngle,
                                    float depthPearlescentFlakes, float distributionMetallicFlakes,
                                    float distributionPearlescentFlakes)
        {
            RefractionIndex1 = refractionIndex1;
            RefractionIndex2 = refractionIndex2;
            RatioVisibleMetallicFlakes = ratioVisibleMetallicFlakes;
            RatioVisiblePearlescentFlakes = ratioVisiblePearlescentFlakes;
            NormColorOverWhite = normColorOverWhite;
            NormColorOverBlack = normColorOverBlack;
            ReflectancePrimer = reflectancePrimer;
            ThicknessPigmentedLayer = thicknessPigmentedLayer;
            DepthMetallicFlakes = depthMetallicFlakes;
            MetallicRefractionIndex1 = metallicRefractionIndex1;
            MetallicRefractionIndex2 = metallicRefractionIndex2;
            ReflectancePearlescentFlakeAtNormalAngle = reflectancePearlescentFlakeAtNormalAngle;
            DepthPearlescentFlakes = depthPearlescentFlakes;
            DistributionMetallicFlakes = distributionMetallicFlakes;
            DistributionPearlescentFlakes = distributionPearlescentFlakes;

            // Rebuilt on every call with the same nine values, whatever the arguments.
            CIEStandardObserver = new[]
                                        {
                                            0.7f, 0.2f, 0.2f,
                                            0.7f, 0.2f, 0.2f,
                                            0.7f, 0.2f, 0.2f
                                        };
        }

        /// <summary>
        /// Looks up each location by name on every draw. Uniform calls apply to the program in use,
        /// so the shader must already be bound.
        /// </summary>
        public override void BeforeRenderCommands(GlslShaderBase shader)
        {
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_refractionIndex1"), RefractionIndex1);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_refractionIndex2"), RefractionIndex2);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_ratioVisibleMetallicFlakes"), RatioVisibleMetallicFlakes);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_ratioVisiblePearlescentFlakes"),RatioVisiblePearlescentFlakes);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_normColorOverWhite"), NormColorOverWhite);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_normColorOverBlack"), NormColorOverBlack);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_reflectancePrimer"), ReflectancePrimer);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_thicknessPigmentedLayer"), ThicknessPigmentedLayer);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_depthMetallicFlakes"), DepthMetallicFlakes);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_metallicRefractionIndex1"), MetallicRefractionIndex1);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_metallicRefractionIndex2"), MetallicRefractionIndex2);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_reflectancePearlescentFlakeAtNormalAngle"),ReflectancePearlescentFlakeAtNormalAngle);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_depthPearlescentFlakes"), DepthPearlescentFlakes);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_distributionMetallicFlakes"), DistributionMetallicFlakes);
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_distributionPearlescentFlakes"), DistributionPearlescentFlakes);
            // Sends the whole array in one call, with its element count taken from the array
            // length.
            GL.Uniform1(shader.GetUniformLocation("u_durikovic_cieStandardObserver"), CIEStandardObserver.Length, CIEStandardObserver);
        }
    }
}
