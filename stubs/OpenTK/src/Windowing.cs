// OpenTK.Windowing stand-in (GLFW windowing): plain, it opens no window and reports no error.
using System;

namespace OpenTK.Windowing.Common
{
    public enum ContextAPI { NoAPI = 0, OpenGLES = 1, OpenGL = 2 }
    public enum ContextProfile { Any = 0, Compatability = 1, Core = 2 }
    [Flags] public enum ContextFlags { Default = 0, Debug = 1, ForwardCompatible = 2, Offscreen = 4 }

    /// <summary>A graphics context; the stand-in's calls do nothing.</summary>
    public interface IGraphicsContext
    {
        void MakeCurrent();
        void SwapBuffers();
    }
}

namespace OpenTK.Windowing.GraphicsLibraryFramework
{
    public enum ErrorCode
    {
        NoError = 0, NotInitialized = 0x00010001, NoContext = 0x00010002, InvalidEnum = 0x00010003,
        InvalidValue = 0x00010004, OutOfMemory = 0x00010005, ApiUnavailable = 0x00010006,
        VersionUnavailable = 0x00010007, PlatformError = 0x00010008, FormatUnavailable = 0x00010009,
        NoWindowContext = 0x0001000A
    }

    public static class GLFWCallbacks
    {
        public delegate void ErrorCallback(ErrorCode error, string description);
    }
}

namespace OpenTK.Windowing.Desktop
{
    using OpenTK.Windowing.GraphicsLibraryFramework;

    /// <summary>GLFW start-up; the stand-in needs none, so it always succeeds and never reports an error.</summary>
    public static class GLFWProvider
    {
        public static void SetErrorCallback(GLFWCallbacks.ErrorCallback callback) { }
        public static void CheckForSuccess() { }
    }
}

namespace OpenTK.Windowing.Common.Input
{
    /// <summary>A mouse cursor shape. Declared so that this namespace, which a part imports, exists; nothing calls it.</summary>
    public class MouseCursor
    {
        public static readonly MouseCursor Default = new MouseCursor();
    }
}
