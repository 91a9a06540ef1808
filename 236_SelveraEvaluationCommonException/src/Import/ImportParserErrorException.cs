/*
 * Reports an import parser failure with HTTP 400 and no additional data; the second constructor
 * keeps the parser's exception as the inner exception.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Import;

public class ImportParserErrorException : DomainException
{
    public ImportParserErrorException()
        : base(ExceptionDefinitions.ImportParserError, HttpStatusCode.BadRequest)
    {
    }

    public ImportParserErrorException(Exception inner)
        : base(ExceptionDefinitions.ImportParserError, null, inner, HttpStatusCode.BadRequest)
    {
    }
}
