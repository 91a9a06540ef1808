/*
 * Plain exception with the three standard constructors, each forwarding unchanged to
 * System.Exception, and no Reason property.
 */
namespace Selratia.Domain.Exceptions;

public class InvalidMeasurementTypeException : Exception
{
    public InvalidMeasurementTypeException()
    {
    }

    public InvalidMeasurementTypeException(string message) : base(message)
    {
    }

    public InvalidMeasurementTypeException(string message, Exception inner) : base(message, inner)
    {
    }
}
