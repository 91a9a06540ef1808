/*
 * Converts calculation requests and answer lists to and from the content carried on Service Bus
 * messages. Outgoing objects are serialized in the ServiceBus serialization context into a stream,
 * which the compressor turns into the message body, and the body is paired with the property set
 * from the queue helper. Incoming content is decompressed and deserialized the same way in
 * reverse. The reading methods accept only ServiceBusCalcNodeServerMessageContent and throw
 * InvalidOperationException for any other ICalcNodeServerMessageContent. CreateNewBrokeredMessage
 * copies the content's nine fields onto a ServiceBusMessage under the same keys the queue helper
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Services;
using Azure.Messaging.ServiceBus;

#pragma warning disable 1591

namespace Selratia.Services.Legacy.ServiceBus
{
    public class ServiceBusQueueService : IQueueService
    {
        private readonly IColibriLoggerSingleton logger;

        private readonly IStreamCompressor streamCompressor;

        private readonly ISerializationService serializationService;

        private readonly IQueueHelper queueHelper;

        public ServiceBusQueueService(IStreamCompressor streamCompressor,
            ISerializationService serializationService, IColibriLoggerSingleton logger,
            IQueueHelper queueHelper)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.logger = logger;
            this.queueHelper = queueHelper;
        }

        public IList<RecipeCalcAnswer> GetAnswers(ICalcNodeServerMessageContent calcNodeServerMessageContent)
        {
            // An 'as' cast gives null both for a null argument and for content of another type, so
            // both end in the same exception.
            var messageContent = calcNodeServerMessageContent as ServiceBusCalcNodeServerMessageContent;
            if (messageContent == null)
            {
                throw new InvalidOperationException($"{calcNodeServerMessageContent} was null - maybe mix between local and remote calculation?");
            }

            // The body must have been produced by the answer overload of GetMessageContent,
            // because deserializing into IList<RecipeCalcAnswer> depends on the same type and
            // serialization context on both sides.
            return this.serializationService.Deserialize<IList<RecipeCalcAnswer>>(this.streamCompressor.DeCompressIntoStream(messageContent.MessageBody), SerializationContext.ServiceBus);
        }

        public RecipeCalcRequest GetRequest(ICalcNodeServerMessageContent calcNodeServerMessageContent)
        {
            var messageContent = calcNodeServerMessageContent as ServiceBusCalcNodeServerMessageContent;
            if (messageContent == null)
            {
                throw new InvalidOperationException($"{calcNodeServerMessageContent} was null - maybe mix between local and remote calculation?");
            }

            // The decompressed stream is handed straight to the deserializer, which reads it as a
            // RecipeCalcRequest written by the request overload of GetMessageContent.
            var recipeData = this.streamCompressor.DeCompressIntoStream(messageContent.MessageBody);
            return this.serializationService.Deserialize<RecipeCalcRequest>(recipeData, SerializationContext.ServiceBus);
        }

        public ICalcNodeServerMessageContent GetMessageContent(IList<RecipeCalcAnswer> answerList, string name, string id, string issuer,
            string machineName, string currentManagedThreadId, Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
        {
            var body = this.streamCompressor.Compress((stream) =>
            {
                this.serializationService.Serialize(answerList, stream, SerializationContext.ServiceBus);
            });

            // Integer division rounds down, so a 1500-byte body is logged as 1 KB and anything
            // under 1024 bytes as 0 KB.
            this.logger.DebugFormat("Size of message for RecipeAnswerQueue: {0} KB with {1} RecipeCalcAnswer(s).", body.Length / 1024, answerList.Count);
            
            return new ServiceBusCalcNodeServerMessageContent(this.queueHelper.CreateProperties(name, id, issuer, machineName, currentManagedThreadId.ToString(CultureInfo.InvariantCulture), colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate), body);
        }

        /// <summary>
        /// Unlike the answer overload, this one does not use the machineName and
        /// currentManagedThreadId arguments. Machine name and thread id come from the current
        /// process, and node id, node task id and creation date are set to Guid.Empty and
        /// DateTime.MinValue.
        /// </summary>
        public ICalcNodeServerMessageContent GetMessageContent(RecipeCalcRequest recipeCalcRequest, string name, string id, string issuer,
                  string machineName, string currentManagedThreadId, Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
        {
            var body = this.streamCompressor.Compress((stream) =>
            {
                this.serializationService.Serialize(recipeCalcRequest, stream, SerializationContext.ServiceBus);
            });

            this.logger.DebugFormat("Size of message-content: {0} KB with {1}.", body.Length / 1024, recipeCalcRequest.Standards.Count);
            return new ServiceBusCalcNodeServerMessageContent(this.queueHelper.CreateProperties(name, id, issuer, Environment.MachineName, Convert.ToString(Environment.CurrentManagedThreadId), colibriTaskOid, Guid.Empty, Guid.Empty, DateTime.MinValue), body);
        }

        public IMessage GetMessage(ICalcNodeServerMessageContent calcNodeServerMessageContent)
        {
            var brokeredMessage = CreateNewBrokeredMessage(calcNodeServerMessageContent);
            // The complete and abandon callbacks do nothing, because this message was built
            // locally, not received from a queue, and has no lock to settle.
            IMessage queueMsg = new MyServiceBusMessage((IDictionary<string, object>)brokeredMessage.ApplicationProperties.ToDictionary(i => i.Key, j => j.Value), brokeredMessage.Body.ToString(), brokeredMessage.MessageId, () =>
            {
                return;
            },
            () =>
            {
                return;
            });
            return queueMsg;
        }

        /// <summary>
        /// The pattern match rejects null and every other content type with
        /// InvalidOperationException. The keys must stay in line with
        /// ServiceBusQueueHelper.CreateProperties and with the task-id key that
        /// ServiceBusQueueOfficer filters on.
        /// </summary>
        internal static ServiceBusMessage CreateNewBrokeredMessage(ICalcNodeServerMessageContent content)
        {
            if (content is not ServiceBusCalcNodeServerMessageContent messageContent)
            {
                throw new InvalidOperationException("content was not of type ServiceBusCalcNodeServerMessageContent");
            }

            return new ServiceBusMessage(messageContent.MessageBody)
            {
                ApplicationProperties =
                {
                    ["BatchCalculationName"] = messageContent.Name,
                    ["BatchCalculationId"] = messageContent.Id,
                    ["BatchCalculationColibriTaskOidProperty"] = messageContent.ColibriTaskOid,
                    ["Issuer"] = messageContent.Issuer,
                    ["NodeMachineName"] = messageContent.MachineName,
                    ["NodeThreadId"] = messageContent.CurrentManagedThreadId,
                    ["BatchCalculationNodeId"] = messageContent.NodeId,
                    ["BatchCalculationNodeTaskId"] = messageContent.NodeTaskId,
                    ["BatchCalculationNodeCreationDate"] = messageContent.NodeCreationDate
                }
            };
        }
    }
}
