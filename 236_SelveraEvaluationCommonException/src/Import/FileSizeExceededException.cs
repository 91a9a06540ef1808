/*
 * Rejects an oversized file with HTTP 400, passing the maximum size text as additional data.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Import;

public class FileSizeExceededException : DomainException
{
    public FileSizeExceededException(string maxFileSize)
        : base(ExceptionDefinitions.FileSizeExceeeded, maxFileSize, HttpStatusCode.BadRequest)
    {
    }
}
