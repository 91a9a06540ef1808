using Selratia.Framework.Architecture;
using System;
using System.ComponentModel;

/// <summary>
/// This class wraps a INotifyPropertyChanged object and PropertyName
/// and listens to PropertyChanged events. Whenever the model 
/// notifies the PropertyChanged Event with the given PropertyName the handler calls the action.
/// </summary>
namespace Selratia.Domain.Notification
{
    public class PropertyChangedHandler : IDisposable
    {
        /// <summary>
        /// Object that is listened for PropertyChanged events
        /// </summary>
        private readonly INotifyPropertyChanged model;

        /// <summary>
        /// Name of the Property.
        /// </summary>
        private readonly string property;

        /// <summary>
        /// Reaction on Event.
        /// </summary>
        private readonly Action action;

        /// <summary>
        /// Tracks subscription so attach and remove are idempotent and the event is never
        /// subscribed twice.
        /// </summary>
        private bool attached;

        public PropertyChangedHandler(INotifyPropertyChanged model, string property, Action action)
        {
            // Model must not be null; action and property are not checked, and a null action
            // throws only when the matching event fires.
            Check.ArgumentNullCheck(model, nameof(model), ".ctor");

            this.model = model;
            this.action = action;
            this.property = property;

            model.PropertyChanged += PropertyChanged;

            attached = true;
        }

        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ordinal comparison; a notification with a null or empty name for all properties does
            // not trigger the action.
            if (e.PropertyName == property)
                action.Invoke();
        }

        public void RemoveHandler()
        {
            if (!attached)
                return;

            model.PropertyChanged -= PropertyChanged;
            attached = false;
        }

        public void AttachHandler()
        {
            if (attached)
                return;

            model.PropertyChanged += PropertyChanged;
            attached = true;
        }

        public static bool DoReactOnSame(PropertyChangedHandler handler1, PropertyChangedHandler handler2)
        {
            // Uses reference equality on the models, while DoesReactOn uses Equals, which may be
            // overridden.
            return (handler1.model == handler2.model) && handler1.property == handler2.property;
        }

        public bool DoesReactOn(INotifyPropertyChanged otherModel, string otherProperty)
        {
            return Equals(model, otherModel) && property == otherProperty;
        }

        public bool DoesReactOn(INotifyPropertyChanged otherModel)
        {
            return Equals(model, otherModel);
        }

        /// <summary>
        /// Only unsubscribes; the handler can be attached again afterwards.
        /// </summary>
        public void Dispose()
        {
            RemoveHandler();
        }
    }
}
