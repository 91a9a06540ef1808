/*
 * Senderless, Task-returning handler for thickness definition change arguments.
 */
namespace Selratia.Domain.Events;

public delegate Task ThicknessDefinitionChangedEventHandler(ThicknessDefinitionChangedEventArgs thicknessDefinitionChangedEventArgs);
