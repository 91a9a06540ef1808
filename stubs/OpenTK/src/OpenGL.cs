// OpenTK.Graphics.OpenGL stand-in: a renderer, so every GL call does nothing and returns a default
// (0, false, an empty string, success for status queries; the version string 3.3; new shader and program names). Enum values are the
// OpenGL constants.
using System;
using OpenTK.Mathematics;

namespace OpenTK.Graphics.OpenGL
{
    public static class GL
    {
        public static void ActiveTexture(TextureUnit texture) { }
        public static void AlphaFunc(AlphaFunction func, float reference) { }
        public static void AttachShader(int program, int shader) { }
        public static void BindBuffer(BufferTarget target, int buffer) { }
        public static void BindFramebuffer(FramebufferTarget target, int framebuffer) { }
        public static void BindTexture(TextureTarget target, int texture) { }
        public static void BindVertexArray(int array) { }
        public static void BlendFunc(BlendingFactor sfactor, BlendingFactor dfactor) { }
        public static void BufferData(BufferTarget target, int size, IntPtr data, BufferUsageHint usage) { }
        public static void BufferData(BufferTarget target, IntPtr size, IntPtr data, BufferUsageHint usage) { }
        public static void BufferData<T>(BufferTarget target, int size, T[] data, BufferUsageHint usage) where T : struct { }
        public static void BufferData<T>(BufferTarget target, IntPtr size, T[] data, BufferUsageHint usage) where T : struct { }
        public static FramebufferErrorCode CheckFramebufferStatus(FramebufferTarget target) => FramebufferErrorCode.FramebufferComplete;
        public static void Clear(ClearBufferMask mask) { }
        public static void ClearColor(float red, float green, float blue, float alpha) { }
        public static void ClearColor(Color4 color) { }
        public static void ClearColor(System.Drawing.Color color) { }
        public static void CompileShader(int shader) { }
        private static int lastName; // a renderer names each shader and program it creates: never 0
        public static int CreateProgram() => System.Threading.Interlocked.Increment(ref lastName);
        public static int CreateShader(ShaderType type) => System.Threading.Interlocked.Increment(ref lastName);
        public static void CullFace(TriangleFace mode) { }
        public static void DeleteBuffer(int buffers) { }
        public static void DeleteBuffers(int n, ref int buffers) { }
        public static void DeleteBuffers(int n, int[] buffers) { }
        public static void DeleteFramebuffer(int framebuffers) { }
        public static void DeleteProgram(int program) { }
        public static void DeleteShader(int shader) { }
        public static void DeleteTexture(int textures) { }
        public static void DeleteVertexArray(int arrays) { }
        public static void DepthMask(bool flag) { }
        public static void Disable(EnableCap cap) { }
        public static void DisableVertexAttribArray(int index) { }
        public static void DrawArrays(PrimitiveType mode, int first, int count) { }
        public static void DrawBuffer(DrawBufferMode buf) { }
        public static void DrawElements(BeginMode mode, int count, DrawElementsType type, int indices) { }
        public static void DrawElements(PrimitiveType mode, int count, DrawElementsType type, int indices) { }
        public static void Enable(EnableCap cap) { }
        public static void EnableVertexAttribArray(int index) { }
        public static void FramebufferTexture2D(FramebufferTarget target, FramebufferAttachment attachment, TextureTarget textarget, int texture, int level) { }
        /// <summary>
        /// Every Gen call here returns 0 or leaves its array as it was, and 0 is the name OpenGL
        /// reserves for no object. Real OpenGL never generates 0, so binding a buffer, texture,
        /// framebuffer or vertex array made this way binds nothing.
        /// </summary>
        public static int GenBuffer() => 0;
        public static void GenBuffers(int n, out int buffers) { buffers = 0; }
        /// <summary>
        /// The array is left untouched, where OpenGL writes n new buffer names into it.
        /// </summary>
        public static void GenBuffers(int n, int[] buffers) { }
        public static void GenerateMipmap(GenerateMipmapTarget target) { }
        public static void GenFramebuffers(int n, out int framebuffers) { framebuffers = 0; }
        public static int GenTexture() => 0;
        public static void GenTextures(int n, out int textures) { textures = 0; }
        public static void GenTextures(int n, int[] textures) { }
        public static int GenVertexArray() => 0;
        /// <summary>
        /// Returns 0, which is a valid location, where OpenGL returns -1 for a name that is not an
        /// active attribute, so callers that test for -1 never see a miss here.
        /// </summary>
        public static int GetAttribLocation(int program, string name) => 0;
        public static ErrorCode GetError() => ErrorCode.NoError;
        public static void GetInteger(GetPName pname, out int data) { data = 0; }
        /// <summary>
        /// The array is left untouched, where OpenGL writes the queried values into it, such as the
        /// four integers of Viewport.
        /// </summary>
        public static void GetInteger(GetPName pname, int[] data) { }
        public static int GetInteger(GetPName pname) => 0;
        public static void GetProgram(int program, GetProgramParameterName pname, out int @params) { @params = 1; } // link status: GL_TRUE
        public static void GetShader(int shader, ShaderParameter pname, out int @params) { @params = 1; } // compile status: GL_TRUE
        public static void GetShaderInfoLog(int shader, out string info) { info = string.Empty; }
        public static string GetShaderInfoLog(int shader) => string.Empty;
        public static string GetString(StringName name) => name == StringName.Version ? "3.3" : string.Empty; // the version the object viewer asks for
        public static string GetString(StringNameIndexed name, int index) => string.Empty;
        /// <summary>
        /// Returns 0 for any name, where OpenGL gives -1 for a uniform the program does not use, so
        /// location checks always pass.
        /// </summary>
        public static int GetUniformLocation(int program, string name) => 0;
        /// <summary>
        /// Always false, even for a name just returned by CreateProgram, which OpenGL reports as a
        /// program until it is deleted.
        /// </summary>
        public static bool IsProgram(int program) => false;
        public static void LineWidth(float width) { }
        public static void LinkProgram(int program) { }
        public static void PolygonOffset(float factor, float units) { }
        public static void ReadBuffer(ReadBufferMode src) { }
        /// <summary>
        /// The pixels buffer is never written, so the caller gets back whatever it held before,
        /// where OpenGL copies the framebuffer region into it.
        /// </summary>
        public static void ReadPixels(int x, int y, int width, int height, PixelFormat format, PixelType type, IntPtr pixels) { }
        public static void ReadPixels<T>(int x, int y, int width, int height, PixelFormat format, PixelType type, T[] pixels) where T : struct { }
        public static void ReadPixels<T>(int x, int y, int width, int height, PixelFormat format, PixelType type, ref T pixels) where T : struct { }
        public static void ShaderSource(int shader, string @string) { }
        public static void TexImage2D(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int border, PixelFormat format, PixelType type, IntPtr pixels) { }
        public static void TexImage2D<T>(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int border, PixelFormat format, PixelType type, T[] pixels) where T : struct { }
        public static void TexImage2D<T>(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int border, PixelFormat format, PixelType type, T[,] pixels) where T : struct { }
        public static void TexImage2DMultisample(TextureTargetMultisample target, int samples, PixelInternalFormat internalformat, int width, int height, bool fixedsamplelocations) { }
        public static void TexImage3D(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int depth, int border, PixelFormat format, PixelType type, IntPtr pixels) { }
        public static void TexImage3D<T>(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int depth, int border, PixelFormat format, PixelType type, T[] pixels) where T : struct { }
        public static void TexImage3D<T>(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int depth, int border, PixelFormat format, PixelType type, T[,,] pixels) where T : struct { }
        public static void TexParameter(TextureTarget target, TextureParameterName pname, int param) { }
        public static void TexParameter(TextureTarget target, TextureParameterName pname, float param) { }
        public static void Uniform1(int location, int v0) { }
        public static void Uniform1(int location, float v0) { }
        public static void Uniform1(int location, double v0) { }
        public static void Uniform1(int location, int count, float[] value) { }
        public static void Uniform3(int location, float v0, float v1, float v2) { }
        public static void Uniform3(int location, Vector3 vector) { }
        public static void Uniform3(int location, ref Vector3 vector) { }
        public static void Uniform4(int location, float v0, float v1, float v2, float v3) { }
        public static void Uniform4(int location, Vector4 vector) { }
        public static void Uniform4(int location, Color4 color) { }
        public static void Uniform4(int location, System.Drawing.Color color) { }
        public static void UniformMatrix4(int location, bool transpose, ref Matrix4 matrix) { }
        public static void UseProgram(int program) { }
        public static void VertexAttribPointer(int index, int size, VertexAttribPointerType type, bool normalized, int stride, int offset) { }
        public static void VertexAttribPointer(int index, int size, VertexAttribPointerType type, bool normalized, int stride, IntPtr pointer) { }
        public static void Viewport(int x, int y, int width, int height) { }

