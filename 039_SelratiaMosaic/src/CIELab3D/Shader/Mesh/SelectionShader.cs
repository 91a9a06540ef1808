/*
 * Wraps the selection program built from its own vertex and fragment files. It exposes a position
 * attribute and the MvpMatrix, ScaleMatrix, Color, DeltaTransMatrix and UseLch uniforms, whose
 * locations the constructor looks up by name once the base class has set ProgId.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Mesh;

public sealed class SelectionShader : GLSLShaderBase
{
    public GLSLUniform ScaleMatrix { get; private set; }

    public GLSLUniform DeltaTransMatrix { get; private set; }

    public GLSLUniform UseLch { get; private set; }

    public GLSLAttribute Position;
    public GLSLUniform MvpMatrix;

    public GLSLUniform Color;

    internal SelectionShader()
        : base("CIELab3DSelection.vert", "CIELab3DSelection.frag")
    {
        AddAttribute(Position = new(ProgId, "a_position"));
        AddUniform(MvpMatrix = new(ProgId, "u_mvpMatrix"));
        AddUniform(ScaleMatrix = new(ProgId, "u_scaleMatrix"));
        AddUniform(Color = new(ProgId, "u_color"));
        AddUniform(DeltaTransMatrix = new(ProgId, "u_deltaTransMatrix"));
        AddUniform(UseLch = new(ProgId, "u_useLch"));
    }
}
