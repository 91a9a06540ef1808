/*
 * Hosts the CIELab 3D view by wiring a GL control to an Engine that does the drawing and holds the
 * camera. On Load it checks for a context creation error and then calls Init. Either failure hides
 * the GL control and shows a red message panel instead. Once loaded, Resize sets the GL viewport
 * and Paint hands off to engine.Render. The mouse handlers turn left drags into rotation, panning
 * (Ctrl) or smooth zoom (Shift), and the wheel into camera distance. A timer stops a double-click
 * from resetting the view right after a point was picked.
 */
using System;
using Selratia.Spectrometer.Abstractions;
using Selratia.Localization.Abstractions;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Selratia.Domain.Abstractions;

namespace Selratia.Mosaic.CIELab3D
{
  public partial class CieLab3DControl : UserControl
  {
    /// <summary>
    /// Built on glControl1 in the constructor; all rendering, picking and camera input go through
    /// it.
    /// </summary>
    private readonly Engine engine;
    /// <summary>
    /// Set only after engine.Init succeeds; until then Resize and Paint do nothing.
    /// </summary>
    private bool loaded;
    /// <summary>
    /// Once set by ReportOpenGlUnsupported, any later Load returns at once.
    /// </summary>
    private bool openGlUnsupported;
    /// <summary>
    /// Runs for one system double-click interval after a successful pick; while it is enabled a
    /// double-click leaves the view as it is.
    /// </summary>
    private readonly Timer clickTimer;
    private readonly Literals literals;

    /// <summary>
    /// InitializeComponent must run first, because Engine is handed glControl1 and needs it to
    /// exist.
    /// </summary>
    public CieLab3DControl()
    {
      InitializeComponent();
      engine = new Engine(glControl1);
      engine.PropertyChanged += EnginePropertyChanged;
      clickTimer = new Timer();
      clickTimer.Tick += clickTimer_Tick;
      literals = Literals.Instance;
    }

    private void CIELab3DControl_Load(object sender, EventArgs e)
    {
      if (openGlUnsupported)
      {
        return;
      }

      // At design time, or inside the devenv process, no GL context is touched.
      if (!DesignMode && Process.GetCurrentProcess().ProcessName != "devenv")
      {

        // A failed context creation is recorded on the control rather than thrown, so it is
        // checked before MakeCurrent.
        var exception = glControl1.ContextCreationException;
        if (exception is not null)
        {
          ReportOpenGlUnsupported($"{literals.GetLiteral("3D_NOT_AVAILABLE_MISSING_OPENGL_VERSION")} {engine.MinOpenGLVersion.Major}.{engine.MinOpenGLVersion.Minor}", exception.Message, exception);
        }
        else
        {
          try
          {
            // The context is made current first, so the GL calls inside engine.Init go to this
            // control.
            glControl1.MakeCurrent();
            if (engine.Init())
            {
              loaded = true;
              // Resize events that came before loading were ignored, so the viewport is set here
              // by hand.
              CIELab3DControl_Resize(glControl1, EventArgs.Empty);
            }
            else
            {
              ReportOpenGlUnsupported($"{literals.GetLiteral("3D_NOT_AVAILABLE_MISSING_OPENGL_VERSION")} {engine.MinOpenGLVersion.Major}.{engine.MinOpenGLVersion.Minor}");
            }
          }
          catch (Exception exception2)
          {
            // The exception logged is ContextCreationException, not exception2; if that is null,
            // only the message is logged.
            ReportOpenGlUnsupported(literals.GetLiteral("OPENGL_3D_FATAL_ERROR"), exception2.Message, glControl1.ContextCreationException);
          }
        }
      }
    }


    /// <summary>
    /// Turns the control into a message panel for good: the GL control is disabled and hidden. A
    /// fatal entry is logged only when logMessage is given.
    /// </summary>
    private void ReportOpenGlUnsupported(string labelText, string logMessage = null, Exception logException = null)
    {
      openGlUnsupported = true;
      glControl1.Enabled = false;
      glControl1.Visible = false;
      if (logMessage is not null)
      {
        if (logException is not null)
        {
          engine.Log.Fatal(logMessage, logException);
        }
        else
        {
          engine.Log.Fatal(logMessage);
        }
      }

      labelNoOpenGL.Text = labelText;
      panelNoOpenGL.Visible = true;
      labelNoOpenGL.Visible = true;
      Invalidate();
    }

