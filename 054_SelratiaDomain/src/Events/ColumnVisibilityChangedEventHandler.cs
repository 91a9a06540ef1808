/*
 * Void handler receiving the sender and column visibility change arguments.
 */
namespace Selratia.Domain.Events;
public delegate void ColumnVisibilityChangedEventHandler(object sender, ColumnVisibilityChangedEventArgs eventArgs);
