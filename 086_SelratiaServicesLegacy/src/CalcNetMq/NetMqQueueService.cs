using System;
using System.Collections.Generic;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcNetMq;

/// <summary>
/// Converts recipe requests and answers to and from in-process message content.
/// </summary>
public class NetMqQueueService : IQueueService
{
    private readonly ISerializationService serializationService;
    private readonly IColibriLoggerSingleton log;
    private readonly IQueueHelper queueHelper;

    public NetMqQueueService(
        ISerializationService serializationService,
        IColibriLoggerSingleton log,
        IQueueHelper queueHelper)
    {
        this.serializationService = serializationService;
        this.log = log;
        this.queueHelper = queueHelper;
    }

    /// <summary>Gets recipe calculation answers from a given Q-message.</summary>
    /// <param name="calcNodeServerMessageContent">The Q-message.</param>
    /// <returns>A list of recipe calculation answers.</returns>
    public IList<RecipeCalcAnswer> GetAnswers(ICalcNodeServerMessageContent calcNodeServerMessageContent)
    {
        // Deserialization errors are logged and rethrown, not swallowed.
        try
        {
            // Content of any other implementation is treated as empty.
            var netMqContent = calcNodeServerMessageContent as NetMqCalcNodeServerMessageContent;
            var content = netMqContent?.Content ?? "";
            if (string.IsNullOrEmpty(content))
            {
                this.log.WarnFormat(
                    "Could find content in message '{0}'.",
                    calcNodeServerMessageContent.GetMessagePropertiesString());
                // Empty or foreign content gives an empty list, not null.
                return new List<RecipeCalcAnswer>();
            }

            // Uses the service-bus serialization context, so the content has the same format as on
            // the service bus.
            return this.serializationService.Deserialize<IList<RecipeCalcAnswer>>(
                content,
                SerializationContext.ServiceBus);
        }
        catch (Exception exception)
        {
            this.log.Error(
                "Error during deserialization to get recipe calculation answer objects via NetMQ message.",
                exception);
            throw;
        }
    }

    /// <summary>Gets a recipe calculation request for a given Q-message.</summary>
    /// <param name="calcNodeServerMessageContent">The Q-message.</param>
    /// <returns>A recipe calculation request.</returns>
    public RecipeCalcRequest GetRequest(ICalcNodeServerMessageContent calcNodeServerMessageContent)
    {
        try
        {
            var netMqContent = calcNodeServerMessageContent as NetMqCalcNodeServerMessageContent;
            var content = netMqContent?.Content ?? "";
            if (string.IsNullOrEmpty(content))
            {
                this.log.WarnFormat(
                    "Could find content in message '{0}'.",
                    calcNodeServerMessageContent.GetMessagePropertiesString());
                // Unlike GetAnswers, an empty message here gives null.
                return null;
            }

            return this.serializationService.Deserialize<RecipeCalcRequest>(
                content,
                SerializationContext.ServiceBus);
        }
        catch (Exception exception)
        {
            this.log.Error(
                "Error during deserialization to get recipe calculation request object via NetMQ message.",
                exception);
            throw;
        }
    }

    /// <summary>Gets the Q-message content for a given recipe calculation answer object.</summary>
    /// <param name="answerList">The recipe calculation answer.</param>
    /// <param name="name">The a given name (same for all flylets).</param>
    /// <param name="id">The a given identifier (same for all flylets).</param>
    /// <param name="issuer">The a given issuer (same for all flylets).</param>
    /// <param name="machineName">The a given machine name.</param>
    /// <param name="currentManagedThreadId">The a given thread id.</param>
    /// <param name="colibriTaskOid">Given Colibri task identifier.</param>
    /// <param name="nodeId">The node identifier.</param>
    /// <param name="nodeTaskId">The node task identifier.</param>
    /// <param name="nodeCreationDate">The node creation date.</param>
    /// <returns>Q-message content.</returns>
    public ICalcNodeServerMessageContent GetMessageContent(
        IList<RecipeCalcAnswer> answerList,
        string name,
        string id,
        string issuer,
        string machineName,
        string currentManagedThreadId,
        Guid colibriTaskOid,
        Guid nodeId,
        Guid nodeTaskId,
        DateTime nodeCreationDate)
    {
        // The properties are built before serialization; a serializer failure propagates to the
        // caller.
        var dicProperties = this.queueHelper.CreateProperties(
            name,
            id,
            issuer,
            machineName,
            currentManagedThreadId,
            colibriTaskOid,
            nodeId,
            nodeTaskId,
            nodeCreationDate);
        var serializedRecipeCalcAnswerObject =
            this.serializationService.Serialize(answerList, SerializationContext.ServiceBus);
        return new NetMqCalcNodeServerMessageContent(dicProperties, serializedRecipeCalcAnswerObject);
    }

    /// <summary>Gets the Q-message content for a given recipe calculation request object.</summary>
    /// <param name="recipeCalcRequest">The recipe calculation request.</param>
    /// <param name="name">The a given name (same for all flylets).</param>
    /// <param name="id">The a given identifier (same for all flylets).</param>
    /// <param name="issuer">The a given issuer (same for all flylets).</param>
    /// <param name="machineName">The a given machine name.</param>
    /// <param name="currentManagedThreadId">The a given thread id.</param>
    /// <param name="colibriTaskOid">Given Colibri task identifier.</param>
    /// <param name="nodeId">The node identifier.</param>
    /// <param name="nodeTaskId">The node task identifier.</param>
    /// <param name="nodeCreationDate">The node creation date.</param>
    /// <returns>Q-message content.</returns>
    public ICalcNodeServerMessageContent GetMessageContent(
        RecipeCalcRequest recipeCalcRequest,
        string name,
        string id,
        string issuer,
        string machineName,
        string currentManagedThreadId,
        Guid colibriTaskOid,
        Guid nodeId,
        Guid nodeTaskId,
        DateTime nodeCreationDate)
    {
        var dicProperties = this.queueHelper.CreateProperties(
            name,
            id,
            issuer,
            machineName,
            currentManagedThreadId,
            colibriTaskOid,
            nodeId,
            nodeTaskId,
            nodeCreationDate);
        var serializedRecipeCalcRequestObject =
            this.serializationService.Serialize(recipeCalcRequest, SerializationContext.ServiceBus);
        return new NetMqCalcNodeServerMessageContent(
            dicProperties,
            serializedRecipeCalcRequestObject);
    }

    /// <summary>Gets a Q-message for a Q-message content.</summary>
    /// <param name="calcNodeServerMessageContent">The Q-message content.</param>
    /// <returns>Q-message.</returns>
    public IMessage GetMessage(ICalcNodeServerMessageContent calcNodeServerMessageContent)
    {
        // Wraps the content unchanged; TrySend needs a message of this type.
        return new NetMqMessage(calcNodeServerMessageContent);
    }
}
