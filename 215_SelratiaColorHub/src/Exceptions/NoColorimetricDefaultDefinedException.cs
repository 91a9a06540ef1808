/*
 * Bad-request error asking the user to define a colorimetric default for the named setting.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoColorimetricDefaultDefinedException : BadRequestException
{
    public NoColorimetricDefaultDefinedException(string settingName) : base("Please define colorimetric default for " + settingName + " in Hub settings.")
    {
    }
}
