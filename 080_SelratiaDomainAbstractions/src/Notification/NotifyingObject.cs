/*
 * Base class that raises PropertyChanged, optionally through an assigned dispatcher, and gives
 * property setters SetValue helpers. Each helper compares the old and new values with the default
 * equality comparer and returns false when they are equal. Otherwise it stores the value, either
 * by ref or through a setter delegate, raises the event and returns true. The overloads that take
 * event args let subclasses raise derived args, as ModelBase does with
 * PersistentPropertyChangedEventArgs.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Selratia.Framework.Properties;
using Selratia.Framework.Architecture;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Selratia.Domain.Abstractions.Notification;

public abstract class NotifyingObject : INotifyPropertyChanged {
    public event PropertyChangedEventHandler PropertyChanged;

    [IgnoreDataMember]
    public IDispatcher Dispatcher;

    [NotifyPropertyChangedInvokerAttribute]
    protected virtual void OnPropertyChanged(string propertyName = null) {
        OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
        if(Dispatcher == null) {
            PropertyChanged?.Invoke(this, eventArgs);
        } else {
            Dispatcher.Invoke(() => { PropertyChanged?.Invoke(this, eventArgs); });
        }
    }

    /// <summary>
    /// CallerMemberName fills in the calling property's name when none is given.
    /// </summary>
    protected virtual bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
        return SetValue(ref field, value, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetValue<T>(ref T field, T value, PropertyChangedEventArgs args) {
        // Ensure no comparison fails because values are null-
        if(EqualityComparer<T>.Default.Equals(field, value)) {
            return false;
        }

        // The field is assigned before the event, so handlers read the new value.
        field = value;
        OnPropertyChanged(args);
        return true;
    }

    protected virtual bool SetValue<T>(T oldValue, T value, System.Action<T> setter, [CallerMemberName] string propertyName = null) {
        return SetValue(oldValue, value, setter, new PropertyChangedEventArgs(propertyName));
    }

    protected virtual bool SetValue<T>(T oldValue, T value, System.Action<T> setter, PropertyChangedEventArgs args) {
        // Ensure no comparison fails because values are null
        if(EqualityComparer<T>.Default.Equals(oldValue, value)) {
            return false;
        }

        // The setter runs before the event, so handlers see the stored value.
        setter(value);
        OnPropertyChanged(args);
        return true;
    }
}
