/*
 * Stores a roughness and a refraction index and uploads both as float uniforms in
 * BeforeRenderCommands. The constructor hands its defaults to SetParameters, so later calls to it
 * change what the next render sends.
 */
using OpenTK.Graphics.OpenGL;

namespace Selratia.Biz.ObjectViewer3D.Material.Unused;

/// <summary>
/// Lighting model used to render surfaces.
/// </summary>
public class CookTorrance : MaterialProperty
{

    #region public fields
    public float RefractionIndex;
    public float RoughnessValue;
    #endregion

    #region ctor
    /// <summary>
    /// Initializes a new instance of the CookTorrance class.
    /// </summary>
    public CookTorrance(float roughnessValue = 0.5f, float refractionIndex = 1.8f) : base("CookTorrance", "CookTorrance.frag")
    {
        SetParameters(roughnessValue, refractionIndex);
    }

    /// <summary>
    /// Takes roughness first and refraction index second, the reverse of the field order above, so
    /// callers must pass them in this order.
    /// </summary>
    public void SetParameters(float roughnessValue, float refractionIndex)
    {
        RefractionIndex = refractionIndex;
        RoughnessValue = roughnessValue;
    }
    #endregion
    /// <inheritdoc cref="MaterialProperty.BeforeRenderCommands(Tools.GlslShaderBase)"/>
    public override void BeforeRenderCommands(Tools.GlslShaderBase shader)
    {
        GL.Uniform1(shader.GetUniformLocation("u_cookTorrance_refractionIndex"), RefractionIndex);
        GL.Uniform1(shader.GetUniformLocation("u_cookTorrance_roughnessValue"), RoughnessValue);
    }
}
