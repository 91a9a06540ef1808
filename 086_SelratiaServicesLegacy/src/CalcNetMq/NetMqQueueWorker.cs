/*
 * Adds no behaviour of its own: it passes the logger, recipe calculator, queue service and calc
 * node settings provider straight to the ColibriQueueWorker base.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Legacy.ServiceBus;

namespace Selratia.Services.Legacy.CalcNetMq;

public class NetMqQueueWorker : ColibriQueueWorker
{
    public NetMqQueueWorker(
        IColibriLoggerSingleton log,
        IRecipeCalculator calculator,
        IQueueService queueService,
        ICalcNodeSettingsProvider calcNodeSettingsProvider)
        : base(log, calculator, queueService, calcNodeSettingsProvider)
    {
    }
}
