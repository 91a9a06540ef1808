/*
 * Holds a triangle mesh with a position and a normal per vertex, uploads it to an OpenGL buffer
 * and draws it with the material shader, placing it in the scene through a chain of translation
 * matrices. Setting Center, Position or ParentModel rebuilds the model matrix and pushes it into
 * every DynamicObject child, so moving a parent moves its whole subtree. Object3D drives the
 * lifecycle: it calls CreateShader and CreateBuffer lazily on the first render pass, then
 * PrepareRender, RenderToFramebuffer and FinishRender on each pass. An object built without
 * triangles has zero points, so it skips buffer creation and drawing but still passes its
 * transforms to its children. DeltaMax and DeltaMin merge the mesh's extreme vertex values with
 * the children's extents, and MakeCentered uses them to shift the box midpoint to the origin.
 */
using Selratia.Biz.ObjectViewer3D.Material;
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using Selratia.Biz.ObjectViewer3D.Tools;

namespace Selratia.Biz.ObjectViewer3D.Objects;

public class DynamicObject : Object3D
{
    /// <summary>
    /// Interleaved triangle data; it stays null for the parameterless constructor.
    /// </summary>
    private readonly TriangleV3Fn3F[]? bufferData;
    private int vbo;
    private int vao;
    /// <summary>
    /// Vertex count, three per triangle; zero means there is nothing to upload or draw.
    /// </summary>
    private readonly int numPoints;
    public Vector3 Center
    {
        get => center;
        set
        {
            center = value;
            UpdateMovement();
        }
    }

    public Vector3 Position
    {
        get => position;
        set
        {
            position = value;
            UpdateMovement();
        }
    }

    private Matrix4 model = Matrix4.Identity;
    private Vector3 center = Vector3.Zero;
    private Vector3 position = Vector3.Zero;
    private Matrix4 parentModel = Matrix4.Identity;

    protected Matrix4 ParentModel
    {
        get => parentModel;
        set
        {
            parentModel = value;
            UpdateMovement();
        }
    }

    /// <summary>
    /// The result is T(position) combined with ParentModel and T(center); for example, Center
    /// (1,0,0), Position (0,2,0) and an identity parent give a pure translation of (1,2,0).
    /// </summary>
    private void UpdateMovement()
    {
        // RelativeModel holds only the center offset, not Position or the parent transform.
        RelativeModel = Matrix4.CreateTranslation(center);
        model = Matrix4.Mult(ParentModel, RelativeModel);
        model = Matrix4.Mult(Matrix4.CreateTranslation(position), model);
        foreach (var obj in ChildObjects)
        {
            if (obj is DynamicObject dynObj)
            {
                // Assigning through the property runs the child's UpdateMovement, so the new
                // matrix reaches grandchildren as well.
                dynObj.ParentModel = model;
            }
        }
    }

    public Matrix4 RelativeModel { get; private set; } = Matrix4.Identity;

    /// <summary>
    /// Axis extents in object space, with w fixed at 1; they are recomputed only by the triangle
    /// constructor and by MakeCentered.
    /// </summary>
    public Vector4 DeltaMax { get; private set; }
    public Vector4 DeltaMin { get; private set; }

    public DynamicObject()
    {
        numPoints = 0;
        DeltaMax = Vector4.Zero;
        DeltaMin = Vector4.Zero;
    }

    /// <summary>
    /// The extents are computed here from the triangles alone, because children can only be added
    /// after construction.
    /// </summary>
    public DynamicObject(MaterialBase material, TriangleV3Fn3F[] triangles) : base(material)
    {
        bufferData = triangles;
        numPoints = triangles.Length * 3;
        BufferLoaded = false;
        CalculateDeltaVectors();
    }

    /// <summary>
    /// Adding a child neither updates its ParentModel nor recomputes the extents; the child picks
    /// up this model on the next Center, Position or ParentModel change.
    /// </summary>
    public void AddChild(DynamicObject child)
    {
        ChildObjects.Add(child);
    }

