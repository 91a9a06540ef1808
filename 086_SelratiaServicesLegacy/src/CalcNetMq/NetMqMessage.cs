/*
 * Wraps one calculation-node message content in an IMessage whose Abandon and Complete have empty
 * bodies, so settling such a message does nothing.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcNetMq
{
    public class NetMqMessage : IMessage
    {
        public NetMqMessage(ICalcNodeServerMessageContent content)
        {
            Content = content;
        }

        public ICalcNodeServerMessageContent Content { get; }

        public void Abandon()
        {
        }

        public void Complete()
        {
            // Do nothing
        }
    }
}
