/*
 * Holds four Blinn-Phong weights and uploads them to the shader as float uniforms whenever
 * BeforeRenderCommands runs. The constructor routes its defaults through SetParameters, so both
 * paths set the same fields, and any change made between renders reaches the shader on the next
 * call.
 */
using OpenTK.Graphics.OpenGL;

namespace Selratia.Biz.ObjectViewer3D.Material.Unused;

/// <summary>
///  Blinn's refinement of the Phong reflection model.
/// </summary>
public class BlinnPhong : MaterialProperty
{

    #region public fields
    public float Ambient;
    public float Diffuse;
    public float Specular;
    public float SpecularPower;
    #endregion

    /// <summary>
    /// Initializes a new instance of the BlinnPhong class.
    /// </summary>
    public BlinnPhong(float ambient = 0.3f, float diffuse = 0.9f, float specular = 0.7f, float specularPower = 15) : base("BlinnPhong", "BlinnPhong.frag")
    {
        SetParameters(ambient, diffuse, specular, specularPower);
    }

    /// <summary>
    /// Typed overload with the same defaults as the constructor; calling it with no arguments
    /// resets all four weights.
    /// </summary>
    public void SetParameters(float ambient = 0.3f, float diffuse = 0.9f, float specular = 0.7f, float specularPower = 15) 
    {
        Ambient = ambient;
        Diffuse = diffuse;
        Specular = specular;
        SpecularPower = specularPower;

    }

    /// <inheritdoc cref="MaterialProperty.BeforeRenderCommands(Tools.GlslShaderBase)"/>
    public override void BeforeRenderCommands(Tools.GlslShaderBase shader)
    {
        GL.Uniform1(shader.GetUniformLocation("u_blinnPhong_k_ambient"), Ambient);
        GL.Uniform1(shader.GetUniformLocation("u_blinnPhong_k_diffuse"), Diffuse);
        GL.Uniform1(shader.GetUniformLocation("u_blinnPhong_k_specular"), Specular);
        // The exponent is sent as a float like the others, so the default 15 arrives as 15.0.
        GL.Uniform1(shader.GetUniformLocation("u_blinnPhong_k_specular_power"), SpecularPower);
    }
}
