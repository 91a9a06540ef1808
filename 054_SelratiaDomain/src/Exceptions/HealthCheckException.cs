/*
 * Sealed, serializable exception whose three standard constructors forward unchanged to
 * System.Exception.
 */
namespace Selratia.Domain.Exceptions;

[Serializable]
public sealed class HealthCheckException : Exception
{
    public HealthCheckException()
    {
    }

    public HealthCheckException(string message) : base(message)
    {
    }

    public HealthCheckException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
