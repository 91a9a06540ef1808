/*
 * Asynchronous handler; callers can await the returned Task when opening elements.
 */
namespace Selratia.Domain.Events;

public delegate Task OpenElementEventHandlerAsync(object sender, ElementSelectedEventArgs e);
