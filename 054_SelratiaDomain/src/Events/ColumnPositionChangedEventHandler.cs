/*
 * Void handler receiving the sender and column position change arguments.
 */
namespace Selratia.Domain.Events;
public delegate void ColumnPositionChangedEventHandler(object sender, ColumnPositionChangedEventArgs eventArgs);
