/*
 * Drains the answer queue and persists calculation results. SaveMessagesToDbAsync polls the answer
 * client until cancellation and hands each received message to HandleReceivedMessageAsync. That
 * method turns the content into recipe answers through IQueueService and records the sending node
 * task. It then saves each answer and writes one task event per answer with its success, error and
 * warning text. If extraction or the answer loop throws, one error RecipeCalcCompleted event is
 * saved for the message's task instead.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcServer
{
    public class RecipeMessageSaver : IMessageSaver
    {
        private readonly IColibriLoggerSingleton log;
        private readonly INodeTaskSurveillance nodeTaskSurveillance;
        private readonly IRecipeCalcAnswerSaver recipeCalcAnswerSaver;
        private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;
        private readonly IColibriTaskEventWriter colibriTaskEventWriter;
        private readonly IQueueService queueService;
        /// <summary>
        /// Each receive is given at most 500 ms, so on an idle queue the loop re-checks
        /// cancellation about every half second.
        /// </summary>
        private readonly TimeSpan receiveTimeout = TimeSpan.FromMilliseconds(500);

        public RecipeMessageSaver(IColibriLoggerSingleton log,
                                  IRecipeCalcCompletedRepository recipeCalcCompletedRepository,
                                  INodeTaskSurveillance nodeTaskSurveillance,
                                  IRecipeCalcAnswerSaver recipeCalcAnswerSaver,
                                  IColibriTaskEventWriter colibriTaskEventWriter,
                                  IQueueService queueService)
        {
            this.log = log;
            this.nodeTaskSurveillance = nodeTaskSurveillance;
            this.recipeCalcAnswerSaver = recipeCalcAnswerSaver;
            this.colibriTaskEventWriter = colibriTaskEventWriter;
            this.queueService = queueService;
            this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;

            log.Debug("RecipeMessageSaviour created.");
        }

        public async Task SaveMessagesToDbAsync(IQueueClient answerClient, CancellationToken cancellationToken)
        {
            log.Info("Waiting for messages to be saved.");

            // Completes at once, or throws right away if the token is already cancelled.
            await Task.Delay(0, cancellationToken).ConfigureAwait(false);

            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    log.Info("Cancellation requested.");
                    break;
                }

                // Receive recipe messages - timeout if no messages received within <receiveTimeout>
                var message = await answerClient.TryReceiveAsync(receiveTimeout, cancellationToken).ConfigureAwait(false);

                // Item1 is false when nothing arrived in time; the loop then checks cancellation
                // and polls again.
                if (message.Item1)
                {
                    var recipeMessage = message.Item2;

                    try
                    {
                        // Create recipe and save to DB
                        await HandleReceivedMessageAsync(recipeMessage, cancellationToken).ConfigureAwait(false);

                        // Complete runs only when handling returned normally. A message whose
                        // handling threw is neither completed nor abandoned here.
                        recipeMessage.Complete();
                    }
                    catch (Exception ex)
                    {
                        // Exceptions reaching this point come from the final error-event save or
                        // its logging, since HandleReceivedMessageAsync catches everything before
                        // that. The loop then carries on with the next message.
                        log.Error("Fatal Error!  Exception in 'HandleReceivedMessage'! ", ex);
                    }
                }
                
            }
        }

        /// <summary>
        /// Each answer is saved independently. A failed save is logged and reported in its task
        /// event, and the remaining answers are still processed.
        /// </summary>
        private async Task HandleReceivedMessageAsync(IMessage answerMessage, CancellationToken cancellationToken)
        {
            string errorMessage;

            try
            {
                var recipeAnswers = ExtractMessageData(answerMessage);

                foreach (var recipeCalcAnswer in recipeAnswers)
                {
                    var successfullySavedRecipe = false;
                    // Reset for each answer so an error from a previous answer is not reported
                    // again.
                    errorMessage = "";
                    var warningMessage = "";

                    try
                    {
                        warningMessage = await recipeCalcAnswerSaver.SaveAnswerAsync(recipeCalcAnswer, cancellationToken).ConfigureAwait(false);

                        successfullySavedRecipe = true;
                    }
                    catch (Exception ex)
                    {
                        errorMessage = "Failed to save result: " + ex;

                        // Check for PK violation
                        if (errorMessage.Contains("Violation") && errorMessage.Contains("PRIMARY KEY"))
                        {
                            log.Error("Violation of PRIMARY KEY constraint.");
                        }

                        log.Error(errorMessage);
                    }

                    await colibriTaskEventWriter.WriteColibriTaskEventAsync(recipeCalcAnswer,
                                                                            successfullySavedRecipe,
                                                                            errorMessage,
                                                                            warningMessage,
                                                                            cancellationToken).ConfigureAwait(false);
                    
                }

                // Every answer was handled, so no error event is written.
                return;
            }
            catch (Exception ex)
            {
                // Catches failures from extraction and from the answer loop alike, including the
                // event writer. Answers processed before the failure keep their saved results and
                // events.
                errorMessage = "Error in ExtractMessageData! " + ex;
                log.Error(errorMessage, ex);
            }

            // Without content there is no task id to attach an error event to.
            if (answerMessage.Content is null)
            {
                return;
            }

            // One error event for the whole message, keyed by the content's task oid and stamped
            // in UTC.
            var evt = new RecipeCalcCompleted
            {
                EventInfo = new RecipeCalcCompletedInfo { ErrorMessage        = errorMessage },
                RecipeCalcStatus = RecipeCalcStatus.Error,
                CreationTime     = DateTime.UtcNow,
                ColibriTaskOid   = answerMessage.Content.ColibriTaskOid
            };

            await recipeCalcCompletedRepository.SaveAsync(evt, cancellationToken).ConfigureAwait(false);
        }

        

        /// <summary>
        /// Throws on null content; the caller catches this and then skips the error event.
        /// </summary>
        private IList<RecipeCalcAnswer> ExtractMessageData(IMessage answerMessage)
        {
            var messageContent = answerMessage.Content;

            if (messageContent is null)
            {
                throw new System.Exception("Content of message was null!");
            }

            // The properties string is built only when debug logging is on.
            if (log.IsDebugEnabled)
            {
                log.Debug(messageContent.GetMessagePropertiesString());
            }

            var recipes = queueService.GetAnswers(messageContent);

            // Records the sending node and task with the receive time. This runs only after
            // GetAnswers succeeds, so a message that cannot be read leaves no entry.
            nodeTaskSurveillance.Add(messageContent.NodeId, messageContent.NodeTaskId, messageContent.NodeCreationDate, DateTime.UtcNow);

            return recipes;
        }

        
    }
}
