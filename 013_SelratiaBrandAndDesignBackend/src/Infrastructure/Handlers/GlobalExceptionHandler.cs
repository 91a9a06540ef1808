/*
 * Turns any unhandled exception into a JSON ProblemDetails response. An HttpException keeps its
 * own status code, message and error code. Any other exception becomes a 500 with a generic
 * message, so its own text is not sent to the client. The handler always returns true, telling
 * ASP.NET Core the exception is handled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Handlers;

internal sealed class GlobalExceptionHandler : IExceptionHandler
{
    public async ValueTask<bool> TryHandleAsync(
        HttpContext httpContext,
        Exception exception,
        CancellationToken cancellationToken)
    {
        // The "{ } e" pattern matches every non-null exception, so this switch covers all
        // exceptions that are not an HttpException.
        var (code, message, errorCode) = exception switch
        {
            HttpException httpException => (httpException.HttpCode, httpException.Message, httpException.ErrorCode.Value),
            { } e => (StatusCodes.Status500InternalServerError, "An error occurred whilst processing your request", ErrorCode.GetFromErrorMessageOrDefault("").Value)
        };

        var problemDetails = new ProblemDetails
        {
            Title = "Server error",
            Type = GetTypeForStatusCode(code),
            Status = code,
            Detail = message
        };
        
        // The error code is added as an extra "code" member alongside the standard ProblemDetails
        // fields.
        problemDetails.Extensions.Add("code", errorCode);

        // The status is set before the body is written, because the response headers go out with
        // the first write.
        httpContext.Response.StatusCode = problemDetails.Status.Value;

        await httpContext.Response.WriteAsJsonAsync(problemDetails, cancellationToken);
        return true;
    }

    /// <summary>
    /// Only 400, 404, 409, 415 and 500 have their own section reference. Any other code, for
    /// example 403, gets the general RFC reference.
    /// </summary>
    private string GetTypeForStatusCode(int statusCode)
    {
        return statusCode switch
        {
            400 => "https://tools.ietf.org/html/rfc7231#section-6.5.1",
            404 => "https://tools.ietf.org/html/rfc7231#section-6.5.4",
            409 => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.8",
            415 => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.13",
            500 => "https://tools.ietf.org/html/rfc7231#section-6.6.1",
            _ => "https://tools.ietf.org/html/rfc7231"
        };
    }
}
