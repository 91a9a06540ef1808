using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ObriLin.Core.Notification;

/// <summary>
/// Base of ObriLin's observable objects. Every change raises <see cref="AdvancedPropertyChangedEventArgs"/>
/// with old and new value. Property values that notify themselves (objects, other advanced objects,
/// collections and their elements) are watched, and their changes bubble up as child events whose
/// path grows by one level per parent ("Child.Name", "Items.3.Name").
/// <para>
/// Routing: an object's own plain property change is raised on <see cref="NotifyingObject.PropertyChanged"/>;
/// a change of one of its collections and every change that bubbled up from below is raised on
/// <see cref="ChildPropertyChanged"/>. Both go through <see cref="OnPropertyChangedOnChild"/> first,
/// so subclasses can add flags, rewrite paths or stop bubbling there.
/// </para>
/// The handlers on watched values reach this object only through its <see cref="AdvancedNotifyingObjectShadow"/>,
/// which holds it weakly, so a watched value does not keep its parent alive.
/// </summary>
public abstract class AdvancedNotifyingObject : NotifyingObject
{
    private readonly AdvancedNotifyingObjectShadow shadow;

    protected AdvancedNotifyingObject()
    {
        shadow = new AdvancedNotifyingObjectShadow(this);
    }

    ~AdvancedNotifyingObject()
    {
        shadow.OnDestroyed();
    }

    /// <summary>
    /// Raised for changes of this object's collections and for changes that bubbled up from its
    /// property values.
    /// </summary>
    public event ChildPropertyChangedEventHandler ChildPropertyChanged;

    /// <summary>
    /// Every change passes here before it is raised. An event that has not bubbled and carries no
    /// collection arguments is this object's own property change and goes out on PropertyChanged;
    /// all others go out on ChildPropertyChanged.
    /// </summary>
    protected virtual void OnPropertyChangedOnChild(AdvancedPropertyChangedEventArgs args)
    {
        if (args.HasNotBubbled && args.CollectionArguments == null)
        {
            base.OnPropertyChanged(args);
        }
        else
        {
            ChildPropertyChanged?.Invoke(args);
        }
    }

