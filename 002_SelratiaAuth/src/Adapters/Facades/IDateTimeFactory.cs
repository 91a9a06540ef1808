/*
 * Supplies the current UTC time behind an interface that callers can replace.
 */
namespace Selratia.Auth.Adapters.Facades;

public interface IDateTimeFactory
{
    DateTime UtcNow();
}
