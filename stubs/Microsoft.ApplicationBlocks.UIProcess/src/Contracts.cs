// Stand-in written for this project for Microsoft's UI Process Application Block: the small
// contracts and holders that tasks, views and persistences share.
using System;
using System.Collections.Specialized;

namespace Microsoft.ApplicationBlocks.UIProcess;

/// <summary>Tells which state entry changed.</summary>
public class StateChangedEventArgs : EventArgs
{
    public StateChangedEventArgs(string key)
    {
        Key = key;
    }

    public string Key { get; }
}

/// <summary>What the starter of a task hands to each of its views.</summary>
public class TaskArgumentsHolder
{
    public TaskArgumentsHolder(Guid taskId, string navigationGraph, object taskArguments)
    {
        TaskId = taskId;
        NavigationGraph = navigationGraph;
        TaskArguments = taskArguments;
    }

    public Guid TaskId { get; }

    public string NavigationGraph { get; }

    public object TaskArguments { get; }
}

/// <summary>Settings of one view of a task, as the configuration names them.</summary>
public class ViewSettings
{
    public ViewSettings(string name, Type viewType)
    {
        Name = name;
        ViewType = viewType;
    }

    public string Name { get; }

    public Type ViewType { get; }

    /// <summary>The view is shown as a modal window: the navigation to it returns once it has closed.</summary>
    public bool OpenModal { get; set; }
}

/// <summary>When a navigator's cached state expires.</summary>
public enum CacheExpirationMode
{
    Never,
    Absolute,
    Sliding,
}

/// <summary>Called once the last open task has closed.</summary>
public interface IShutdownUIP
{
    void Shutdown();
}

/// <summary>Loads and stores the state of a task.</summary>
public interface IStatePersistence
{
    void Init(NameValueCollection statePersistenceParameters);

    void Save(State state);

    State Load(Guid taskId);

    void Remove(Guid taskId);
}
