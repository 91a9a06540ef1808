using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ObriLin.Core.Properties;

namespace ObriLin.Core.Notification;

public abstract class NotifyingObject : INotifyPropertyChanged
{
    /// <summary>
    /// A private backing event lets a redirection replace normal delivery without subscribers
    /// having to change.
    /// </summary>
    private event PropertyChangedEventHandler HiddenPropertyChanged;
    protected internal Action<PropertyChangedEventArgs> EventHandlerRedirection;

    /// <summary>
    /// This property merely serves as a drop-in replacement for the original
    /// property changed event.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add => this.HiddenPropertyChanged += value;
        remove => this.HiddenPropertyChanged -= value;
    }

    /// <summary>
    /// Trigger for PropertyChanged-Event of INotifyPropertyChanged interface.
    /// </summary>
    /// <param name="propertyName">The PropertyName must notified of.</param>
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged(String propertyName = null)
    {
        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Trigger for PropertyChanged-Event of INotifyPropertyChanged interface.
    /// </summary>
    /// <param name="args">EventArgs-object of existing event.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        // Did the system assign a redirect?
        if (this.EventHandlerRedirection is not null)
        {
            // Sure did...
            this.EventHandlerRedirection(args);
        }
        else
        {
            // Nope, we're alone in this game...
            var temp = this.HiddenPropertyChanged;
            temp?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Sets the value of a property.
    /// </summary>
    /// <param name="oldValue">The old value of the property.</param>
    /// <param name="value">The new value we what to set.</param>
    /// <param name="setter">The lamda to set the value.</param>
    /// <param name="propertyName">A custom propertyname to use in report. If not provided, the callingmember is uses</param>
    /// <returns>true, if value was changed. False, if not.</returns>
    protected virtual bool SetValue<T>(T oldValue, T value, Action<T> setter, [CallerMemberName] String propertyName = null)
    {
        return this.SetValue(oldValue, value, setter, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Sets the value of a property.
    /// </summary>
    /// <param name="oldValue">The old value of the property.</param>
    /// <param name="value">The new value we what to set.</param>
    /// <param name="setter">The lamda to set the value.</param>
    /// <param name="args">A preconfigured <see cref="AdvancedPropertyChangedEventArgs"/> that will be raised once the value has been changed.</param>
    /// <returns>true, if value was changed. False, if not.</returns>
    protected virtual bool SetValue<T>(T oldValue, T value, Action<T> setter, PropertyChangedEventArgs args)
    {
        // Values that compare equal raise no event and skip the setter, which also stops
        // notification loops on re-assignment.
        if (EqualityComparer<T>.Default.Equals(oldValue, value))
            return false;

        setter(value);
        this.OnPropertyChanged(args);
        return true;
    }

    /// <summary>
    /// Sets the value of a property.
    /// </summary>
    /// <param name="field">A refrenz to a field. To set it and pass the field to the property change event.</param>
    /// <param name="value">The value we want to set it to.</param>
    /// <param name="propertyName">A custom propertyname to use in report. If not provided, the callingmember is uses</param>
    /// <returns>true, if value was changed. False, if not.</returns>
    protected virtual bool SetValue<T>(ref T field, T value, [CallerMemberName] String propertyName = null)
    {
        return this.SetValue(ref field, value, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Sets the value of a property.
    /// </summary>
    /// <param name="field">A refrenz to a field. To set it and pass the field to the property change event.</param>
    /// <param name="value">The value we want to set it to.</param>
    /// <param name="args">A preconfigured <see cref="AdvancedPropertyChangedEventArgs"/> that will be raised once the value has been changed.</param>
    /// <returns>true, if value was changed. False, if not.</returns>
    protected virtual bool SetValue<T>(ref T field, T value, PropertyChangedEventArgs args)
    {
        // Uses the default comparer, so reference types without Equals overrides compare by
        // reference.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        field = value;
        this.OnPropertyChanged(args);
        return true;
    }
}
