/*
 * Signals a batch name clash, carrying the rejected name as additional data and HTTP 409 Conflict.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Batches;

public class BatchNameAlreadyExistsException : DomainException
{
    public BatchNameAlreadyExistsException(string batchName)
        : base(ExceptionDefinitions.BatchNameAlreadyExists, batchName, HttpStatusCode.Conflict)
    {
    }
}