    private void EnginePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // Changes raised by any sender other than an Engine are ignored.
      if (sender is not Selratia.Mosaic.CIELab3D.Engine) return;

      if (propertyChangedEventArgs.PropertyName == "ErrorWhileRendering")
      {
        if (engine.ErrorWhileRendering)
        {
          textBoxInfo.Visible = true;
          textBoxInfo.Text = "Some elements could not be rendered. See Logfile.";
        }
        else
        {
          textBoxInfo.Visible = false;
        }
      }
    }

    private void CIELab3DControl_Resize(object sender, EventArgs e)
    {
      if (!loaded) return;

      glControl1.MakeCurrent();
      // A zero height is raised to 1, so the viewport is always at least one pixel high.
      if (glControl1.ClientSize.Height is 0)
        glControl1.ClientSize = new System.Drawing.Size(glControl1.ClientSize.Width, 1);

      OpenTK.Graphics.OpenGL.GL.Viewport(0, 0, glControl1.ClientSize.Width, glControl1.ClientSize.Height);
    }

    private void CIELab3DControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      if (DesignMode || !loaded) return;
      engine.Render();
    }

    private void CIELab3DControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // A pick starts on every button press. MouseMove calls StopPicking, so any move before the
      // click comes before EndPickPoint.
      engine.StartPickPoint(e.X, e.Y);
      glControl1.MakeCurrent();
      // The modifiers must match exactly; Ctrl+Shift with the left button falls to default and
      // rotates the camera.
      switch (Control.ModifierKeys)
      {
        case Keys.Control when e.Button == MouseButtons.Left:
          engine.StartPan(e.X, e.Y);
          break;
        case Keys.Shift when e.Button == MouseButtons.Left:
          engine.StartSmoothZoom(e.Y);
          break;
        default:
          if (e.Button is MouseButtons.Left) 
            engine.Camera.StartMouseMove(e.X, e.Y);
          break;
      }
    }

    private void CIELab3DControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Modifiers are read at release time. A pan started with Ctrl but ended after Ctrl was let
      // go reaches the default branch and calls EndMouseMove.
      switch (Control.ModifierKeys)
      {
        case Keys.Control when e.Button == MouseButtons.Left:
          engine.EndPan();
          break;
        case Keys.Shift when e.Button == MouseButtons.Left:
          engine.EndSmoothZoom();
          break;
        default:
          if (e.Button == MouseButtons.Left) 
            engine.Camera.EndMouseMove();
          break;
      }
    }

    private void CIELab3DControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Called on every move, with or without a pressed button.
      engine.StopPicking();
      switch (Control.ModifierKeys)
      {
        case Keys.Control when e.Button == MouseButtons.Left:
          engine.MousePan(e.X, e.Y);
          // Rendering directly here redraws at once on each move.
          engine.Render();
          break;
        case Keys.Shift when e.Button == MouseButtons.Left:
          engine.MouseSmoothZoom(e.Y);
          engine.Render();
          break;
        default:
          if (e.Button == MouseButtons.Left)
          {
            engine.Camera.MouseMove(e.X, e.Y);
            engine.Render();
          }
          break;
      }
    }

    private void CIELab3DControl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // e.Delta is the raw wheel delta, usually ±120 per notch in WinForms.
      engine.Camera.MoveDist(e.Delta);
      engine.Render();
    }

    private void CIELab3DControl_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // When the pick succeeds, the timer is armed for one double-click time.
      if (engine.EndPickPoint())
      {
        clickTimer.Interval = SystemInformation.DoubleClickTime;
        clickTimer.Enabled = true;
      }
      engine.Render();
    }
    private void clickTimer_Tick(object sender, System.EventArgs e)
    {
      // One-shot: the first tick disables the timer and opens the way for double-click resets
      // again.
      clickTimer.Enabled = false;
    }

    private void CIELab3DControl_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // A double-click that follows a successful pick does not reset the view.
      if (clickTimer.Enabled) return;
      engine.Camera.ResetView();
      engine.ResetPan();
      engine.Render();
    }

    /// <summary>
    /// EngineOld and Engine return the same engine seen as IEngineOld.
    /// </summary>
    public IEngineOld EngineOld => engine;

    public IEngineOld Engine => engine;

    public IEngineNew EngineNew => engine;

    public IContext Settings => engine.Context;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components is not null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
