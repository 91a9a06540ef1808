/*
 * Void handler receiving the sender and selection change arguments.
 */
namespace Selratia.Domain.Events;

public delegate void SelectionChangedHandler(object sender,
    SelectionChangedEventArgs selectionChangedEventArgs);
