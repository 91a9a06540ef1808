/*
 * Reports an illuminant observer value unfit for the operation, with HTTP 400 and no data.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class InvalidIlluminantObserver : DomainException
{
    public InvalidIlluminantObserver()
        : base(ExceptionDefinitions.InvalidIlluminantObserver, HttpStatusCode.BadRequest)
    {
    }
}
