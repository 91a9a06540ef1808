/*
 * Draws a triangle mesh as a single-coloured hull in the 3D CIELab view through OpenGL. The
 * triangles stay on the CPU until the first visible Render after construction or after Update. At
 * that point they are uploaded together with per-vertex normals derived from them. Render picks
 * the plain or Blinn-Phong shader from the shared ContextCieLab3D and enables alpha blending for a
 * translucent colour. If drawing throws, it rebuilds that shader and the buffers and tries once
 * more. Matrices and lighting are read from the context on every call, so camera and LCh/Lab
 * changes need no new upload.
 */
using System.Drawing;
using CIELab3D.ConvexHull;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer.Objects;

public class ColorHull3D : Object3D
{
    /// <summary>
    /// GPU buffer of per-vertex normals laid out in the same order as the position buffer Vbo, so
    /// both attributes are read with the same vertex index.
    /// </summary>
    protected int VboNormal;
    /// <summary>
    /// Kept as 0 or 1 rather than bool so it can be passed straight to the integer shader uniform
    /// in both render paths.
    /// </summary>
    private int useTrueColor;

    private global::CIELab3D.ConvexHull.TriangleV3F[] Triangles;
    /// <summary>
    /// True while Vbo and VboNormal hold live buffers: Render uploads when it is false, and Dispose
    /// only deletes when it is true.
    /// </summary>
    private bool bufferLoaded;

    public bool UseTrueColor
    {
        get => useTrueColor == 1;
        set => useTrueColor = value ? 1 : 0;
    }

    public bool Visible { get; set; }
    /// <summary>
    /// Set by CreateBuffer to the uploaded triangle count; each draw call issues three vertices per
    /// triangle from it.
    /// </summary>
    public int NumTriangles { get; set; }
    public Color4 Color { get; set; }

    private Shader.Hull.HullShader Shader = new();

    private Shader.Hull.HullShaderBlinnPhong ShaderBlinnPhong = new();

    public ColorHull3D(TriangleV3F[] triangles, Color4 hullColor)
    {
        Shader = new Shader.Hull.HullShader();
        Color = hullColor;
        UseTrueColor = false;
        Visible = true;
        Triangles = triangles;
    }

    /// <summary>
    /// Only swaps the array and frees the GPU buffers; the new triangles are uploaded lazily on the
    /// next visible Render.
    /// </summary>
    public void Update(TriangleV3F[] triangles)
    {
        Triangles = triangles;
        Dispose();
    }

