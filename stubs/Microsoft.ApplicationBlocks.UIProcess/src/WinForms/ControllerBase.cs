// Stand-in written for this project for Microsoft's UI Process Application Block: the controller
// that views of a task share.
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;

namespace Microsoft.ApplicationBlocks.UIProcess.WinForms;

/// <summary>
/// Holds the task's navigator and state. Navigate asks the navigator to show the named view; the
/// state stays the same object, so the next view reads what the previous one stored.
/// </summary>
public class ControllerBase
{
    public ControllerBase(Navigator navigator)
    {
        Navigator = navigator;
    }

    public Navigator Navigator { get; }

    /// <summary>The task's state; set only where a controller loads its own.</summary>
    public State State
    {
        get => Navigator?.CurrentState;
        set => Navigator?.SetState(value);
    }

    public void Navigate(string nextView)
    {
        Navigator.Navigate(nextView);
    }

    /// <summary>Ends the task: its navigator closes the task's windows.</summary>
    public void CompleteTask()
    {
        Navigator?.CompleteTask();
    }
}
