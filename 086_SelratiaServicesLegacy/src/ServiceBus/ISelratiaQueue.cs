/*
 * Queue operations the service bus uses: receive, send, peek all, count.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.ServiceBus;

internal interface ISelratiaQueue
{
    IMessage Receive();
    void Send(IMessage message);
    IMessage[] PeekAll();
    int Count();
}
