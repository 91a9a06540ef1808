/*
 * Wraps the program for single-color Lab lines. It pairs the shared CIELab3DLine vertex shader
 * with a single-color fragment shader, and looks up the position attribute and the Mvp, Lab2Eye,
 * color, UseLch and scale uniforms by name once the base class has set ProgId.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.LabLines;

public sealed class LabLineSingleColorShader : GLSLShaderBase
{
    public GLSLAttribute Position { get; private set; }

    public GLSLUniform MvpMatrix { get; private set; }
    public GLSLUniform Lab2EyeMatrix { get; private set; }
    public GLSLUniform Color { get; private set; }
    public GLSLUniform UseLch { get; private set; }
    public GLSLUniform ScaleMatrix { get; private set; }

    internal LabLineSingleColorShader()
        : base("CIELab3DLine.vert", "CIELab3DLineSingleColor.frag")
    {
        AddAttribute(Position = new(ProgId, "a_position"));

        AddUniform(MvpMatrix = new(ProgId, "u_mvpMatrix"));
        AddUniform(Lab2EyeMatrix = new(ProgId, "u_Lab2EyeMatrix"));
        AddUniform(Color = new(ProgId, "u_color"));
        AddUniform(UseLch = new(ProgId, "u_useLch"));
        AddUniform(ScaleMatrix = new(ProgId, "u_scaleMatrix"));
    }
}
