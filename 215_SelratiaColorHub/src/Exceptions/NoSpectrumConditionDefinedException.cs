/*
 * Bad-request error telling the user to set the spectrum condition in Hub settings.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoSpectrumConditionDefinedException : BadRequestException
{
    public NoSpectrumConditionDefinedException() : base("Please define spectrum condition in Hub settings.")
    {
    }
}
