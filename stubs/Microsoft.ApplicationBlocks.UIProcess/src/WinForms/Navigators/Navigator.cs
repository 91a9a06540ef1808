// Stand-in written for this project for Microsoft's UI Process Application Block: navigators,
// which move a task from view to view.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;

namespace Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;

/// <summary>Keeps a task's state and shows the view a controller names.</summary>
public abstract class Navigator
{
    public string Name { get; set; }

    public State CurrentState { get; private set; }

    public void SetState(State state)
    {
        CurrentState = state;
    }

    public virtual CacheExpirationMode CacheExpirationMode => CacheExpirationMode.Never;

    public virtual TimeSpan CacheExpirationInterval => TimeSpan.MaxValue;

    public abstract void Navigate(string nextNode);

    /// <summary>Ends the task; a navigator that shows windows closes them.</summary>
    public virtual void CompleteTask()
    {
    }
}

/// <summary>
/// The navigator of a task started with UIPManager.StartUserControlsTask. Each view is made on
/// first use and kept; the shown one is enabled and the others disabled and hidden. User-control
/// views share one host window; form views show as forms of their own. A user-control view that a
/// form view of the task already holds (a designer-made control whose Name is the view's name) is
/// that view: it is joined to the task when its form is made, before the form shows, and shown in
/// place in its form. A view configured with openModal="true" is shown as a modal window. All views
/// of the task share one controller and so one state. A task configured startHidden="true" makes its
/// start view without showing it.
/// </summary>
internal sealed class UserControlsNavigator : Navigator
{
    private readonly TaskConfiguration task;
    private readonly TaskArgumentsHolder arguments;
    private readonly Dictionary<string, IView> views = new Dictionary<string, IView>(StringComparer.Ordinal);
    private readonly Dictionary<IView, IView> hostOf = new Dictionary<IView, IView>();
    private ControllerBase controller;
    private IView current;
    private Form host;
    private bool startHidden;

    public UserControlsNavigator(TaskConfiguration task, State state, TaskArgumentsHolder arguments)
    {
        this.task = task;
        this.arguments = arguments;
        Name = task.Name;
        startHidden = task.StartHidden;
        SetState(state);
    }

    /// <summary>Raised once every window of the task has closed.</summary>
    public event EventHandler Closed;

    public ControllerBase Controller => controller ??= (ControllerBase)Activator.CreateInstance(task.ControllerType, this);

    public IView CurrentView => current;

    public override void Navigate(string nextNode)
    {
        if (!task.Views.TryGetValue(nextNode, out var settings))
            throw new ArgumentException($"Task '{task.Name}' has no view named '{nextNode}'.", nameof(nextNode));

        if (!views.TryGetValue(nextNode, out var view) || view.ViewControl.IsDisposed)
        {
            view = (IView)Activator.CreateInstance(settings.ViewType);
            Join(view, nextNode, settings);
            if (view.ViewControl is Form form) JoinHostedViews(view, form);
        }

        // A modal view: the navigation returns once it has closed, and the view it opened over is
        // current again.
        if (settings.OpenModal && view.ViewControl is Form dialog)
        {
            var opener = current;
            current = view;
            CurrentState.CurrentView = nextNode;
            view.Enable(true);
            dialog.ShowDialog(opener?.ViewControl.FindForm());
            current = opener;
            CurrentState.CurrentView = opener?.ViewName;
            return;
        }

        // A view held by a form stays shown while a popup opens over it, and its form stays shown
        // while it is shown; its sibling views are hidden when it is shown (see Show).
        if (current != null && !ReferenceEquals(current, view) && !hostOf.ContainsKey(current) &&
            !(hostOf.TryGetValue(view, out var hostView) && ReferenceEquals(hostView, current)))
        {
            current.Enable(false);
            current.ViewControl.Hide();
        }
        current = view;
        CurrentState.CurrentView = nextNode;
        if (!startHidden) Show(view);
        startHidden = false;
        view.Enable(true);
    }

    private void Join(IView view, string name, ViewSettings settings)
    {
        view.Controller = Controller;
        view.ViewName = name;
        if (view is WindowsFormControlView cv) cv.InternalNavigator = this;
        else if (view is WindowsFormView fv) fv.InternalNavigator = this;
        view.Initialize(arguments, settings);
        views[name] = view;
    }

    /// <summary>Joins the task's user-control views that the new form view holds.</summary>
    private void JoinHostedViews(IView formView, Form form)
    {
        foreach (var settings in task.Views.Values)
        {
            foreach (var control in form.Controls.Find(settings.Name, true))
            {
                if (control is IView hosted && !(control is Form) && settings.ViewType.IsInstanceOfType(control))
                {
                    Join(hosted, settings.Name, settings);
                    hostOf[hosted] = formView;
                    break;
                }
            }
        }
    }

    private void Show(IView view)
    {
        var control = view.ViewControl;
        if (hostOf.TryGetValue(view, out var hostView))
        {
            foreach (var other in hostOf)
            {
                if (ReferenceEquals(other.Value, hostView) && !ReferenceEquals(other.Key, view) && !other.Key.ViewControl.IsDisposed)
                {
                    other.Key.Enable(false);
                    other.Key.ViewControl.Hide();
                }
            }
            control.Show();
            control.BringToFront();
            return;
        }
        if (control is Form form)
        {
            form.FormClosed -= OnWindowClosed;
            form.FormClosed += OnWindowClosed;
            form.Show();
            form.Activate();
            return;
        }
        if (host == null || host.IsDisposed)
        {
            host = new Form { Text = task.Name, ClientSize = control.Size };
            host.FormClosed += OnWindowClosed;
        }
        if (control.Parent != host)
        {
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
        }
        control.Show();
        control.BringToFront();
        host.Show();
        host.Activate();
    }

    public override void CompleteTask()
    {
        foreach (var view in views.Values)
        {
            if (view.ViewControl is Form form && !form.IsDisposed && form.Visible) form.Close();
        }
        if (host != null && !host.IsDisposed && host.Visible) host.Close();
    }

    private void OnWindowClosed(object sender, FormClosedEventArgs e)
    {
        if ((host != null && !host.IsDisposed && host.Visible) ||
            (current?.ViewControl is Form f && !f.IsDisposed && f.Visible))
            return;
        Closed?.Invoke(this, EventArgs.Empty);
    }
}
