using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ObriLin.Core.Notification;

/// <summary>
/// This class allows to react on property changes of any <see cref="INotifyPropertyChanged"/> within the ObriLin model.<br />
/// Not onlky simple property changes can be handled, but an indexed property can bbe specified as well.
/// </summary>
public class PropertyChangedHandler : IDisposable
{
    private readonly INotifyPropertyChanged model;
    private readonly string property;
    private readonly System.Action action;
    private bool attached;

    /// <summary>
    /// Create a new Event-Handling item, e. g. to be stored in a <see cref="PropertyChangedHandlerManager"/>.
    /// The <see cref="PropertyChangedHandlerManager.RemoveHandlersBySource"/> can be used to specifically remove this instance again by passing <see cref="model"/> and <see cref="property"/>.
    /// </summary>
    /// <param name="model">If changed, the action will be invoked.</param>
    /// <param name="property">Property to react on. Can be specified as "Property" or "Property[Key]" where [Key] can be a dictionary key that's been overwritten with a property. This allows looking up indexed properties.</param>
    /// <param name="action">Action to invoke when the property changes.</param>
    public PropertyChangedHandler(INotifyPropertyChanged model, string property, System.Action action)
    {
        this.model = model;
        this.action = action;
        this.property = property;
        // Subscribes in the constructor, so a new handler is active immediately and attached
        // starts true.
        this.model.PropertyChanged += this.PropertyChanged;
        this.attached = true;
    }

    private void PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // An exact, case-sensitive string match, so "Items[Key]" only fires for an event named
        // exactly that, for example one built by CreateIndexerPropertyName.
        if (e.PropertyName == this.property)
        {
            this.action();
        }
    }

    /// <summary>
    /// Remove the handler while preserving this instance. This can be used to attach and detach handlers as often as necessary without creating new instances.
    /// </summary>
    public void RemoveHandler()
    {
        // The attached flag keeps detach and re-attach idempotent; without it a second += would
        // make the action fire twice.
        if (!this.attached)
            return;
        this.model.PropertyChanged -= this.PropertyChanged;
        this.attached = false;
    }

    /// <summary>
    /// (Re-) attach the handler to react to changes on <see cref="model"/> and <see cref="property"/>.
    /// </summary>
    public void AttachHandler()
    {
        if (this.attached)
            return;
        this.model.PropertyChanged += this.PropertyChanged;
        this.attached = true;
    }

    /// <summary>
    /// Returns true if both event handlers are bound to same model and property.
    /// </summary>
    /// <param name="handler1"></param>
    /// <param name="handler2"></param>
    /// <returns></returns>
    public static bool DoReactOnSame(PropertyChangedHandler handler1, PropertyChangedHandler handler2)
        => handler1.model == handler2.model && handler1.property == handler2.property;
    
    /// <summary>
    /// Uses Equals, while DoReactOnSame compares models with ==, which is reference equality for
    /// this interface type.
    /// </summary>
    public bool DoesReactOn(INotifyPropertyChanged otherModel, string otherProperty)
        => Equals(this.model, otherModel) && this.property == otherProperty;

    public bool DoesReactOn(INotifyPropertyChanged otherModel)
        => Equals(this.model, otherModel);

    /// <inheritdoc />
    public void Dispose()
    {
        RemoveHandler();
    }
}

/// <summary>
/// Keeps track of <see cref="PropertyChangedHandler"/> instances.
/// Use <see cref="AddPropertyChangedHandler"/> to add handlers and <see cref="RemoveHandlersBySource"/>,
/// <see cref="RemoveAllHandlers()"/> or <see cref="Dispose"/> to remove them again.
/// </summary>
public class PropertyChangedHandlerManager : IDisposable
{
    private readonly List<PropertyChangedHandler> propertyChangedHandlers = [];

    /// <summary>
    /// Creates a new event handling item which gets stored in a <see cref="PropertyChangedHandlerManager"/>.<br />
    /// </summary>
    public void AddPropertyChangedHandler(INotifyPropertyChanged model, string property, System.Action action)
    {
        // Duplicates are not checked; two adds for the same model and property give two
        // independent handlers.
        this.propertyChangedHandlers.Add(new PropertyChangedHandler(model, property, action));
    }

    /// <summary>
    /// Removes a handler that was added to listem to a specific model and property. Any actions registered on these, will not be invoked anymore.
    /// </summary>
    public void RemoveHandlersBySource(INotifyPropertyChanged model, string property)
    {
        // The loop iterates a snapshot, because removing from the list being enumerated would
        // throw.
        foreach (var handler in this.propertyChangedHandlers.ToList())
        {
            if (handler.DoesReactOn(model, property))
            {
                handler.RemoveHandler();
                this.propertyChangedHandlers.Remove(handler);
            }
        }
    }

    /// <summary>
    /// Removes all handlers that were added to listem to a specific model. Any actions registered on these, will not be invoked anymore.
    /// </summary>
    public void RemoveAllHandlers(INotifyPropertyChanged model)
    {
        foreach (var handler in this.propertyChangedHandlers.ToList())
        {
            if (handler.DoesReactOn(model))
            {
                handler.RemoveHandler();
                this.propertyChangedHandlers.Remove(handler);
            }
        }
    }

    /// <summary>
    /// Remove every handler currently registered at this manger. This also calls <see cref="PropertyChangedHandler.RemoveHandler"/>.
    /// </summary>
    public void RemoveAllHandlers()
    {
        foreach (var handler in this.propertyChangedHandlers.ToList())
        {
            handler.RemoveHandler();
        }
        this.propertyChangedHandlers.Clear();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Iterates the live list directly; Dispose on a handler does not modify this list, so this
        // is allowed.
        foreach (var handler in this.propertyChangedHandlers)
            handler.Dispose();
        this.propertyChangedHandlers.Clear();
    }
}
