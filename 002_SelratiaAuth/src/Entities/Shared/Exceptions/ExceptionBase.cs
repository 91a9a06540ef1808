/*
 * Base for module exceptions, adding an Info text that every concrete subclass must supply.
 */
namespace Selratia.Auth.Entities.Shared.Exceptions;

public abstract class ExceptionBase : Exception
{
    public abstract string Info { get; }
}
