// Stand-in written for this project for Microsoft's UI Process Application Block: the entry point
// that starts navigation tasks.
using System;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;

namespace Microsoft.ApplicationBlocks.UIProcess.WinForms;

/// <summary>
/// Starts the tasks named in <see cref="UIPConfiguration"/>. A task started again with the same id
/// goes on with its running navigator and state; otherwise its state comes from the task's state
/// persistence (when one is configured) or starts empty, and the task opens its start view.
/// </summary>
public static class UIPManager
{
    private static readonly Dictionary<Guid, UserControlsNavigator> running = new Dictionary<Guid, UserControlsNavigator>();
    private static readonly List<IShutdownUIP> shutdowns = new List<IShutdownUIP>();

    public static void StartUserControlsTask(string taskName, Guid taskId)
    {
        StartUserControlsTask(taskName, taskId, null);
    }

    public static void StartUserControlsTask(string taskName, Guid taskId, TaskArgumentsHolder taskArguments)
    {
        var task = UIPConfiguration.Current.GetTask(taskName);
        if (taskId != Guid.Empty && running.TryGetValue(taskId, out var navigator))
        {
            navigator.Navigate(navigator.CurrentState.CurrentView ?? task.StartView);
            return;
        }

        State state;
        if (task.StatePersistenceType != null)
        {
            var persistence = (IStatePersistence)Activator.CreateInstance(task.StatePersistenceType);
            persistence.Init(new System.Collections.Specialized.NameValueCollection());
            state = persistence.Load(taskId) ?? new State(taskId, taskName);
            state.Accept(persistence);
        }
        else
        {
            state = new State(taskId, taskName);
        }
        state.NavigationGraph = taskName;

        navigator = new UserControlsNavigator(task, state, taskArguments ?? new TaskArgumentsHolder(taskId, taskName, null));
        if (taskId != Guid.Empty)
            running[taskId] = navigator;
        navigator.Closed += (s, e) => OnTaskClosed(taskId, (UserControlsNavigator)s);
        navigator.Navigate(task.StartView);
    }

    /// <summary>Registers what runs once the last open task has closed.</summary>
    public static void RegisterShutdown(IShutdownUIP shutdown)
    {
        shutdowns.Add(shutdown);
    }

    private static void OnTaskClosed(Guid taskId, UserControlsNavigator navigator)
    {
        if (running.TryGetValue(taskId, out var n) && ReferenceEquals(n, navigator))
            running.Remove(taskId);
        if (running.Count == 0)
            foreach (var s in shutdowns.ToArray())
                s.Shutdown();
    }
}
