/*
 * A calculation-node worker that polls a request queue until cancelled, turns each received
 * message into a recipe calculation request, and runs the calculator on it. The answers are split
 * into batches, and each batch is wrapped in its own answer message carrying the request's
 * identifiers and this node's identity. If every batch sends, the request is completed; the first
 * failed send abandons it instead. The batch limit is read from configuration once, when the
 * worker is constructed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Services.Legacy.ServiceBus
{
    public class ServiceBusQueueWorker : IQueueWorker
    {
        private readonly IColibriLoggerSingleton _log;
        private readonly ICalcNodeSettingsProvider _calcNodeSettingsProvider;
        private readonly IRecipeCalculator _calculator;
        private readonly IQueueService _queueService;
        private readonly IConfigurationManager _configurationManager;
        private readonly int _maxNumAnswersPerMessage;
        /// <summary>
        /// Int32.MaxValue is the fallback batch limit, used when the setting is missing, empty or
        /// unparsable.
        /// </summary>
        private const int MaxNumAnswersDefault = Int32.MaxValue;
        private readonly TimeSpan _receiveTimeout = TimeSpan.FromMilliseconds(500);

        public ServiceBusQueueWorker(IColibriLoggerSingleton log, ICalcNodeSettingsProvider calcNodeSettingsProvider, IRecipeCalculator calculator, IQueueService queueService, IConfigurationManager configurationManager)
        {
            _log = log;
            _calcNodeSettingsProvider = calcNodeSettingsProvider;
            _calculator = calculator;
            _queueService = queueService;
            _configurationManager = configurationManager;
            // This must run after _log and _configurationManager are assigned, because
            // GetDesiredMaxNumAnswersPerMessage reads both.
            _maxNumAnswersPerMessage = GetDesiredMaxNumAnswersPerMessage();
            if (_maxNumAnswersPerMessage != MaxNumAnswersDefault)
                log.InfoFormat("We limit the size of answers per message to {0}", _maxNumAnswersPerMessage);
        }

        public async Task<bool> ProcessingAsync(IQueueClient requestClient, IQueueClient answerClient, string machineName, Guid nodeId, DateTime nodeCreationDate,CancellationToken cancellationToken)
        {
           _log.InfoFormat("Calculation Node Processing started in Thread {0}.", Environment.CurrentManagedThreadId);

            // One id per ProcessingAsync call; it is stamped on every answer message this loop
            // sends.
            Guid nodeTaskId = SequentialGuidCreator.NewGuid(); 

            // The loop ends only on cancellation, so the method always returns true.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // The 500 ms receive timeout means an empty queue returns control to the loop,
                    // which then re-checks the cancellation token.
                    Tuple<bool, IMessage> tryReceiveResult = await requestClient.TryReceiveAsync(_receiveTimeout, cancellationToken).ConfigureAwait(false);

                    if (!tryReceiveResult.Item1) // If nothing was received retry
                        continue;

                    IMessage requestMessage = tryReceiveResult.Item2;

                    // These header values are copied from the request into every answer message
                    // built for it.
                    var name = requestMessage.Content.Name;
                    var id = requestMessage.Content.Id;
                    var issuer = requestMessage.Content.Issuer;
                    var colibriTaskOid = requestMessage.Content.ColibriTaskOid;

                    try
                    {
                        RecipeCalcRequest request = _queueService.GetRequest(requestMessage.Content);

                        // GoParallelOverStandards is read for each message, not cached.
                        IList<RecipeCalcAnswer> answers = _calculator.CalculateRecipes(request, _calcNodeSettingsProvider.GoParallelOverStandards,cancellationToken);

                        // Send Answears to ServiceBus

                        IEnumerable<IMessage> answerMessages = PrepareMessage(answers, name, id, issuer, Environment.CurrentManagedThreadId, colibriTaskOid, nodeTaskId, machineName, nodeId, nodeCreationDate);

                        // Tells the outer loop to move to the next message without completing this
                        // request.
                        bool abandoned = false;
                        foreach (var answerMessage in answerMessages)
                        {
                            
                            var sendMessageSucceded = answerClient.TrySend(answerMessage, cancellationToken);
                            
                            if (!sendMessageSucceded) // SendRequestMessage failed
                            {
                                _log.Error("Could not send answerMessage! We send the requestMessage back to the ServiceBus.");
                                // Abandoning stops the loop: remaining answer batches are not
                                // sent and Complete is not called below.
                                requestMessage.Abandon();
                                abandoned = true;
                                break;
                            }
                            else
                            {
                                _log.DebugFormat("Successfully sent answerMessage:{0}", answerMessage.Content.GetMessagePropertiesString());
                            }
                        }

                        if (abandoned)
                            continue;

                        // The properties string is read before Complete, and the log call after
                        // Complete uses only this copy.
                        var requestMessagePropertiesString = requestMessage.Content.GetMessagePropertiesString();

                        // Completing only after every batch has been sent means a calculation
                        // or conversion exception skips this line, leaving the request on the
                        // queue.
                        requestMessage.Complete(); // Remove request from Queue

                        _log.DebugFormat("Successfully completed requestMessage: {0}",
                            requestMessagePropertiesString);
                        
                    }
                    catch (ObjectDisposedException e)
                    {
                        _log.Error("Message already disposed!",e);
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Fatal Error: ", ex);
                    }
                }
                catch (Exception ex)
                {
                    // Failures outside message handling, such as an exception from
                    // TryReceiveAsync, are logged, and the loop keeps running.
                    _log.Error("Fatal Error in processing loop: " + ex);
                }
            }
            return true;
        }

        private IEnumerable<IMessage> PrepareMessage(IEnumerable<RecipeCalcAnswer> answers, string name, string id, string issuer, int currentManagedThreadId, Guid colibriTaskOid, Guid nodeTaskId, string machineName, Guid nodeId, DateTime nodeCreationDate)
        {
            // Answers are grouped by DivideInto using the configured limit, and each group becomes
            // one message.
            IEnumerable<IEnumerable<RecipeCalcAnswer>> allAnswers = answers.DivideInto(_maxNumAnswersPerMessage);
            var messages = new List<IMessage>();

            foreach (var answer in allAnswers)
            {
                // Each group is materialised because GetMessageContent takes an IList.
                IList<RecipeCalcAnswer> list = answer.ToList();

                ICalcNodeServerMessageContent messageContent = _queueService.GetMessageContent(list, name, id, issuer,
                    machineName, currentManagedThreadId.ToString(CultureInfo.InvariantCulture), colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate);
                messages.Add(new ColibriMessage(messageContent));
            }
            // All messages are built before any is sent. An exception in GetMessageContent
            // therefore reaches the catch in ProcessingAsync before anything has been sent.
            return messages;
        }

        private int GetDesiredMaxNumAnswersPerMessage()
        {
            try
            {
                string stringValue = GetMaxNumAnswersPerMessageFromConfigFile();

                _log.InfoFormat("Desired maximum number of Answers per Message: '{0}'", stringValue);

                // Examples: "250" yields 250, and null or "" yields Int32.MaxValue. "abc" makes
                // int.Parse throw a FormatException, which is caught below and also yields
                // Int32.MaxValue.
                return string.IsNullOrEmpty(stringValue) ? MaxNumAnswersDefault : int.Parse(stringValue);
            }
            catch (Exception e)
            {
                // The setting's name is logged so the faulty configuration entry can be
                // identified.
                _log.ErrorFormat(
                    "Error in ConfigFile '{0}': {1}.", "CalculationNodeMaxNumAnswersPerMessage", e);
                return MaxNumAnswersDefault;
            }
        }

        private string GetMaxNumAnswersPerMessageFromConfigFile()
        {
            // The value is returned unchecked; all parsing and defaulting happens in
            // GetDesiredMaxNumAnswersPerMessage.
            return _configurationManager.GetSetting("CalculationNodeMaxNumAnswersPerMessage");
        }
    }
}
