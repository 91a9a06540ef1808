/*
 * Base class for objects that raise PropertyChanged only when a value really changes. The SetValue
 * helpers compare the old and new values with the default equality comparer. They store the new
 * value through a ref field or a setter delegate, and only then raise the event. OnPropertyChanged
 * sends the raise through Dispatcher when one is set; otherwise it raises it on the calling
 * thread.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Selratia.Framework.Notification;
using Selratia.Framework.Properties;

namespace Selratia.Framework.Notification
{
    public abstract class NotifyingObject : INotifyPropertyChanged
    {
        [IgnoreDataMember, Obfuscation(Exclude = true)]
        public Selratia.Framework.Architecture.IDispatcher Dispatcher;

        [field: NonSerialized]
        [Obfuscation(Exclude = true)]
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvoker, Obfuscation(Exclude = true)]
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        [Obfuscation(Exclude = true)]
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the handler first means a subscriber removed in the meantime cannot cause a
            // null call. The dispatched lambda captures this copy, so handlers added after this
            // point are not called for this change.
            var handler = PropertyChanged;

            if (Dispatcher == null)
            {
                handler?.Invoke(this, eventArgs);
            }
            else
            {
                Dispatcher.Invoke(() => handler?.Invoke(this, eventArgs));
            }
        }

        protected virtual bool SetValue<T>(ref T field, T value, [CallerMemberName]string propertyName = null)
        {
            return SetValue(ref field, value, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetValue<T>(ref T field, T value, PropertyChangedEventArgs args)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

			// The field is set before notifying, so handlers that read the property see the new
			// value.
			field = value;
			
			OnPropertyChanged(args);
            
            return true;
        }

        protected virtual bool SetValue<T>(T oldValue, T value, Action<T> setter, [CallerMemberName]string propertyName = null)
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
