/*
 * Subclasses name their message type and topic key, and process themselves asynchronously with a
 * service provider.
 */
using System;

namespace Selratia.Framework.ServiceBus.Messages
{
    public abstract class BaseTopicMessage
    {
        public abstract string MessageType { get; }

        public abstract string TopicKey { get; }

        public abstract Task ProcessMessage(IServiceProvider serviceProvider);
    }
}
