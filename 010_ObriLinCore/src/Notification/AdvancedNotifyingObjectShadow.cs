using ObriLin.Core.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ObriLin.Core.Notification;

/// <summary>
/// This class holds the internal state of an <see cref="AdvancedNotifyingObject"/> to prevent the
/// parent model to be left out by the garbage collector just because it has no usages.
/// <para>
/// Previously, the AdvancedNotifyingObject provided the internals of its notification mechanisms
/// as properties. This allowed strong references to the parent to be used which kept the parent
/// alive. If one created a new NotifyingObject and registered some events, the object could not
/// be GC'd because of these strong references from the NotifyingObject to itself. If all outside
/// references were handled correctly, the object still provided no way of letting the GC collect it.
/// </para>
/// In order to avoid these leaks, the shadow has no reference to the actual parent object. The parent
/// object holdes a reference to the shadow and calls the shadow's methods. If the shadow needs information
/// regarding the state of the parent, it will get the object from a <see cref="WeakReference{AdvancedNotifyingObject}"/>
/// passed by the parent at construciton time.
/// <para>
/// This class is a <i>shadow class</i>! This class's lifetime is reliant on the parent class (AdvancedNotifyingObject) and
/// therefore will be collected at the same time. If the lifetime of this class shall be extended,
/// the lifetime of the parent must be extended as well. The garbage collector must never be allowed
/// to collect <i>this</i> object while the parent object is alive or it will lead to undefined behaviour.
/// </para>
/// </summary>
internal class AdvancedNotifyingObjectShadow
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<AdvancedNotifyingObjectShadow>();

    /// <summary>
    /// Keys are the objects whose events this shadow subscribed to; the value is the exact
    /// delegate, kept so the same instance can be removed later.
    /// </summary>
    private readonly ConcurrentDictionary<INotifyPropertyChanged, PropertyChangedEventHandler> handlers = new();
    private readonly ConcurrentDictionary<AdvancedNotifyingObject, ChildPropertyChangedEventHandler> childHandlers = new();
    /// <summary>
    /// Bindings are keyed by collection, so one collection can hold at most one binding per shadow.
    /// </summary>
    private readonly ConcurrentDictionary<INotifyCollectionChanged, AdvancedNotifyingObject.CollectionBindingAbstraction> collectionBindings = new();
    /// <summary>
    /// Handed out through LockObj so the parent and UnRegisterOldNotifyingCollection share this one
    /// lock.
    /// </summary>
    private readonly object lockObj = new();

    internal ConcurrentDictionary<INotifyPropertyChanged, PropertyChangedEventHandler> Handlers => this.handlers;
    internal ConcurrentDictionary<AdvancedNotifyingObject, ChildPropertyChangedEventHandler> ChildHandlers => this.childHandlers;
    internal ConcurrentDictionary<INotifyCollectionChanged, AdvancedNotifyingObject.CollectionBindingAbstraction> CollectionBindings => this.collectionBindings;
    internal object LockObj => this.lockObj;

    /// <summary>
    /// The reference to the actual <see cref="AdvancedNotifyingObject"/>. This
    /// <i>shadow class</i> will be alive at the same time as the parent. The reference should
    /// <i>always</i> be available as long as the shadow is being used. Once the parent has been collected, the reference
    /// will return null.
    /// </summary>
    public AdvancedNotifyingObject Object => this.parentReference.TryGetTarget(out var parent) ? parent : null;

    /// <summary>
    /// A <see cref="WeakReference{AdvancedNotifyingObject}"/> of the parent. This must never
    /// contain a strongly referenced object because that would allow the parent to stay alive forever.
    /// </summary>
    private readonly WeakReference<AdvancedNotifyingObject> parentReference;

    /// <summary>
    /// Ctor must specify a valid (not null) parent to work on.
    /// Only use the internal state knowledge available here. Otherwise misc behaviour could manifest.
    /// </summary>
    /// <param name="parent">Parent to work on</param>
    public AdvancedNotifyingObjectShadow(AdvancedNotifyingObject parent)
    {
        // Holding the parent only weakly keeps the shadow from rooting it; Object returns null
        // once the parent is collected.
        this.parentReference = new WeakReference<AdvancedNotifyingObject>(parent);
    }

    /// <summary>
    /// Detaches all registered handlers and collection bindings.
    /// </summary>
    internal void OnDestroyed()
    {
        // Teardown exceptions are logged, not rethrown, so destroying the parent never fails
        // because of a stale subscription.
        try
        {
            this.DisposeAllHandlers();
        }
        catch (Exception e)
        {
            Logger.Error("Exception while trying to dispose handlers. This is most likely a bug.", e);
        }
    }

    private void DisposeAllHandlers()
    {
        // Unsubscribing each stored delegate before clearing is required; clearing alone would
        // leave the sources still invoking these handlers.
        foreach (var keyValue in this.Handlers)
        {
            keyValue.Key.PropertyChanged -= keyValue.Value;
        }
        this.Handlers.Clear();

        foreach (var keyValue in this.ChildHandlers)
        {
            keyValue.Key.ChildPropertyChanged -= keyValue.Value;
        }
        this.ChildHandlers.Clear();

        // Collection bindings are unregistered through the shared helper, which receives this
        // dictionary and lock rather than the parent.
        foreach (var val in this.CollectionBindings.Values)
        {
            AdvancedNotifyingObject.UnRegisterOldNotifyingCollection(val.Collection, this.CollectionBindings, this.LockObj);
        }
        // Clear runs after the loop, so entries the helper left behind are still removed.
        this.CollectionBindings.Clear();
    }
}
