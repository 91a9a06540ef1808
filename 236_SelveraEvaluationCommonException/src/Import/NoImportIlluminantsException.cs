/*
 * Reports a job lacking tolerance illuminants for import coordinates, carrying the job id and HTTP
 * 400.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Import;

public class NoImportIlluminantsException : DomainException
{
    public NoImportIlluminantsException(Guid jobId)
        : base(ExceptionDefinitions.NoImportIlluminants, jobId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
