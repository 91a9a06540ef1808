/*
 * Presents an ObservableCollection as a read-only list whose CollectionChanged and PropertyChanged
 * events are re-raised with this wrapper as the sender. Only code inside the assembly can change
 * it, through the internal Add, Insert, RemoveAt and Remove methods. These modify the wrapped
 * collection, whose own events then reach subscribers of this wrapper.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Selratia.Domain.Tracking;

public class InternalObservableCollection<T> : ReadOnlyCollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
{
    private readonly ObservableCollection<T> collection;

    public InternalObservableCollection(ObservableCollection<T> list)
        : base(list)
    {
        ((INotifyCollectionChanged)Items).CollectionChanged += HandleCollectionChanged;
        ((INotifyPropertyChanged)Items).PropertyChanged += HandlePropertyChanged;
        // collection and the base Items are the same instance, so writes made through collection
        // show up in the read-only view.
        this.collection = list;
    }

    public event NotifyCollectionChangedEventHandler? CollectionChanged;

    protected event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// The protected event is exposed to outside code only through the explicit
    /// INotifyPropertyChanged implementation.
    /// </summary>
    event PropertyChangedEventHandler? INotifyPropertyChanged.PropertyChanged
    {
        add => PropertyChanged += value;
        remove => PropertyChanged -= value;
    }


    #region Event handling methods

    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        CollectionChanged?.Invoke(this, e);
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    /// The inner collection is dropped as sender and this wrapper is used instead.
    /// </summary>
    private void HandleCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnCollectionChanged(e);
    }

    private void HandlePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(e);
    }

    #endregion

    internal void Add(T item)
    {
        collection.Add(item);
    }

    internal void Insert(int index, T item)
    {
        collection.Insert(index, item);
    }

    internal void RemoveAt(int index)
    {
        collection.RemoveAt(index);
    }

    internal void Remove(T item)
    {
        collection.Remove(item);
    }
}
