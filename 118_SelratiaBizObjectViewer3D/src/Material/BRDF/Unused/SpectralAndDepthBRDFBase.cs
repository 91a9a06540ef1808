/*
 * Bakes a spectral BRDF into a four-dimensional RGBA texture and binds it for a shader. Subclasses
 * supply CalculateSpectralBRDF. Generate1DData evaluates it over a grid of azimuth, outgoing and
 * incoming angles for each spectrum sample, converts each resulting spectrum to a colour, and lays
 * the texels out in one flat array. CreateBuffer uploads that array once and then sets
 * BufferLoaded. BeforeRenderCommands calls CreateBuffer before every draw, so clearing
 * BufferLoaded makes the next render regenerate the data.
 */
using System;
using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;

using Selratia.Biz.ObjectViewer3D.Tools;
using Selratia.Services;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF.Unused;

public class SpectralAndDepthBrdfBase : SpectralBRDFBase
{
    /// <summary>
    /// Holds the texel array only between generation and upload; CreateBuffer sets it back to null
    /// afterwards.
    /// </summary>
    protected Color4[] Data;

    protected const double MinDepth = 0.0d;
    protected const double MaxDepth = 1.0d;

    #region constructor

    protected SpectralAndDepthBrdfBase(double[] spectrum, int steps = 8)
        : base(spectrum, steps, "SpectralAndDepthBRDF", "SpectralAndDepthBRDF.frag") { }

    #endregion

    #region data calculating

    /// <summary>
    /// Maps step linearly onto [MinDepth, MaxDepth]; with Steps = 8, step 0 gives 0.0 and step 7
    /// gives 1.0.
    /// </summary>
    protected double GetDepth(int step)
    {
        var currentStep = (double)step / (Steps - 1);
        return (MaxDepth - MinDepth) * currentStep + MinDepth;
    }

    protected Color4[] Generate1DData()
    {
        // Steps⁴ texels: the default 8 steps gives 4096, each costing SpectrumSteps BRDF
        // evaluations.
        var data = new Color4[Steps * Steps * Steps * Steps];
        for (var sliceNr = 0; sliceNr < Steps; sliceNr++)
        {
            // The index is sliceNr·S³ + i·S² + j·S + k, so thetaIn (k) varies fastest. For S = 8,
            // sliceNr 1, i 2, j 3, k 4 lands at 512 + 128 + 24 + 4 = 668. sliceNr sets only the
            // offset; the angles come from i, j and k.
            var sliceNrIndex = sliceNr * Steps * Steps * Steps;
            for (var i = 0; i < Steps; i++)
            {
                var sliceIIndex = i * Steps * Steps;
                // Through GetAngle, phi is sampled up to a maximum of π and both thetas up to π/2.
                var phi = GetAngle(i, Math.PI);

                for (var j = 0; j < Steps; j++)
                {
                    var sliceJIndex = j * Steps;
                    var thetaOut = GetAngle(j, Math.PI * 0.5);
                    for (var k = 0; k < Steps; k++)
                    {
                        var thetaIn = GetAngle(k, Math.PI * 0.5);

                        var result = new double[SpectrumSteps];
                        // Each spectrum sample is passed as the intensity argument, so every
                        // per-wavelength result depends on that sample.
                        for (var nx = 0; nx < SpectrumSteps; nx++)
                        {
                            var value = CalculateSpectralBRDF(thetaIn, thetaOut, phi, Spectrum[nx]);
                            result[nx] = value;
                        }

                        // The spectrum is converted to a colour with a D65 illuminant and the
                        // matching D65 coordinate condition, treating it as a reflectance.
                        var cqCalc = Light.GetInstance(
                            SpectrumSteps,
                            10,
                            "D65",
                            Spectrometer.Abstractions.Constants.BandpassCorrectedState.Illuminant
                        );
                        var spc = new ColorCoordinateEx(
                            result,
                            SpectrumDescriptorImpl.DEFAULT_NO_GLOSS,
                            cqCalc,
                            CoordCalcConditionImpl.D65_10_COORD_CALC_COND,
                            Spectrometer.Abstractions.Constants.BandpassCorrectedState.Reflectance
                        );
                        // The computed colour is written out as the texel value.
                        var color = new Color4(
                            (byte)((ColorCoordinate)spc).R,
                            (byte)((ColorCoordinate)spc).G,
                            (byte)((ColorCoordinate)spc).B,
                            (byte)255
                        );

                        data[sliceNrIndex + sliceIIndex + sliceJIndex + k] = color;
                    }
                }
            }
        }

        // Marks generation done; BufferLoaded is set separately, only after upload.
        DataGenerated = true;

        return data;
    }

