/*
 * Reports that a file yielded no colors, with HTTP 400 and no additional data.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Import;

public class NoColorsImportedException : DomainException
{
    public NoColorsImportedException()
        : base(ExceptionDefinitions.NoColorsImported, HttpStatusCode.BadRequest)
    {
    }
}
