/*
 * Narrows DomainException to not-found errors: every subclass gets HTTP 404 and supplies only a
 * definition, an id string and an optional inner exception.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions;

// Intermediate class for Entity Not Found exceptions
public abstract class EntityNotFoundException : DomainException
{
    protected EntityNotFoundException(ExceptionDefinitions exceptionDefinition, string? id, 
        Exception? innerException = null)
    : base(exceptionDefinition, id, innerException, HttpStatusCode.NotFound)
    {
    }
}
