/*
 * Void handler receiving the sender and generic search start arguments.
 */
namespace Selratia.Domain.Events;

public delegate void StartGenericSearchEventHandler(object sender, GenericSearchStartedEventArgs eventArgs);
