/*
 * Void handler receiving the sender and column width change arguments.
 */
namespace Selratia.Domain.Events;

public delegate void ColumnWidthChangedEventHandler(object sender, ColumnWidthChangedEventArgs eventArgs);
