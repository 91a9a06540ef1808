/*
 * Bad-request error with a fixed message about an undefined material number key.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoMaterialNumberKeyDefinedException : BadRequestException
{
    public NoMaterialNumberKeyDefinedException() : base("No material number key was defined.")
    {
    }
}
