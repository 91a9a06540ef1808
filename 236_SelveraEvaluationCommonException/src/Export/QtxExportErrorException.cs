/*
 * Reports a failed QTX export file write with HTTP 400 and no additional data, optionally wrapping
 * the exception that caused it.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Export;

public class QtxExportErrorException : DomainException
{
    public QtxExportErrorException()
        : base(ExceptionDefinitions.QtxExportError, HttpStatusCode.BadRequest)
    {
    }

    public QtxExportErrorException(Exception inner)
        : base(ExceptionDefinitions.QtxExportError, null, inner, HttpStatusCode.BadRequest)
    {
    }
}
