/*
 * Declares conversions for recipe-calculation messages. A request, or a list of answers, is
 * wrapped together with sender, thread, task and node identifiers into an
 * ICalcNodeServerMessageContent. GetMessage turns that content into the IMessage type that
 * IQueueClient sends. GetRequest and GetAnswers read the payload back out of the content.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IQueueService
{
    IList<RecipeCalcAnswer> GetAnswers(ICalcNodeServerMessageContent calcNodeServerMessageContent);
    RecipeCalcRequest GetRequest(ICalcNodeServerMessageContent calcNodeServerMessageContent);
    ICalcNodeServerMessageContent GetMessageContent(IList<RecipeCalcAnswer> answerList, string name, string id, string issuer,
        string machineName, string currentManagedThreadId, Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate);
    ICalcNodeServerMessageContent GetMessageContent(RecipeCalcRequest recipeCalcRequest,
        string name, string id, string issuer, string machineName, string currentManagedThreadId, Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate);
    IMessage GetMessage(ICalcNodeServerMessageContent calcNodeServerMessageContent);
}
