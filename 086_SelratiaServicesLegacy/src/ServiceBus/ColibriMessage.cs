/*
 * Wraps calculation message content as an IMessage whose Abandon and Complete return at once, so
 * settling it does not change any queue.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.ServiceBus
{
    internal class ColibriMessage : IMessage
    {
        public ColibriMessage(ICalcNodeServerMessageContent content)
        {
            Content = content;
        }

        public ICalcNodeServerMessageContent Content { get; }

        public void Abandon()
        {
            return;
        }

        public void Complete()
        {
            return;
        }
    }
}
