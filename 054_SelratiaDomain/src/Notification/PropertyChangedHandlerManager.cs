/*
 * Keeps PropertyChangedHandler subscriptions so they can be released together. Each handler
 * subscribes as soon as it is added. Dispose unsubscribes all of them and empties the collection,
 * after which new handlers can still be added.
 */
using Selratia.Framework.Collections;
using System;
using System.ComponentModel;

namespace Selratia.Domain.Notification
{
    public class PropertyChangedHandlerManager : IDisposable
    {
        readonly ObservableCollectionSafe<PropertyChangedHandler> propertyChangedHandlers = new ObservableCollectionSafe<PropertyChangedHandler>();

        public void AddPropertyChangedHandler(INotifyPropertyChanged model, string property, Action action)
        {
            propertyChangedHandlers.Add(new PropertyChangedHandler(model, property, action));
        }

        public void Dispose()
        {
            foreach (var propertyChangedHandler in propertyChangedHandlers)
                propertyChangedHandler.Dispose();

            propertyChangedHandlers.Clear();
        }
    }
}