        /// <summary>SGIS extension entry points.</summary>
        public static class Sgis
        {
            public static void TexImage4D<T>(TextureTarget target, int level, InternalFormat internalformat, int width, int height, int depth, int size4d, int border, PixelFormat format, PixelType type, T[] pixels) where T : struct { }
        }
    }

    public enum AlphaFunction { Greater = 0x0204 }
    public enum BeginMode { Triangles = 0x0004 }
    public enum BlendingFactor { Zero = 0, SrcAlpha = 0x0302, OneMinusSrcAlpha = 0x0303, OneMinusDstAlpha = 0x0305 }
    public enum BufferTarget { ArrayBuffer = 0x8892, ElementArrayBuffer = 0x8893 }
    public enum BufferUsageHint { StreamDraw = 0x88E0, StaticDraw = 0x88E4, DynamicDraw = 0x88E8 }
    [Flags] public enum ClearBufferMask { DepthBufferBit = 0x0100, ColorBufferBit = 0x4000 }
    public enum DrawBufferMode { None = 0, ColorAttachment0 = 0x8CE0 }
    public enum DrawElementsType { UnsignedShort = 0x1403 }
    public enum EnableCap
    {
        PointSmooth = 0x0B10, LineSmooth = 0x0B20, PolygonSmooth = 0x0B41, CullFace = 0x0B44, DepthTest = 0x0B71,
        AlphaTest = 0x0BC0, Blend = 0x0BE2, PolygonOffsetPoint = 0x2A01, PolygonOffsetFill = 0x8037,
        Multisample = 0x809D, VertexProgramPointSize = 0x8642, TextureCubeMapSeamless = 0x884F
    }
    public enum ErrorCode { NoError = 0 }
    public enum FramebufferAttachment { ColorAttachment0 = 0x8CE0, DepthAttachment = 0x8D00 }
    public enum FramebufferErrorCode { FramebufferComplete = 0x8CD5 }
    public enum FramebufferTarget { Framebuffer = 0x8D40 }
    public enum GenerateMipmapTarget { Texture2D = 0x0DE1, TextureCubeMap = 0x8513 }
    public enum GetPName { Viewport = 0x0BA2, NumExtensions = 0x821D, FramebufferBinding = 0x8CA6, MaxSamples = 0x8D57 }
    public enum GetProgramParameterName { LinkStatus = 0x8B82 }
    public enum InterleavedArrayFormat { V3f = 0x2A21 }
    public enum InternalFormat { Rgba = 0x1908 }
    public enum PixelFormat { DepthComponent = 0x1902, Rgb = 0x1907, Rgba = 0x1908, Bgr = 0x80E0, Bgra = 0x80E1 }
    public enum PixelInternalFormat { Rgb = 0x1907, Rgba = 0x1908, Rgb32f = 0x8815, DepthComponent32f = 0x8CAC }
    public enum PixelType { UnsignedByte = 0x1401, UnsignedInt = 0x1405, Float = 0x1406 }
    public enum PrimitiveType { Points = 0x0000, Lines = 0x0001, LineLoop = 0x0002, LineStrip = 0x0003, Triangles = 0x0004, TriangleStrip = 0x0005 }
    public enum ReadBufferMode { None = 0, Front = 0x0404, Back = 0x0405, ColorAttachment0 = 0x8CE0 }
    public enum ShaderParameter { CompileStatus = 0x8B81 }
    public enum ShaderType { FragmentShader = 0x8B30, VertexShader = 0x8B31 }
    public enum StringName { Vendor = 0x1F00, Version = 0x1F02, Extensions = 0x1F03, ShadingLanguageVersion = 0x8B8C }
    public enum StringNameIndexed { Extensions = 0x1F03 }
    public enum TextureMagFilter { Nearest = 0x2600, Linear = 0x2601 }
    public enum TextureMinFilter { Nearest = 0x2600, Linear = 0x2601, LinearMipmapLinear = 0x2703 }
    public enum TextureParameterName
    {
        TextureMagFilter = 0x2800, TextureMinFilter = 0x2801, TextureWrapS = 0x2802, TextureWrapT = 0x2803,
        TextureWrapR = 0x8072, TextureWrapQSgis = 0x8137, TextureMinLod = 0x813A, TextureBaseLevel = 0x813C,
        TextureMaxLevel = 0x813D
    }
    public enum TextureTarget
    {
        Texture2D = 0x0DE1, Texture3D = 0x806F, Texture4DSgis = 0x8134, TextureCubeMap = 0x8513,
        TextureCubeMapPositiveX = 0x8515, TextureCubeMapNegativeX = 0x8516, TextureCubeMapPositiveY = 0x8517,
        TextureCubeMapNegativeY = 0x8518, TextureCubeMapPositiveZ = 0x8519, TextureCubeMapNegativeZ = 0x851A,
        Texture2DMultisample = 0x9100
    }
    public enum TextureTargetMultisample { Texture2DMultisample = 0x9100 }
    public enum TextureUnit
    {
        Texture0 = 0x84C0, Texture1 = 0x84C1, Texture2 = 0x84C2, Texture3 = 0x84C3, Texture4 = 0x84C4, Texture5 = 0x84C5,
        Texture6 = 0x84C6, Texture7 = 0x84C7, Texture8 = 0x84C8, Texture9 = 0x84C9, Texture10 = 0x84CA
    }
    public enum TextureWrapMode { Repeat = 0x2901, ClampToEdge = 0x812F, MirroredRepeat = 0x8370 }
    public enum TriangleFace { Front = 0x0404, Back = 0x0405 }
    public enum VertexAttribPointerType { Float = 0x1406 }
}
