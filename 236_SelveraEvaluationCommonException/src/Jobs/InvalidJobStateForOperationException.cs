/*
 * Reports a job whose state forbids the requested operation, carrying the job id and HTTP 400
 * rather than 409.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class InvalidJobStateForOperationException : DomainException
{
    public InvalidJobStateForOperationException(Guid jobId)
        : base(ExceptionDefinitions.InvalidJobStateForOperation, jobId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
