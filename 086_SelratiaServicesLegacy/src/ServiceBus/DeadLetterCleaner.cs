/*
 * Periodically drains a dead-letter queue and records each dead-lettered task as a failed recipe
 * calculation. CleanUpAsync gets the dead-letter client once, stores it, and then sweeps every
 * cleaningInterval until cancellation. Each sweep asks the queue officer to delete all messages,
 * and each message is passed to HandleDeadLetterMessageAsync. That method saves a
 * RecipeCalcCompleted with Error status and the dead-letter reason.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.ServiceBus;

public class DeadLetterCleaner : IDeadLetterCleaner
{
    private readonly IColibriLoggerSingleton log;

    private readonly IQueueHelper queueHelper;
    private readonly IQueueOfficer queueOfficer;
    private readonly IRecipeCalcCompletedService recipeCalcCompletedService;
    private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;

    /// <summary>
    /// With 10 minutes between sweeps, a task's error record can appear up to about 10 minutes
    /// after its message is dead-lettered.
    /// </summary>
    private readonly TimeSpan cleaningInterval = TimeSpan.FromMinutes(10);

    public DeadLetterCleaner(IColibriLoggerSingleton log, IQueueHelper queueHelper, IQueueOfficer queueOfficer, IRecipeCalcCompletedRepository recipeCalcCompletedRepository, IRecipeCalcCompletedService recipeCalcCompletedService)
    {
        this.log = log;
        this.queueHelper = queueHelper;
        this.queueOfficer = queueOfficer;
        this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;
        this.recipeCalcCompletedService = recipeCalcCompletedService;
    }

    /// <summary>
    /// Set once in CleanUpAsync and read by every sweep, so it must be assigned before
    /// SetAllMessagesToComplete runs.
    /// </summary>
    private IQueueClient DeadLetterQueueClient { get; set; }

    public async Task CleanUpAsync(IQueueClient queueClient, CancellationToken cancellationToken)
    {
        // With ColibriQueueHelper as the helper, which always reports failure here, the method
        // logs an error and returns at once.
        if (!queueHelper.TryCreateDeadLetterQueue(out IQueueClient deadLetterQueueClient, queueClient))
        {
            log.Error("Could not obtain a DeadLetterQueue from the given Queue.");
            return;
        }

        DeadLetterQueueClient = deadLetterQueueClient;

        while (true)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                log.Info("Shutting down DeadLetterCleaner.");
                break;
            }

            try
            {
                SetAllMessagesToComplete(cancellationToken);
            }
            catch (Exception e)
            {
                // A failed sweep is logged at debug level only, and the next sweep still runs
                // after the interval.
                log.Debug("Error during cleaning of dead letter queue: ", e);
            }

            await SleepService.WaitAsync(cleaningInterval, cancellationToken).ConfigureAwait(false);
        }
    }

    private void SetAllMessagesToComplete(CancellationToken cancellationToken)
    {
        queueOfficer.DeleteAllMessagesInQueue(DeadLetterQueueClient, HandleDeadLetterMessageAsync, cancellationToken);
    }

    private async Task HandleDeadLetterMessageAsync(IMessage message, CancellationToken cancellationToken)
    {
        try
        {
            Guid colibriTaskOid = message.Content.ColibriTaskOid;

            // Messages without a task id are skipped because they cannot be linked to any
            // calculation record.
            if (colibriTaskOid == Guid.Empty)
            {
                log.Debug("Handling deadletter message with no ColibriTaskOid, very strange!");
                return;
            }

            // Example: reason "MaxDeliveryCountExceeded" and description "timeout" give
            // "MaxDeliveryCountExceeded, timeout".
            string errorMessage = message.Content.MessageDeadLetterReason + ", " + message.Content.MessageDeadLetterErrorDescription;

            // Any failure while creating or saving the record is caught below, so one bad message
            // does not stop the handling of the others.
            RecipeCalcCompleted recipeCalcCompleted = recipeCalcCompletedService.Create(colibriTaskOid, RecipeCalcStatus.Error);
            recipeCalcCompleted.EventInfo.ErrorMessage = errorMessage;
            await recipeCalcCompletedRepository.SaveAsync(recipeCalcCompleted, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            log.DebugFormat("Error during HandleDeadLetterMessage: {0}.", e);
        }
    }
}
