/*
 * Builds and unpacks calculation message contents for the local queue. Requests travel as
 * ColibriCalcNodeServerRequestMessageContent and answers as
 * ColibriCalcNodeServerResponseMessageContent. Both carry the property dictionary built by the
 * injected IQueueHelper, and GetMessage wraps either kind in a ColibriMessage. Reading a content
 * back requires the matching concrete type.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.ServiceBus;

// ReSharper disable once RedundantExtendsListEntry
public class ColibriQueueService : IQueueService
{
    private readonly IQueueHelper queueHelper;

    public ColibriQueueService(IQueueHelper queueHelper)
    {
        this.queueHelper = queueHelper;
    }

    /// <summary>
    /// Accepts only response contents; a request content or a content from another transport throws
    /// InvalidOperationException. The list is returned as stored, not copied.
    /// </summary>
    public IList<RecipeCalcAnswer> GetAnswers(ICalcNodeServerMessageContent calcNodeServerMessageContent)
    {
        if (calcNodeServerMessageContent is not ColibriCalcNodeServerResponseMessageContent colibriCalcNodeServerResponseMessageContent)
        {
            throw new InvalidOperationException("calcNodeServerMessageContent is not a ColibriCalcNodeServerResponseMessageContent - maybe mix between local and remote calculation?");
        }

        return colibriCalcNodeServerResponseMessageContent.RecipeCalcAnswers;
    }

    /// <summary>
    /// The mirror of GetAnswers: only request contents are accepted here.
    /// </summary>
    public RecipeCalcRequest GetRequest(ICalcNodeServerMessageContent calcNodeServerMessageContent)
    {
        if (calcNodeServerMessageContent is not ColibriCalcNodeServerRequestMessageContent colibriCalcNodeServerRequestMessageContent)
        {
            throw new InvalidOperationException("calcNodeServerMessageContent is not a ColibriCalcNodeServerRequestMessageContent - maybe mix between local and remote calculation?");
        }

        return colibriCalcNodeServerRequestMessageContent.Request;
    }

    /// <summary>
    /// The answer list and the request overload below share the same header parameters, so answers
    /// and requests carry identical property sets.
    /// </summary>
    public ICalcNodeServerMessageContent GetMessageContent(IList<RecipeCalcAnswer> answerList, string name, string id, string issuer, string machineName, string currentManagedThreadId, Guid colibriTaskOid,
        Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
    {
        IDictionary<string, object> properties = queueHelper.CreateProperties(name, id, issuer, machineName, currentManagedThreadId, colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate);
        return new ColibriCalcNodeServerResponseMessageContent(properties, answerList);
    }

    public ICalcNodeServerMessageContent GetMessageContent(RecipeCalcRequest recipeCalcRequest, string name, string id, string issuer, string machineName, string currentManagedThreadId,
        Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
    {
        IDictionary<string, object> properties = queueHelper.CreateProperties(name, id, issuer, machineName, currentManagedThreadId, colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate);
        return new ColibriCalcNodeServerRequestMessageContent(properties, recipeCalcRequest);
    }

    /// <summary>
    /// Any ICalcNodeServerMessageContent is accepted; the concrete type is checked only later, when
    /// GetAnswers or GetRequest unpacks it.
    /// </summary>
    public IMessage GetMessage(ICalcNodeServerMessageContent calcNodeServerMessageContent)
    {
        return new ColibriMessage(calcNodeServerMessageContent);
    }
}
