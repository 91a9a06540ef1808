/*
 * Sends messages of type M asynchronously, each with a correlation id.
 */
namespace Selratia.Framework.ServiceBus.Interfaces;

public interface IMessagePublisherService<M>
{
    Task SendMessageAsync(M message, string correlationId, CancellationToken ct);
}