    /// <summary>
    /// Plain event arguments are turned into advanced ones with this object as sender; the new
    /// value is then not set, so readers fetch the current value.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        var advancedArgs = args as AdvancedPropertyChangedEventArgs ?? new AdvancedPropertyChangedEventArgs(this, args.PropertyName);
        OnPropertyChangedOnChild(advancedArgs);
    }

    protected override bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        T oldValue = field;
        field = value;
        ChangeWatchedValue(oldValue, value, propertyName);
        OnPropertyChanged(new AdvancedPropertyChangedEventArgs(this, propertyName, null, oldValue, value, true));
        return true;
    }

    protected override bool SetValue<T>(ref T field, T value, PropertyChangedEventArgs args)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        T oldValue = field;
        field = value;
        ChangeWatchedValue(oldValue, value, args.PropertyName);
        OnPropertyChanged(args as AdvancedPropertyChangedEventArgs
                          ?? new AdvancedPropertyChangedEventArgs(this, args.PropertyName, null, oldValue, value, true));
        return true;
    }

    protected override bool SetValue<T>(T oldValue, T value, Action<T> setter, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(oldValue, value))
            return false;

        setter(value);
        ChangeWatchedValue(oldValue, value, propertyName);
        OnPropertyChanged(new AdvancedPropertyChangedEventArgs(this, propertyName, null, oldValue, value, true));
        return true;
    }

    protected override bool SetValue<T>(T oldValue, T value, Action<T> setter, PropertyChangedEventArgs args)
    {
        if (EqualityComparer<T>.Default.Equals(oldValue, value))
            return false;

        setter(value);
        ChangeWatchedValue(oldValue, value, args.PropertyName);
        OnPropertyChanged(args as AdvancedPropertyChangedEventArgs
                          ?? new AdvancedPropertyChangedEventArgs(this, args.PropertyName, null, oldValue, value, true));
        return true;
    }

    private bool disposeTriggered;

    /// <summary>
    /// Disposes this object when it is IDisposable, once; its children first when asked to. The
    /// view models' own Dispose calls it too, and then it returns at once.
    /// </summary>
    public void TryTriggerDispose(bool triggerChildDispose = true)
    {
        if (disposeTriggered)
            return;
        disposeTriggered = true;

        if (triggerChildDispose)
        {
            TriggerChildDispose(true);
        }

        (this as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Passes disposal on to the advanced objects held in this object's properties.
    /// </summary>
    protected virtual void TriggerChildDispose(bool triggerChildDispose)
    {
        foreach (var child in shadow.ChildHandlers.Keys)
        {
            child.TryTriggerDispose(triggerChildDispose);
        }
    }

    /// <summary>
    /// Stops watching the old value of a property and starts watching the new one.
    /// </summary>
    private void ChangeWatchedValue(object oldValue, object newValue, string propertyName)
    {
        if (ReferenceEquals(oldValue, newValue))
            return;

        if (oldValue is INotifyCollectionChanged oldCollection)
        {
            UnRegisterOldNotifyingCollection(oldCollection, shadow.CollectionBindings, shadow.LockObj);
        }
        else if (oldValue != null)
        {
            UnwatchElement(shadow, oldValue);
        }

        if (newValue is INotifyCollectionChanged newCollection)
        {
            RegisterNotifyingCollection(newCollection, propertyName);
        }
        else if (newValue != null)
        {
            WatchElement(shadow, newValue, args => args.GrowTree(this, propertyName));
        }
    }

    /// <summary>
    /// Subscribes to the changes of an element. The handlers hold only the shadow, and grow the
    /// path of a copy of the child's arguments before this object handles them.
    /// </summary>
    private static void WatchElement(AdvancedNotifyingObjectShadow shadow, object element, Func<AdvancedPropertyChangedEventArgs, bool> growTree)
    {
        if (element is AdvancedNotifyingObject advancedElement)
        {
            ChildPropertyChangedEventHandler childHandler = childArgs => shadow.Object?.HandleChildChange(childArgs, growTree);
            if (shadow.ChildHandlers.TryAdd(advancedElement, childHandler))
            {
                advancedElement.ChildPropertyChanged += childHandler;
            }
        }

        if (element is INotifyPropertyChanged notifyingElement)
        {
            PropertyChangedEventHandler handler = (sender, e) =>
                shadow.Object?.HandleChildChange(e as AdvancedPropertyChangedEventArgs ?? new AdvancedPropertyChangedEventArgs(sender, e.PropertyName), growTree);
            if (shadow.Handlers.TryAdd(notifyingElement, handler))
            {
                notifyingElement.PropertyChanged += handler;
            }
        }
    }

    private static void UnwatchElement(AdvancedNotifyingObjectShadow shadow, object element)
    {
        if (element is AdvancedNotifyingObject advancedElement && shadow.ChildHandlers.TryRemove(advancedElement, out var childHandler))
        {
            advancedElement.ChildPropertyChanged -= childHandler;
        }

        if (element is INotifyPropertyChanged notifyingElement && shadow.Handlers.TryRemove(notifyingElement, out var handler))
        {
            notifyingElement.PropertyChanged -= handler;
        }
    }

    /// <summary>
    /// A copy is taken so that an element shared by several parents gives each its own path. A
    /// change that already passed this object (a cycle) stops here.
    /// </summary>
    private void HandleChildChange(AdvancedPropertyChangedEventArgs childArgs, Func<AdvancedPropertyChangedEventArgs, bool> growTree)
    {
        var args = new AdvancedPropertyChangedEventArgs(childArgs)
        {
            SyncReducedAttributes = childArgs.SyncReducedAttributes
        };
        if (!growTree(args))
            return;

        OnPropertyChangedOnChild(args);
    }

    /// <summary>
    /// Watches a collection held in a property: its changes are raised as collection events of
    /// that property, and the changes of its elements bubble up as "Property.Index.Name".
    /// </summary>
    private void RegisterNotifyingCollection(INotifyCollectionChanged collection, string propertyName)
    {
        lock (shadow.LockObj)
        {
            if (shadow.CollectionBindings.ContainsKey(collection))
                return;

            var binding = new CollectionBindingAbstraction(collection, propertyName, shadow);
            var bindingShadow = shadow;
            binding.Handler = collection.RegisterOnChange(collectionArgs => bindingShadow.Object?.HandleCollectionChange(binding, collectionArgs));
            shadow.CollectionBindings[collection] = binding;
            if (collection is IEnumerable elements)
            {
                foreach (var element in elements)
                {
                    binding.Watch(element);
                }
            }
        }
    }

    private void HandleCollectionChange(CollectionBindingAbstraction binding, AdvancedCollectionChangedArguments collectionArgs)
    {
        if (collectionArgs.OldElements != null)
        {
            foreach (var element in collectionArgs.OldElements)
            {
                binding.Unwatch(element);
            }
        }

        if (collectionArgs.Action == AdvancedCollectionChangedAction.Reset)
        {
            // A reset names no old elements: the watched ones that are gone are the old elements.
            var remaining = new HashSet<object>();
            foreach (var element in (IEnumerable)binding.Collection)
            {
                if (element != null)
                    remaining.Add(element);
            }

            var oldElements = new List<object>();
            foreach (var element in binding.WatchedElements)
            {
                if (!remaining.Contains(element))
                {
                    oldElements.Add(element);
                    binding.Unwatch(element);
                }
            }

            collectionArgs.ManuallySetOldElements(oldElements);
        }

        if (collectionArgs.NewElements != null)
        {
            foreach (var element in collectionArgs.NewElements)
            {
                binding.Watch(element);
            }
        }

        OnPropertyChangedOnChild(new AdvancedPropertyChangedEventArgs(this, binding.PropertyName, collectionArgs));
    }

    /// <summary>
    /// Stops watching a collection and all of its elements, under the lock that guards the
    /// dictionary of bindings.
    /// </summary>
    internal static void UnRegisterOldNotifyingCollection(INotifyCollectionChanged collection,
        ConcurrentDictionary<INotifyCollectionChanged, CollectionBindingAbstraction> collectionBindings, object lockObj)
    {
        lock (lockObj)
        {
            if (!collectionBindings.TryRemove(collection, out var binding))
                return;

            if (binding.Handler != null)
            {
                collection.UnregisterOnChange(binding.Handler);
            }

            foreach (var element in new List<object>(binding.WatchedElements))
            {
                binding.Unwatch(element);
            }
        }
    }

    /// <summary>
    /// The watch over one collection held in a property: the collection's change handler and the
    /// handlers on its elements. An element's index is looked up when it changes, so moves keep
    /// the path right.
    /// </summary>
    internal class CollectionBindingAbstraction
    {
        private readonly AdvancedNotifyingObjectShadow ownerShadow;

        /// <summary>
        /// Each element gets a shadow of its own for its handlers; like the owner's shadow it
        /// holds the owner only weakly.
        /// </summary>
        private readonly Dictionary<object, AdvancedNotifyingObjectShadow> watched = new();

        internal CollectionBindingAbstraction(INotifyCollectionChanged collection, string propertyName, AdvancedNotifyingObjectShadow ownerShadow)
        {
            Collection = collection;
            PropertyName = propertyName;
            this.ownerShadow = ownerShadow;
        }

        public INotifyCollectionChanged Collection { get; }

        public string PropertyName { get; }

        internal NotifyCollectionChangedEventHandler Handler { get; set; }

        internal List<object> WatchedElements
        {
            get
            {
                lock (watched)
                {
                    return new List<object>(watched.Keys);
                }
            }
        }

        internal void Watch(object element)
        {
            var owner = ownerShadow.Object;
            if (owner == null || !(element is INotifyPropertyChanged))
                return;

            AdvancedNotifyingObjectShadow elementShadow;
            lock (watched)
            {
                if (watched.ContainsKey(element))
                    return;
                elementShadow = new AdvancedNotifyingObjectShadow(owner);
                watched[element] = elementShadow;
            }

            WatchElement(elementShadow, element, args =>
            {
                var index = Collection is IList list ? list.IndexOf(element) : -1;
                return args.GrowTree(Collection, index.ToString(), index) && args.GrowTree(elementShadow.Object, PropertyName);
            });
        }

        internal void Unwatch(object element)
        {
            if (element == null)
                return;

            AdvancedNotifyingObjectShadow elementShadow;
            lock (watched)
            {
                if (!watched.TryGetValue(element, out elementShadow))
                    return;
                watched.Remove(element);
            }

            UnwatchElement(elementShadow, element);
        }
    }
}
