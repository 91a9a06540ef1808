/*
 * Base for services that keep calculation server status up to date and read it back.
 * WatchServerStatusAsync calls the subclass's InternalWatchServerStatusAsync in a loop until
 * cancellation. ReadServerStatusAsync wraps InternalReadServerStatusAsync so that callers never
 * see an exception. Subclasses share the injected logger, serializer, node task surveillance,
 * status repository and time service. They also use the protected helpers to parse integers and to
 * read the current time and the node and node task estimates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.CalcServer;

public abstract class AbstractServerStatusService : IServerStatusService
{
    protected readonly IColibriLoggerSingleton Log;
    protected readonly ISerializationService SerializationService;
    protected readonly INodeTaskSurveillance NodeTaskSurveillance;
    protected readonly IStatusRepository StatusRepository;
    protected readonly IDateTimeService DateTimeService;
    /// <summary>
    /// Pause after each watch pass, whether it succeeded or threw, so a new pass starts about every
    /// 25 seconds plus the pass's own run time.
    /// </summary>
    protected readonly TimeSpan WaitTime = TimeSpan.FromSeconds(25);

    protected AbstractServerStatusService(IColibriLoggerSingleton log, INodeTaskSurveillance nodeTaskSurveillance, IStatusRepository statusRepository,
                                          ISerializationService serializationService, IDateTimeService dateTimeService)
    {
        Log = log;
        NodeTaskSurveillance = nodeTaskSurveillance;
        StatusRepository = statusRepository;
        SerializationService = serializationService;
        DateTimeService = dateTimeService;
    }

    public async Task WatchServerStatusAsync(CancellationToken cancellationToken)
    {
        Log.Info("Start watching server status.");

        while(!cancellationToken.IsCancellationRequested)
        {
            // Any exception from a pass is logged at debug level and swallowed, so one failing
            // read or save does not end the loop; only cancellation does.
            try
            {
                await InternalWatchServerStatusAsync(cancellationToken).ConfigureAwait(false);
            }
            catch(Exception e)
            {
                Log.Debug("Could not read properties from nodeTaskSurveillance or save them to the database: ", e);
            }

            await SleepService.WaitAsync(WaitTime, cancellationToken).ConfigureAwait(false);
        }

        Log.Debug("Cancellation requested.");
    }

    protected abstract Task InternalWatchServerStatusAsync(CancellationToken cancellationToken);
    protected abstract Task<ServerStatusTuple> InternalReadServerStatusAsync(CancellationToken cancellationToken);

    public async Task<ServerStatusTuple> ReadServerStatusAsync(CancellationToken cancellationToken)
    {
        // A failure yields ServerStatusTuple(null, null, null) instead of an exception, so callers
        // must treat all-null fields as an unreadable status.
        try
        {
            return await InternalReadServerStatusAsync(cancellationToken).ConfigureAwait(false);
        }
        catch(Exception e)
        {
            Log.Warn("Cannot read server status.", e);
            return new ServerStatusTuple(null, null, null);
        }
    }

    protected int? IntFromString(string str)
    {
        try
        {
            // Null, empty or whitespace input gives null without parsing. Otherwise
            // Convert.ToInt32 parses the text: "42" gives 42, while "abc" or "3000000000" throws
            // and the catch turns it into null.
            return string.IsNullOrWhiteSpace(str) ? null : Convert.ToInt32(str);
        }
        catch(Exception e)
        {
            Log.Debug("Cannot convert string.", e);
            return null;
        }
    }

    protected static DateTime GetLastServerUpdate()
    {
        // Returns the clock at the moment of the call, not a stored update time.
        return DateTime.UtcNow;
    }

    protected int GetEstimatedNumberOfNodeTasks()
    {
        return NodeTaskSurveillance.EstimatedNumNodeTasks;
    }

    protected int GetEstimatedNumberOfNodes()
    {
        return NodeTaskSurveillance.EstimatedNumNodes;
    }
}
