/*
 * Base exceptions: DomainException carries a message, and HttpException adds an HTTP status and an
 * ErrorCode.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public abstract class DomainException : Exception
{
    protected DomainException(string message) : base(message)
    {
    }
}

public class HttpException : DomainException
{
    public int HttpCode { get; }
    public ErrorCode ErrorCode { get; }

    /// <summary>
    /// Protected, so only subclasses, each fixing its own status and code, create instances.
    /// </summary>
    protected HttpException(string message, int httpCode, ErrorCode errorCode) : base(message)
    {
        HttpCode = httpCode;
        ErrorCode = errorCode;
    }
}
