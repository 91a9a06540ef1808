/*
 * Signals a rejected batch deletion caused by its job's status, carrying the batch id and HTTP 409
 * Conflict.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Batches;

public class BatchDeleteNotAllowedForJobStatusException : DomainException
{
    public BatchDeleteNotAllowedForJobStatusException(Guid batchId)
        : base(ExceptionDefinitions.BatchDeleteNotAllowedForJobStatus, batchId.ToString(), HttpStatusCode.Conflict)
    {
    }
}
