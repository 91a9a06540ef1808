using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Selratia.Framework.Interfaces
{
    /// <summary>
    /// A list that reports its changes and can add many items or hold back notifications.
    /// </summary>
    public interface IObservableList<T> : IList<T>, INotifyCollectionChanged, IEquatable<IObservableList<T>>
    {
        void AddRange(IEnumerable<T> collection);

        void SuppressNotification(long noOfNotificationEvents);
    }
}
