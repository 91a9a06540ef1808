/*
 * Void handler receiving the sender and link-opening double-click arguments.
 */
namespace Selratia.Domain.Events;

public delegate void DoubleClickOpenLinkEventHandler(object sender, DoubleClickOpenLinkEventArgs eventArgs);