    #endregion

    /// <summary>
    /// Does nothing once BufferLoaded is true; subclasses clear that flag to force a rebuild.
    /// </summary>
    protected override void CreateBuffer()
    {
        if (BufferLoaded)
        {
            return;
        }

        Data = Generate1DData();

        TextureLocation = GL.GenTexture();

        // Unit 2 must match the value written to u_brdfTexture in BeforeRenderCommands.
        GL.ActiveTexture(TextureUnit.Texture2);
        GL.BindTexture(TextureTarget.Texture4DSgis, TextureLocation);

        // Linear filtering interpolates between neighbouring angle samples. Clamping on all four
        // axes keeps lookups at the grid ends from wrapping around to the opposite end.
        GL.TexParameter(
            TextureTarget.Texture4DSgis,
            TextureParameterName.TextureMinFilter,
            (int)TextureMinFilter.Linear
        );
        GL.TexParameter(
            TextureTarget.Texture4DSgis,
            TextureParameterName.TextureMagFilter,
            (int)TextureMagFilter.Linear
        );
        GL.TexParameter(
            TextureTarget.Texture4DSgis,
            TextureParameterName.TextureWrapS,
            (int)TextureWrapMode.ClampToEdge
        );
        GL.TexParameter(
            TextureTarget.Texture4DSgis,
            TextureParameterName.TextureWrapT,
            (int)TextureWrapMode.ClampToEdge
        );
        GL.TexParameter(
            TextureTarget.Texture4DSgis,
            TextureParameterName.TextureWrapR,
            (int)TextureWrapMode.ClampToEdge
        );
        GL.TexParameter(
            TextureTarget.Texture4DSgis,
            TextureParameterName.TextureWrapQSgis,
            (int)TextureWrapMode.ClampToEdge
        );

        // Uploads a Steps×Steps×Steps×Steps image at mip level 0 through the SGIS 4D texture
        // extension, which the driver must support.
        GL.Sgis.TexImage4D(
            TextureTarget.Texture4DSgis,
            0, //Mip map Level
            InternalFormat.Rgba,
            Steps,
            Steps,
            Steps,
            Steps,
            0,
            PixelFormat.Rgba,
            PixelType.Float,
            Data
        );

        // Unbinds so later texture calls on this unit do not alter the BRDF texture.
        GL.BindTexture(TextureTarget.Texture4DSgis, 0);

        // Only the GPU copy is kept; the CPU array is released.
        Data = null;

        BufferLoaded = true;
    }

    #region rendering

    /// <summary>
    /// Runs before each draw. The build is skipped when already loaded, then the texture is bound
    /// to unit 2 and the sampler uniform and base colour are set on the given shader.
    /// </summary>
    public override void BeforeRenderCommands(GlslShaderBase shader)
    {
        CreateBuffer();

        GL.ActiveTexture(TextureUnit.Texture2);
        GL.BindTexture(TextureTarget.Texture4DSgis, TextureLocation);

        GL.Uniform1(shader.GetUniformLocation("u_brdfTexture"), 2);
        GL.Uniform4(shader.GetUniformLocation("u_brdf_baseColor"), BaseColor);
    }

    public override void AfterRenderCommands(GlslShaderBase shader)
    {
        // Unbinds from whichever texture unit is currently active.
        GL.BindTexture(TextureTarget.Texture4DSgis, 0);
    }

    #endregion
}
