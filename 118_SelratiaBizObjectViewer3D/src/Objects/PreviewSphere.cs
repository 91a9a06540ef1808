/*
 * Renders a smooth-shaded material preview sphere of radius 2, with a PreviewFloor as its child
 * object. The constructor keeps the material's Transparency property. Each frame, PrepareRender
 * uploads camera, light and viewport values and binds vertex state. It then passes the shader, the
 * vertex count and the floor's offscreen texture handle to that property's preparation pass before
 * the sphere is drawn. Vertices interleave a position and a normal, at six floats each.
 */
using Selratia.Biz.ObjectViewer3D.Material;
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;
using Selratia.Biz.ObjectViewer3D.Tools;

using OpenTK.Graphics.OpenGL;

using System;
using System.Reflection;

namespace Selratia.Biz.ObjectViewer3D.Objects;

public class PreviewSphere : Object3D
{
    public int SphereNumPoint
    {
        get
        {
            return sphereNumPoints;
        }
    }

    private float Radius;
    private int sphereNumPoints;

    private int vbo;
    private int vao;

    private int screenWidth;
    private int screenHeight;

    private PreviewFloor floor;
    private Transparency transparency;

    /// <summary>
    /// PrepareRender calls the Transparency property unconditionally, so the material must have
    /// one. If the material has several, the last one in the list is kept.
    /// </summary>
    public PreviewSphere(MaterialBase material) : base(material)
    {
        Radius = 2f;

        floor = new PreviewFloor();
        // The floor's offscreen texture is later handed to the transparency pass through
        // GetTextureAddress.
        ChildObjects.Add(floor);

        foreach(MaterialProperty prop in Material.Properties)
        {
            if(prop is Transparency)
            {
                transparency = (Transparency)prop;
            }
        }
    }

    protected override bool CreateBuffer()
    {
        // Generates triangles with a position and a normal at each vertex.
        TriangleV3Fn3F[] trig = Sphere.CreateNSphereSmooth(4, Radius);

        // Each triangle has three vertices, so 1280 triangles give 3840 vertices to draw.
        sphereNumPoints = trig.Length * 3;

        vbo = GL.GenBuffer();

        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(TriangleV3Fn3F.SizeInFloats() * trig.Length), trig, BufferUsageHint.StaticDraw);

        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            vao = GL.GenVertexArray();
            GL.BindVertexArray(vao);

            GL.UseProgram(Shader.ProgramId);
            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
            // A stride of 24 bytes holds three position floats followed by three normal floats;
            // the normal starts at byte offset 12.
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 24, 0);

            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_normal"));
            // The normal attribute reads the second half of each 24-byte vertex.
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_normal"), 3, VertexAttribPointerType.Float, false, 24, 12);

            GL.EnableVertexAttribArray(0);
            GL.BindVertexArray(0);
        }

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        // Viewport
        int[] view = new int[4];
        GL.GetInteger(GetPName.Viewport, view);
        // Unlike PreviewFloor, this size is not clamped, so a zero-sized viewport passes 0 to the
        // shader.
        screenWidth = view[2];
        screenHeight = view[3];

        return true;
    }

    protected override void DeleteBuffer()
    {
        GL.DeleteBuffer(vbo);
        if(Engine3D.OpenGLVersion.Major >= 3)
            GL.DeleteVertexArray(vao);
        BufferLoaded = false;
    }

    protected override bool CreateShader()
    {
        Shader = new GlslShaderBase(
            Assembly.GetExecutingAssembly(),
            "Selratia.Biz.ObjectViewer3D.GLSL.Objects.",
            "MaterialSphere.vert",
            "MaterialSphere.frag");
        return true;
    }

    protected override void DeleteShader()
    {
    }

    protected override void PrepareRender()
    {
        // Depth testing keeps nearer faces of the sphere in front of farther ones.
        GL.Enable(EnableCap.PolygonSmooth);
        GL.Enable(EnableCap.DepthTest);

        GL.UniformMatrix4(Shader.GetUniformLocation("u_mvpMat"), false, ref EngineContext.CurrentCamera.VpMat);
        GL.UniformMatrix4(Shader.GetUniformLocation("u_mvMat"), false, ref EngineContext.CurrentCamera.VMat);
        GL.UniformMatrix4(Shader.GetUniformLocation("u_invRotMat"), false, ref EngineContext.CurrentCamera.InvRotMat);

        GL.Uniform3(Shader.GetUniformLocation("u_cameraPos"), EngineContext.CurrentCamera.Position);
        GL.Uniform3(Shader.GetUniformLocation("u_lightPos"), EngineContext.PointLight.Position);

        // These are the integer viewport sizes captured in CreateBuffer; they are not refreshed
        // here if the viewport changes.
        GL.Uniform1(Shader.GetUniformLocation("u_screenWidth"), screenWidth);
        GL.Uniform1(Shader.GetUniformLocation("u_screenHeight"), screenHeight);

        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        // On OpenGL 3 or later the vertex array replays the attribute setup; older contexts
        // describe both attributes here on every frame.
        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.BindVertexArray(vao);
        }
        else
        {
            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_normal"));
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_normal"), 3, VertexAttribPointerType.Float, false, 24, 12);
        }

        // Runs last, after uniforms and vertex state are set. It receives the shader, the vertex
        // count and the floor's texture handle, which is 0 below OpenGL 3.
        transparency.PreparationPass(Shader, sphereNumPoints, floor.GetTextureAddress());
    }

    protected override void RenderToFramebuffer()
    {
        // Draws every sphere vertex as triangles with the state prepared above.
        GL.DrawArrays(PrimitiveType.Triangles, 0, sphereNumPoints);
    }

    protected override void FinishRender()
    {
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        if(Engine3D.OpenGLVersion.Major >= 3)
            GL.BindVertexArray(0);
    }
}
