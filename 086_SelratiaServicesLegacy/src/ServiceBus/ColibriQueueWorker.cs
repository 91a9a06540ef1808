/*
 * Runs a calculation node loop against two queue clients. It receives a request from one client,
 * passes the unpacked RecipeCalcRequest to the recipe calculator and, through a callback, sends
 * every answer the calculator reports to the other client. Each answer is a separate message. The
 * answer headers copy the request's name, id, issuer and task id and add this node's identity. The
 * loop ends only when cancellation is requested.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Services.Legacy.ServiceBus;

public class ColibriQueueWorker : IQueueWorker
{
    public ColibriQueueWorker(IColibriLoggerSingleton log, IRecipeCalculator calculator, IQueueService queueService, ICalcNodeSettingsProvider calcNodeSettingsProvider)
    {
        this.log = log;
        this.calculator = calculator;
        this.queueService = queueService;
        this.calcNodeSettingsProvider = calcNodeSettingsProvider;
    }

    /// <summary>
    /// Returns true only after the loop exits on cancellation; exceptions inside an iteration are
    /// logged and the loop continues.
    /// </summary>
    public async Task<bool> ProcessingAsync(IQueueClient requestClient, IQueueClient answerClient, string machineName, Guid nodeId, DateTime nodeCreationDate, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(requestClient, nameof(requestClient), nameof(ProcessingAsync));
        Check.ArgumentNullCheck(answerClient, nameof(answerClient), nameof(ProcessingAsync));

        log.InfoFormat("Calculation Node Processing started in Thread '{0}' on machine '{1}' on node '{2}'.", Environment.CurrentManagedThreadId, machineName, nodeId);

        // Generated once per ProcessingAsync call, so every answer sent during this run carries
        // the same node task id.
        Guid nodeTaskId = SequentialGuidCreator.NewGuid();

        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                Tuple<bool, IMessage> receiveResult;
                // Waits at most receiveTimeout, so an empty queue still lets the loop re-check
                // cancellation about every 200 ms.
                receiveResult = await requestClient.TryReceiveAsync(receiveTimeout, cancellationToken).ConfigureAwait(false);

                if (receiveResult.Item1)
                {
                    IMessage requestMessage = receiveResult.Item2;
                    string name = requestMessage.Content.Name;
                    string id = requestMessage.Content.Id;
                    string issuer = requestMessage.Content.Issuer;
                    // Copied into locals before the callback is built, so the callback uses these
                    // header values from the request it belongs to.
                    Guid colibriTaskOid = requestMessage.Content.ColibriTaskOid;

                    try
                    {
                        // Process the message
                        Action<RecipeCalcAnswer> callback = answer =>
                        {
                            // Each answer's intermediate results have their colorant set
                            // ingredients cleared before the answer is packed into a message.
                            foreach (IntermediateResult intermediateResult in answer.IntermediateResults)
                            {
                                intermediateResult.Recipe?.ColorantSet?.ColorantSetIngredient?.ClearIKnowWhatIAmDoing();
                            }

                            // The answer is wrapped in a one-element list, and the thread id is
                            // the one running the callback, written with invariant culture.
                            ICalcNodeServerMessageContent calcNodeServerMessageContent = queueService.GetMessageContent([answer], name, id, issuer, machineName, Environment.CurrentManagedThreadId.ToString(CultureInfo.InvariantCulture), colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate);

                            IMessage answerMessage = queueService.GetMessage(calcNodeServerMessageContent);

                            // On a failed send the callback logs and returns, and that answer is
                            // not sent.
                            if (!answerClient.TrySend(answerMessage, cancellationToken))
                            {
                                log.Error("Could not send answerMessage! We send the requestMessage back to the ServiceBus.");
                                return;
                            }

                            log.DebugFormat("Successfully sent answerMessage:{0}", answerMessage.Content.GetMessagePropertiesString());
                        };

                        RecipeCalcRequest request = queueService.GetRequest(requestMessage.Content);

                        // The request is handed to the calculator's non-blocking method together
                        // with the callback, and the loop does not wait for any answer before it
                        // receives again.
                        calculator.CalculateRecipesNonBlocking(request, calcNodeSettingsProvider.GoParallelOverStandards, callback, cancellationToken);
                    }
                    catch (Exception e)
                    {
                        // Failures while unpacking or starting one request are logged here, so the
                        // next request is still received.
                        log.Error("Fatal Error: ", e);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Fatal Error in processing loop: ", e);
            }
        }

        return true;
    }

    private readonly IColibriLoggerSingleton log;
    private readonly IRecipeCalculator calculator;
    private readonly IQueueService queueService;
    private readonly ICalcNodeSettingsProvider calcNodeSettingsProvider;

    /// <summary>
    /// Also bounds how long a cancellation can go unnoticed while the queue is empty.
    /// </summary>
    private readonly TimeSpan receiveTimeout = TimeSpan.FromMilliseconds(200);
}
