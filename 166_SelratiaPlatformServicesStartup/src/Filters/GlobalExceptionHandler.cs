/*
 * Turns an unhandled exception into a JSON ProblemDetails response. TryHandleAsync maps the
 * exception by type to an ExceptionInfo record holding status, title, message, error code and a
 * details map. It copies these into ProblemDetails, adds code and details as extensions, sets the
 * response status and writes the body. Listed domain and auth exceptions get 400, 401, 404, 409 or
 * 500, and any other exception becomes a generic 500 carrying its own message.
 */
using Selratia.Auth.Entities.Shared.Exceptions;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using UnauthorizedException = Selratia.Auth.Entities.Shared.Exceptions.UnauthorizedException;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.PlatformServices.Startup.Filters;

public class GlobalExceptionHandler : IExceptionHandler
{
    public async ValueTask<bool> TryHandleAsync(HttpContext httpContext, Exception exception, CancellationToken cancellationToken)
    {
        // Arms are tested top to bottom and the first matching type wins, so a type must stay
        // above any base type or interface it also satisfies. For example, if
        // DomainConflictException derives from DomainException, it keeps its 409 only because its
        // arm comes first.
        var exceptionInfo = exception switch
        {
            AssessmentJobNotFoundException notFoundException => new ExceptionInfo(notFoundException),
            DomainConflictException conflictException => new ExceptionInfo(conflictException),
            DomainException domainException => new ExceptionInfo(domainException),
            UnauthorizedException unauthorizedException => new ExceptionInfo(unauthorizedException),
            IncompatibleSpectrumCountException incompatibleSpectrumCountException => new ExceptionInfo(incompatibleSpectrumCountException),
            FilterMismatchException filterMismatchException => new ExceptionInfo(filterMismatchException),
            CorrectionPermissionMissingException correctionPermissionException => new ExceptionInfo(correctionPermissionException),
            IUserFriendlyException userFriendlyException => new ExceptionInfo(userFriendlyException),
            ExceptionBase exceptionBase => new ExceptionInfo(exceptionBase),

            _ => new ExceptionInfo(exception.Message)
        };

        // Instance carries only the request path, without the query string.
        var problemDetailWithErrorCode = new ProblemDetails
        {
            Instance = httpContext.Request.Path,
            Title = exceptionInfo.Title,
            Status = exceptionInfo.HttpReturnCode,
            Detail = exceptionInfo.Message,
        };
        // Extensions serialize as extra top-level JSON members, so clients find code and details
        // beside title and status.
        problemDetailWithErrorCode.Extensions.Add("code", exceptionInfo.Code);
        problemDetailWithErrorCode.Extensions.Add("details", exceptionInfo.Details);

        // The status is set before the write, because writing the body starts the response and
        // headers cannot change afterwards.
        httpContext.Response.StatusCode = exceptionInfo.HttpReturnCode;
        await httpContext.Response.WriteAsJsonAsync(problemDetailWithErrorCode, cancellationToken: cancellationToken);

        // Returning true tells the exception handling middleware the exception is handled, so no
        // later handler runs.
        return true;
    }


    /// <summary>
    /// One shape for every mapped exception. The public constructors fix the status code per type,
    /// and all of them end in this positional constructor.
    /// </summary>
    private record ExceptionInfo(int HttpReturnCode, string Title, string Message, string Code, Dictionary<string, string> Details)
    {
        /// <summary>
        /// Fallback for unmatched exceptions: status 500, the generic title and code, the raw
        /// message and an empty details map.
        /// </summary>
        public ExceptionInfo(string message) : this(500, ErrorMetadata.Generic, message, new Dictionary<string, string>(){}) { }

        /// <summary>
        /// Takes title and code from an ErrorInfo entry, so the metadata-based constructors below
        /// only supply status, message and details.
        /// </summary>
        private ExceptionInfo(int httpReturnCode, ErrorInfo errorInfo, string message, Dictionary<string, string> details)
            : this(httpReturnCode, errorInfo.Title, message, errorInfo.Code, details) { }

        public ExceptionInfo(AssessmentJobNotFoundException notFoundException)
            : this(404, notFoundException.Title, notFoundException.Message, notFoundException.ErrorCode, notFoundException.Details) { }

        public ExceptionInfo(DomainConflictException conflictException)
            : this(409, conflictException.Title, conflictException.Message, conflictException.ErrorCode, conflictException.Details) { }

        public ExceptionInfo(DomainException domainException)
            : this(500, domainException.Title, domainException.Message, domainException.ErrorCode, domainException.Details) { }

        /// <summary>
        /// Status 401 with generic metadata. Info goes into details under the generic error code,
        /// while Message becomes the detail text.
        /// </summary>
        public ExceptionInfo(UnauthorizedException unauthorizedException) : this(401, ErrorMetadata.Generic, unauthorizedException.Message, new Dictionary<string, string> {
            { ErrorMetadata.Generic.Code, unauthorizedException.Info }
        })
        { }

        /// <summary>
        /// Reason is used twice, as the message and as the details value under the specular
        /// geometry mismatch code, with status 500.
        /// </summary>
        public ExceptionInfo(IncompatibleSpectrumCountException incompatibleSpectrumCountException) : this(500,
            ErrorMetadata.MeasurementSpecularGeometryTypeMismatch, incompatibleSpectrumCountException.Reason, new Dictionary<string, string>
            {
                {ErrorMetadata.MeasurementSpecularGeometryTypeMismatch.Code, incompatibleSpectrumCountException.Reason}
            })
        { }

        /// <summary>
        /// Same pattern with the filter mismatch metadata, but status 400.
        /// </summary>
        public ExceptionInfo(FilterMismatchException filterMismatchException) : this(400, ErrorMetadata.MeasurementFilterMismatch,
            filterMismatchException.Reason, new Dictionary<string, string>
            {
                {ErrorMetadata.MeasurementFilterMismatch.Code, filterMismatchException.Reason}
            })
        { }

        public ExceptionInfo(CorrectionPermissionMissingException correctionPermissionException) : this(400, ErrorMetadata.CorrectionPermissionMissing,
            correctionPermissionException.Reason, new Dictionary<string, string>
            {
                {ErrorMetadata.CorrectionPermissionMissing.Code, correctionPermissionException.Reason}
            })
        { }

        /// <summary>
        /// Reached only by IUserFriendlyException implementers not matched by a concrete type
        /// above. They get 400 with generic metadata and Reason as both message and detail.
        /// </summary>
        public ExceptionInfo(IUserFriendlyException userFriendlyException) : this(400, ErrorMetadata.Generic,
            userFriendlyException.Reason, new Dictionary<string, string>
            {
                {ErrorMetadata.Generic.Code, userFriendlyException.Reason}
            })
        { }

        /// <summary>
        /// Last typed arm: ExceptionBase types not matched earlier get 400, with Info as both the
        /// message and the details value.
        /// </summary>
        public ExceptionInfo(ExceptionBase exceptionBase) : this(400, ErrorMetadata.Generic,
            exceptionBase.Info, new Dictionary<string, string>
            {
                {ErrorMetadata.Generic.Code, exceptionBase.Info}
            })
        { }
    }
}