    public void CreateBuffer()
    {
        // Face normals are computed first and fed to the vertex-normal step, whose result keeps
        // the triangle layout with each vertex's position field carrying its normal.
        var triangleFaceNormals = TriangleV3F.ComputeFaceNormals(Triangles);
        triangleFaceNormals = TriangleV3F.ComputeVertexNormalsSlow(Triangles, triangleFaceNormals);

        // Every normal is negated in place, reversing its direction; only the normal array is
        // changed, never Triangles.
        for (var i = 0; i < triangleFaceNormals.Length; i++)
        {
            triangleFaceNormals[i].v1.position = -triangleFaceNormals[i].v1.position;
            triangleFaceNormals[i].v2.position = -triangleFaceNormals[i].v2.position;
            triangleFaceNormals[i].v3.position = -triangleFaceNormals[i].v3.position;
        }

        // Positions and normals go into two separate static buffers in the same triangle order, so
        // vertex k of one pairs with vertex k of the other.
        GL.GenBuffers(1, out Vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        GL.BufferData(BufferTarget.ArrayBuffer,
            (IntPtr)(TriangleV3F.SizeInFloats() * Triangles.Length),
            Triangles, BufferUsageHint.StaticDraw);

        GL.GenBuffers(1, out VboNormal);
        GL.BindBuffer(BufferTarget.ArrayBuffer, VboNormal);
        GL.BufferData(BufferTarget.ArrayBuffer,
            (IntPtr)(TriangleV3F.SizeInFloats() * triangleFaceNormals.Length),
            triangleFaceNormals, BufferUsageHint.StaticDraw);

        // Unbinding leaves no array buffer bound, so later buffer calls elsewhere cannot modify
        // these buffers.
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        NumTriangles = Triangles.Length;
        bufferLoaded = true;
    }

    public void Render(ContextCieLab3D contextCieLab3D)
    {
        if (!Visible) return;

        if (!bufferLoaded)
            CreateBuffer();

        // Blending is switched on only when alpha is not exactly 1; for example, A = 0.5 mixes the
        // hull half-and-half with what is already drawn, and the check after drawing turns it off
        // again.
        if (Color.A != 1.0f)
        {
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
        }

        // When drawing throws, a new shader object is built and the buffers are recreated, then
        // the draw is retried once. An exception from the retry propagates to the caller.
        if (contextCieLab3D.UseBlinnPhong)
            try
            {
                RenderHullBlinnPhong(contextCieLab3D);
            }
            catch (Exception)
            {
                RecoverHullBlinnPhong();
                RenderHullBlinnPhong(contextCieLab3D);
            }
        else
            try
            {
                RenderHull(contextCieLab3D);
            }
            catch (Exception)
            {
                RecoverHull();
                RenderHull(contextCieLab3D);
            }

        if (Color.A != 1.0f) GL.Disable(EnableCap.Blend);
    }

    private void RecoverHull()
    {
        Shader = new Shader.Hull.HullShader();
        CreateBuffer();
    }

    private void RecoverHullBlinnPhong()
    {
        ShaderBlinnPhong = new Shader.Hull.HullShaderBlinnPhong();
        CreateBuffer();
    }

    public void RenderHull(ContextCieLab3D contextCieLab3D)
    {
        // Attributes are enabled before the uniforms and pointers are set, and disabled after the
        // draw, so no arrays are left enabled for other objects.
        GL.UseProgram(Shader.ProgId);
        foreach (var attrib in Shader.Attributes.Values) GL.EnableVertexAttribArray(attrib);

        //Pass to the shader any uniform we need
        GL.UniformMatrix4(Shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);

        // The inverse grid-scale matrix follows the LCh/Lab mode, and the UseLch uniform below
        // passes the same choice to the shader.
        if (contextCieLab3D.UseLCh)
            GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
        else
            GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

        GL.UniformMatrix4(Shader.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);
        GL.UniformMatrix4(Shader.DeltaTransMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

        GL.Uniform1(Shader.UseTrueColor.Id, useTrueColor);
        GL.Uniform1(Shader.UseLch.Id, contextCieLab3D.UseLCh ? 1 : 0);

        GL.Uniform4(Shader.Color.Id, Color);

        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        // Three tightly packed floats per vertex (stride 0, offset 0); a pointer is recorded
        // against the buffer bound at that moment, which is why each bind comes just before its
        // pointer call.
        GL.VertexAttribPointer(Shader.Position.Id, 3, VertexAttribPointerType.Float, false, 0, 0);

        GL.BindBuffer(BufferTarget.ArrayBuffer, VboNormal);
        GL.VertexAttribPointer(Shader.Normal.Id, 3, VertexAttribPointerType.Float, false, 0, 0);


        //Finally render the triangles
        GL.DrawArrays(PrimitiveType.Triangles, 0, NumTriangles * 3);

        foreach (var attrib in Shader.Attributes.Values) GL.DisableVertexAttribArray(attrib);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        if (Color.A != 1.0f) GL.Disable(EnableCap.Blend);
    }

    public void RenderHullBlinnPhong(ContextCieLab3D contextCieLab3D)
    {
        GL.UseProgram(ShaderBlinnPhong.ProgId);

        foreach (var attrib in ShaderBlinnPhong.Attributes.Values) GL.EnableVertexAttribArray(attrib);

        //Pass to the shader any uniform we need
        GL.UniformMatrix4(ShaderBlinnPhong.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);

        if (contextCieLab3D.UseLCh)
            GL.UniformMatrix4(ShaderBlinnPhong.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
        else
            GL.UniformMatrix4(ShaderBlinnPhong.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

        GL.UniformMatrix4(ShaderBlinnPhong.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);
        GL.UniformMatrix4(ShaderBlinnPhong.DeltaTransMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

        GL.Uniform1(ShaderBlinnPhong.UseTrueColor.Id, useTrueColor);
        GL.Uniform1(ShaderBlinnPhong.UseLch.Id, contextCieLab3D.UseLCh ? 1 : 0);

        GL.Uniform4(ShaderBlinnPhong.Color.Id, Color);

        // Light direction, half vector and colours are read from the context on every draw.
        GL.Uniform4(ShaderBlinnPhong.LightDir_Direction.Id, contextCieLab3D.Light.direction);
        GL.Uniform4(ShaderBlinnPhong.LightDir_Halfvector.Id, contextCieLab3D.Light.halfvector);
        GL.Uniform4(ShaderBlinnPhong.LightDir_AmbientColor.Id, contextCieLab3D.Light.ambient_color);
        GL.Uniform4(ShaderBlinnPhong.LightDir_DiffuseColor.Id, contextCieLab3D.Light.diffuse_color);
        GL.Uniform4(ShaderBlinnPhong.LightDir_SpecularColor.Id, contextCieLab3D.Light.specular_color);

        // The hull colour serves as both the ambient and the diffuse material colour, while the
        // specular colour and exponent come from the context's SphereMaterial.
        GL.Uniform4(ShaderBlinnPhong.Material_AmbientColor.Id, Color);
        GL.Uniform4(ShaderBlinnPhong.Material_DiffuseColor.Id, Color);
        GL.Uniform4(ShaderBlinnPhong.Material_SpecularColor.Id, contextCieLab3D.SphereMaterial.specular_color);
        GL.Uniform1(ShaderBlinnPhong.Material_SpecularExponent.Id, contextCieLab3D.SphereMaterial.specular_exponent);

        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        GL.VertexAttribPointer(ShaderBlinnPhong.Position.Id, 3, VertexAttribPointerType.Float, false, 0, 0);

        GL.BindBuffer(BufferTarget.ArrayBuffer, VboNormal);
        GL.VertexAttribPointer(ShaderBlinnPhong.Normal.Id, 3, VertexAttribPointerType.Float, false, 0, 0);

        //Finally render the triangles
        GL.DrawArrays(PrimitiveType.Triangles, 0, NumTriangles * 3);

        foreach (var attrib in ShaderBlinnPhong.Attributes.Values) GL.DisableVertexAttribArray(attrib);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

    }

    /// <summary>
    /// Deletes both GPU buffers and clears bufferLoaded, so a later Render uploads Triangles again;
    /// when nothing is loaded it does nothing.
    /// </summary>
    public void Dispose()
    {
        if (!bufferLoaded) return;

        GL.DeleteBuffers(1, ref Vbo);
        GL.DeleteBuffers(1, ref VboNormal);

        bufferLoaded = false;
    }
}
