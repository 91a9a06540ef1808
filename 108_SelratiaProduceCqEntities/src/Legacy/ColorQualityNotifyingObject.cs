/*
 * Provides change notification for model objects. The SetValue overloads skip equal values using
 * the default equality comparer and store the new value through either a ref field or a setter
 * delegate. They then raise PropertyChanged, routed through Dispatcher when one is set.
 */
using Selratia.Framework.Architecture;
using Selratia.Framework.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Selratia.Produce.Cq.Entities.Legacy
{
    public abstract class ColorQualityNotifyingObject
    {
        /// <summary>
        /// This field is excluded from data-contract serialization. When it is null, events are
        /// raised directly on the calling thread.
        /// </summary>
        [IgnoreDataMember]
        public IDispatcher Dispatcher;

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvoker]
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (Dispatcher == null)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
            else
            {
                // The handler list is read inside the lambda, when the dispatcher runs it, not at
                // the time of this call.
                Dispatcher.Invoke(() => { PropertyChanged?.Invoke(this, eventArgs); });
            }
        }

        protected virtual bool SetValue<T>(ref T field, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            return SetValue(ref field, value, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetValue<T>(ref T field, T value, PropertyChangedEventArgs args)
        {
            // This returns true only when the value differed and an event was raised.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(args);
            return true;
        }

        /// <summary>
        /// This is for values with no field that can be passed by ref. The caller supplies oldValue
        /// as a snapshot, and it is not read again.
        /// </summary>
        protected virtual bool SetValue<T>(T oldValue, T value, Action<T> setter,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            return SetValue(oldValue, value, setter, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetValue<T>(T oldValue, T value, Action<T> setter, PropertyChangedEventArgs args)
        {
            if (EqualityComparer<T>.Default.Equals(oldValue, value))
            {
                return false;
            }

            setter.Invoke(value);
            OnPropertyChanged(args);
            return true;
        }
    }
}
