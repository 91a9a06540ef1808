/*
 * Exposes an OpenElement event whose handlers use the asynchronous OpenElementEventHandlerAsync
 * delegate.
 */
using Selratia.Domain.Events;

namespace Selratia.Ui.Interfaces;

public interface IHasOpenElementEvent
{
    event OpenElementEventHandlerAsync OpenElement;
}