    protected override bool CreateBuffer()
    {
        // An empty object reports success, so RenderPass does not treat the missing buffer as a
        // failure and mark it Fatal.
        if (numPoints == 0)
        {
            return true;
        }
        vbo = GL.GenBuffer();
        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        GL.BufferData(BufferTarget.ArrayBuffer, TriangleV3Fn3F.SizeInFloats() * bufferData!.Length, bufferData, BufferUsageHint.StaticDraw);
        // On OpenGL 3 and later, the attribute layout is recorded once in a VAO; older contexts
        // set the pointers on each pass in PrepareRender.
        if (Engine3D.OpenGLVersion.Major >= 3)
        {
            vao = GL.GenVertexArray();
            GL.BindVertexArray(vao);
            // The attribute locations come from the shader program, so CreateShader must already
            // have run, which RenderPass guarantees.
            GL.UseProgram(Shader.ProgramId);
            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
            // Each vertex is six floats: the position at offset 0 and the normal at offset 3
            // floats.
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, sizeof(float) * 6, 0);

            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_normal"));
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_normal"), 3, VertexAttribPointerType.Float, false, sizeof(float) * 6, sizeof(float) * 3);

            GL.EnableVertexAttribArray(0);
            GL.BindVertexArray(0);
        }
        
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        return true;
    }

    protected override void DeleteBuffer()
    {
        // Clearing BufferLoaded makes the next RenderPass call CreateBuffer again, which is how
        // recovery rebuilds the buffer.
        GL.DeleteBuffer(vbo);
        if (Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.DeleteVertexArray(vao);
        }

        BufferLoaded = false;
    }

    protected override bool CreateShader()
    {
        // The vertex and fragment sources are loaded from resources in this assembly under the
        // given name prefix.
        Shader = new GlslShaderBase(System.Reflection.Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.Objects.", "MaterialShader.vert", "MaterialShader.frag");
        return true;
    }

    protected override void DeleteShader()
    {
        return;
    }

    protected override void PrepareRender()
    {
        if (numPoints == 0)
        {
            return;
        }
        GL.Enable(EnableCap.CullFace);
        GL.Enable(EnableCap.DepthTest);
        // Camera and light values are uploaded on each pass, and u_moveMat receives this object's
        // combined model matrix.
        GL.UniformMatrix4(Shader.GetUniformLocation("u_mvpMat"), false, ref EngineContext.CurrentCamera.VpMat);
        GL.UniformMatrix4(Shader.GetUniformLocation("u_mvMat"), false, ref EngineContext.CurrentCamera.VMat);
        GL.UniformMatrix4(Shader.GetUniformLocation("u_invRotMat"), false, ref EngineContext.CurrentCamera.InvRotMat);
        GL.UniformMatrix4(Shader.GetUniformLocation("u_moveMat"), false, ref model);
        GL.Uniform3(Shader.GetUniformLocation("u_cameraPos"), EngineContext.CurrentCamera.Position);
        GL.Uniform3(Shader.GetUniformLocation("u_lightPos"), EngineContext.PointLight.Position);
        
        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);

        // With a VAO the stored attribute pointers apply once it is bound, so the legacy setup
        // below is skipped.
        if (Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.BindVertexArray(vao);
            return;
        }
        GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
        GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, sizeof(float) * 6, 0);
        GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_normal"));
        GL.VertexAttribPointer(Shader.GetAttributeLocation("a_normal"), 3, VertexAttribPointerType.Float, false, sizeof(float) * 6, sizeof(float) * 3);
    }

    protected override void RenderToFramebuffer()
    {
        if (numPoints == 0)
        {
            return;
        }
        // Draws every uploaded vertex as triangles, starting from the first.
        GL.DrawArrays(PrimitiveType.Triangles, 0, numPoints);
    }

    protected override void FinishRender()
    {
        if (numPoints == 0)
        {
            return;
        }
        // Undoes the bindings made in PrepareRender so the next object starts from a clean binding
        // state.
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        if (Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.BindVertexArray(0);
        }
    }

    /// <summary>
    /// Recomputes the extents first so that children added since construction count. Example: X
    /// extents of -1 and 3 give Center.X = -(3 + -1) / 2 = -1, which moves the midpoint from 1 to
    /// 0.
    /// </summary>
    public void MakeCentered()
    {
        CalculateDeltaVectors();
        Center = new Vector3(
            -(DeltaMax.X + DeltaMin.X) / 2.0f,
            -(DeltaMax.Y + DeltaMin.Y) / 2.0f,
            -(DeltaMax.Z + DeltaMin.Z) / 2.0f
            );
    }

    /// <summary>
    /// Each axis of the mesh's own values is widened by the children's stored extents; children are
    /// not recomputed here, so their DeltaMax and DeltaMin must already be current.
    /// </summary>
    private void CalculateDeltaVectors()
    {
        Vector4 max;
        Vector4 min;

        if (bufferData != null)
        {
            TriangleV3Fn3F.CalculateExtremVertexValues(bufferData, out float minX, out float minY, out float minZ, out float maxX, out float maxY, out float maxZ);
            max = new Vector4(minX, minY, minZ, 1.0f);
            min = new Vector4(maxX, maxY, maxZ, 1.0f);
        }
        else
        {
            max = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
            min = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
        }
        
        foreach (var obj in ChildObjects)
        {
            if (obj is DynamicObject dynObj)
            {
                Vector4 childMax = dynObj.DeltaMax;
                Vector4 childMin = dynObj.DeltaMin;

                // The child's extents are transformed by the rotation extracted from its
                // RelativeModel before they are merged.
                childMax = Vector4.Transform(childMax, QuaternionConverter.QuaternionFromMatrix(dynObj.RelativeModel));
                childMin = Vector4.Transform(childMin, QuaternionConverter.QuaternionFromMatrix(dynObj.RelativeModel));

                if (childMax.X > max.X)
                {
                    max.X = childMax.X;
                }
                if (childMax.Y > max.Y)
                {
                    max.Y = childMax.Y;
                }
                if (childMax.Z > max.Z)
                {
                    max.Z = childMax.Z;
                }
                if (childMin.X < min.X)
                {
                    min.X = childMin.X;
                }
                if (childMin.Y < min.Y)
                {
                    min.Y = childMin.Y;
                }
                if (childMin.Z < min.Z)
                {
                    min.Z = childMin.Z;
                }
            }
        }

        DeltaMax = max;
        DeltaMin = min;
    }
}
