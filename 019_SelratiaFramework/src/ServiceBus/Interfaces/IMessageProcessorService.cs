using Selratia.Framework.ServiceBus.Messages;

namespace Selratia.Framework.ServiceBus.Interfaces;

/// <summary>
/// Handles one message that a subscription received.
/// </summary>
public interface IMessageProcessorService
{
    Task ProcessMessage(BaseTopicMessage message);
}
