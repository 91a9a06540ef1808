/*
 * Reports an invalid custom property with HTTP 400; the detail text may be null.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions;

public class InvalidCustomPropertyException : DomainException
{
    public InvalidCustomPropertyException(string? additionalData)
        : base(ExceptionDefinitions.InvalidCustomProperty, additionalData, HttpStatusCode.BadRequest)
    {
    }
}
