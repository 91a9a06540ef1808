/*
 * Signals a rejected batch rename caused by its job's status, carrying the batch id and HTTP 409
 * Conflict.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Batches;

public class BatchRenameNotAllowedForJobStatusException : DomainException
{
    public BatchRenameNotAllowedForJobStatusException(Guid batchId)
        : base(ExceptionDefinitions.BatchRenameNotAllowedForJobStatus, batchId.ToString(), HttpStatusCode.Conflict)
    {
    }
}
