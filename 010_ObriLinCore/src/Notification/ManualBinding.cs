using ObriLin.Core.AccessCache;
using System;
using System.Collections.Generic;

namespace ObriLin.Core.Notification;

/// <summary>
/// Used to create linear memory spaces similar to structs. Usiong an arbitrary value as a synchronized clone on a viewmodel
/// would've resulted in significnant boilerplate code in application space. This class allows for automatic notifications force
/// of a <i>BindingPath</i> instead of a <i>Path</i> to allow for multiple backing memory cells.
/// 
/// <para>Example: ViewModel.SomeString gets set. Both ViewModel.SomeString and ViewModel.SomeObjectThatNotifies.SpecialValue will get notified wiith
/// their event args, but event args will contain a special flag and necessary meta information to indicate the actual
/// internal path of the SpecialValue. This allows sync logic to detect whether a notification should be acted upon or not.</para>
/// </summary>
public sealed class ManualBinding<T> : AdvancedNotifyingObject, IManualBinding, IDisposable, IManualBindingInternal
{
    private T bindingValue;

    private string BindingPath { get; set; }

    private readonly Dictionary<string, AdvancedNotifyingObject> propertyBindings = [];
    internal ManualBinding(string bindingPath)
    {
        this.BindingPath = bindingPath;
    }

    public T BindingValue
    {
        get => this.bindingValue;
        set => this.SetValue(ref this.bindingValue, value);
    }

    /// <inheritdoc />
    protected override void OnPropertyChangedOnChild(AdvancedPropertyChangedEventArgs args)
    {
        // Without a new value the value will be fetched from the object
        // that's at the end of the path
        object useNewValue;
        // A null NewValue alone cannot tell "set to null" from "not supplied", so the value is
        // read back from the sender unless collection arguments are present.
        if (args.NewValue == null && args.CollectionArguments == null)
        {
            useNewValue = RamphastosAccessCache.GetValue(args.Sender, args.PropertyName);
        }
        else
        {
            useNewValue = args.NewValue;
        }

        // Removing ".BindingValue" turns "Path.BindingValue.X" into "Path.X". Every occurrence is
        // removed, including ones that are only a prefix of a longer segment.
        var modifiedPath = $"{this.BindingPath}.{args.Path}";
        modifiedPath = modifiedPath.Replace(".BindingValue", "");
        args = new AdvancedBindingPropertyChangedEventArgs(
            this,
            args.PropertyName,
            args.Bubbler,
            modifiedPath,
            args.BubblerPropertyName,
            args.CollectionArguments,
            args.OldValue, useNewValue, true);

        base.OnPropertyChangedOnChild(args);
    }

    private void PropertyChangedOnChildBindingProperty(AdvancedPropertyChangedEventArgs args)
    {
        this.OnPropertyChangedOnChild(args);
    }

    AdvancedBindingPropertyChangedEventArgs IManualBindingInternal.CreateInitializationArguments()
    {
        return new AdvancedBindingPropertyChangedEventArgs(this,
            this.BindingPath,
            null,
            null,
            this.BindingValue,
            true);
    }

    /// <summary>
    /// Dictionary.Add throws if propertyName is already bound, so each name can be bound only once
    /// per binding.
    /// </summary>
    public IManualBinding BindProperty<T1>(string propertyName, T1 obj)
    {
        var reference = new ManualBinding<T1>(propertyName)
        {
            BindingValue = obj
        };
        // Child changes are re-raised through this binding's own path rewrite, so the nested
        // BindingPath goes in front.
        reference.ChildPropertyChanged += this.PropertyChangedOnChildBindingProperty;
        this.propertyBindings.Add(propertyName, reference);
        return reference;
    }

    /// <summary>
    /// Unhooks the child bindings only; this binding's own subscriptions are left as they are.
    /// </summary>
    public void Dispose()
    {
        foreach (var val in this.propertyBindings.Values)
        {
            val.ChildPropertyChanged -= this.PropertyChangedOnChildBindingProperty;
        }
        this.propertyBindings.Clear();
    }
}
