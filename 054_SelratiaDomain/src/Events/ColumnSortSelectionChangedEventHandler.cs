/*
 * Void handler receiving the sender and column sort selection arguments.
 */
namespace Selratia.Domain.Events;

public delegate void ColumnSortSelectionChangedEventHandler(object sender, ColumnSortSelectionChangedEventArgs eventArgs);
