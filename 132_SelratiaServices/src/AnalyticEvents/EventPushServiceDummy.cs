/*
 * Implements the same event-push contract without any network call: each event's JSON is only
 * logged at info level, and an already completed task is returned.
 */
using Selratia.Domain.Interfaces.Services;
using System.Threading.Tasks;

namespace Selratia.Services.AnalyticEvents
{
    public class EventPushServiceDummy : Domain.AnalyticEvents.IEventPushService
    {
        private readonly IColibriLoggerSingleton logger;

        public EventPushServiceDummy(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        public Task PushEventAsync(string json, CancellationToken cancellationToken = default)
        {
            logger.InfoFormat("Received event {0}", json);
            return Task.CompletedTask;
        }
    }
}
