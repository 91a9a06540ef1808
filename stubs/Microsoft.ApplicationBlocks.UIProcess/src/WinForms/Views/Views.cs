// Stand-in written for this project for Microsoft's UI Process Application Block: the views a
// task shows, as a form or as a user control.
using System.Windows.Forms;

namespace Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;

/// <summary>What the navigator needs of every view.</summary>
public interface IView
{
    ControllerBase Controller { get; set; }

    string ViewName { get; set; }

    void Initialize(TaskArgumentsHolder args, ViewSettings settings);

    void Enable(bool enabled);

    /// <summary>The control that shows the view.</summary>
    Control ViewControl { get; }
}

/// <summary>A view shown as a form of its own.</summary>
public class WindowsFormView : Form, IView
{
    public ControllerBase Controller { get; set; }

    /// <summary>The controller, as a designer sets it.</summary>
    public ControllerBase InternalController { get => Controller; set => Controller = value; }

    /// <summary>The navigator that shows this view.</summary>
    public Navigators.Navigator InternalNavigator { get; set; }

    /// <summary>The view name, as a designer sets it.</summary>
    public string InternalViewName { get => ViewName; set => ViewName = value; }

    public ControllerBase TaskController => Controller;

    public string ViewName { get; set; }

    Control IView.ViewControl => this;

    public virtual void Initialize(TaskArgumentsHolder args, ViewSettings settings)
    {
    }

    public virtual void Enable(bool enabled)
    {
        Enabled = enabled;
    }
}

/// <summary>A view shown as a user control inside the task's host window.</summary>
public class WindowsFormControlView : UserControl, IView
{
    public ControllerBase Controller { get; set; }

    /// <summary>The controller, as a designer sets it.</summary>
    public ControllerBase InternalController { get => Controller; set => Controller = value; }

    /// <summary>The navigator that shows this view.</summary>
    public Navigators.Navigator InternalNavigator { get; set; }

    /// <summary>The view name, as a designer sets it.</summary>
    public string InternalViewName { get => ViewName; set => ViewName = value; }

    public ControllerBase TaskController => Controller;

    public string ViewName { get; set; }

    Control IView.ViewControl => this;

    public virtual void Initialize(TaskArgumentsHolder args, ViewSettings settings)
    {
    }

    public virtual void Enable(bool enabled)
    {
        Enabled = enabled;
    }
}
