using System.Net;

namespace Selratia.ColorHub.Exceptions;

/// <summary>
/// Status defaults to InternalServerError and is overwritten only when built from an
/// ErrorFromPwiException.
/// </summary>
public class PwiNotAccessibleException : PwiException
{
    /// <summary>
    /// The HTTP result that got returned by PWI, if any. Otherwise HttpStatusCode.InternalServerError
    /// </summary>
    public HttpStatusCode HttpResultCode = HttpStatusCode.InternalServerError;
    /// <summary>
    /// The HTTP result as integer
    /// </summary>
    public int HttpResult => (int)HttpResultCode;

    /// <summary>
    /// The wrapped exception's ToString becomes the message, including its stack trace.
    /// </summary>
    public PwiNotAccessibleException(ErrorFromPwiException pwiEx) : this(pwiEx.ToString())
    {
        // Runs after the field initializer, so the service's own status replaces the default.
        HttpResultCode = pwiEx.HttpResultCode;
    }

    /// <summary>
    /// Prefixes the message so logs show the tinting service was unreachable.
    /// </summary>
    public PwiNotAccessibleException(string message) : base("PWI not accessible: '" + message + "'")
    {
    }
}
