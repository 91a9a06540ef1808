/*
 * Rejects a file by its extension, which travels as additional data with HTTP 400.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Import;

public class UnsupportedFileFormatException : DomainException
{
    public UnsupportedFileFormatException(string extension)
        : base(ExceptionDefinitions.UnsupportedFileFormat, extension, HttpStatusCode.BadRequest)
    {
    }
}
