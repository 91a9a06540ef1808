/*
 * Bad-request error with a fixed message saying no measurement had a spectrum condition.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoGeometryTypeFoundException : BadRequestException
{
    public NoGeometryTypeFoundException() : base("No Spectrum Condition could be found in any of the measurements.")
    {
    }
}
