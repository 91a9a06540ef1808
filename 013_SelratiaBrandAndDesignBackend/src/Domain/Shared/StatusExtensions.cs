/*
 * Parses a status name into the Status enum while ignoring case, and rewraps any failure as an
 * HTTP 400 error that names the rejected text.
 */
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Exceptions;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Domain.Shared
{
public class StatusExtensions
{
    public static Status Parse(string status)
    {
        try
        {
            return (Status) Enum.Parse(typeof(Status), status, ignoreCase: true);
        }
        catch (Exception)
        {
            // Null, unknown names and any other Enum.Parse failure all end here with error code
            // BD5.
            throw new InvalidStatusException(status);
        }
    }
}

namespace Exceptions
{
    public class InvalidStatusException(string status) : HttpException(
        message: $"Status provided ({status}) is not valid. " +
                "Must be one of DEVELOPMENT, APPROVED, ARCHIVED",
        httpCode: 400, errorCode: ErrorCode.BD5);
} }
