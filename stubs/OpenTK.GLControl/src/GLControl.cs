// OpenTK.GLControl stand-in: the Windows Forms control that would host an OpenGL context. Plain: an
// empty UserControl whose context calls do nothing.
using System;
using System.Windows.Forms;
using OpenTK.Windowing.Common;

namespace OpenTK.GLControl
{
    /// <summary>The settings a GLControl is created with.</summary>
    public class GLControlSettings
    {
        /// <summary>A new instance with the default settings on every read.</summary>
        public static GLControlSettings Default => new GLControlSettings();

        public ContextAPI API { get; set; } = ContextAPI.OpenGL;
        public Version APIVersion { get; set; } = new Version(3, 3, 0, 0);
        public ContextFlags Flags { get; set; } = ContextFlags.Default;
        public ContextProfile Profile { get; set; } = ContextProfile.Core;
        public bool IsEventDriven { get; set; } = true;
        public int NumberOfSamples { get; set; }
    }

    public class GLControl : UserControl
    {
        private readonly GLControlSettings settings;
        private readonly IGraphicsContext context = new StandInContext();

        public GLControl() : this(GLControlSettings.Default)
        {
        }

        public GLControl(GLControlSettings glControlSettings)
        {
            settings = glControlSettings ?? GLControlSettings.Default;
        }

        public ContextAPI API { get => settings.API; set => settings.API = value; }
        public Version APIVersion { get => settings.APIVersion; set => settings.APIVersion = value; }
        public ContextFlags Flags { get => settings.Flags; set => settings.Flags = value; }
        public ContextProfile Profile { get => settings.Profile; set => settings.Profile = value; }
        public bool IsEventDriven { get => settings.IsEventDriven; set => settings.IsEventDriven = value; }

        /// <summary>The control's graphics context; the stand-in's does nothing.</summary>
        public IGraphicsContext Context => context;

        public void MakeCurrent() => context.MakeCurrent();

        public void SwapBuffers() => context.SwapBuffers();

        private sealed class StandInContext : IGraphicsContext
        {
            public void MakeCurrent() { }
            public void SwapBuffers() { }
        }
    }
}
