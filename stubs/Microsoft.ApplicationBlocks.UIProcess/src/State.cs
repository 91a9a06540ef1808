// Stand-in written for this project for Microsoft's UI Process Application Block: the task state
// that a navigation task hands from view to view.
using System;
using System.Collections;

namespace Microsoft.ApplicationBlocks.UIProcess;

/// <summary>
/// The values of one navigation task, kept by key. Reading a key that was never set gives null;
/// setting a key raises StateChanged with that key. Save writes through the persistence the state
/// was bound to with Accept, and does nothing while none is bound.
/// </summary>
public class State
{
    /// <summary>Handler for <see cref="StateChanged"/>.</summary>
    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);

    private readonly Hashtable items = new Hashtable();
    private IStatePersistence persistence;

    public State() : this(Guid.Empty) { }

    public State(Guid taskId) : this(taskId, null) { }

    public State(Guid taskId, string navigationGraph)
    {
        TaskId = taskId;
        NavigationGraph = navigationGraph;
    }

    public event StateChangedEventHandler StateChanged;

    public Guid TaskId { get; }

    /// <summary>The name of the task this state belongs to; null when made outside a task.</summary>
    public string NavigationGraph { get; internal set; }

    /// <summary>The view the task shows at present.</summary>
    public string CurrentView { get; internal set; }

    public object this[string key]
    {
        get => items[key];
        set
        {
            items[key] = value;
            FireChangedEvent(key);
        }
    }

    public IDictionaryEnumerator GetEnumerator() => items.GetEnumerator();

    public bool Contains(string key) => items.ContainsKey(key);

    /// <summary>Removes a key and raises StateChanged for it.</summary>
    public void Remove(string key)
    {
        items.Remove(key);
        FireChangedEvent(key);
    }

    /// <summary>Detaches every StateChanged handler.</summary>
    public void UnsubscribeAllStateChangedEvent() => StateChanged = null;

    /// <summary>Binds the persistence that <see cref="Save"/> writes through.</summary>
    public void Accept(IStatePersistence statePersistence)
    {
        persistence = statePersistence;
    }

    public void Save()
    {
        persistence?.Save(this);
    }

    public void FireChangedEvent(string key)
    {
        StateChanged?.Invoke(this, new StateChangedEventArgs(key));
    }
}
