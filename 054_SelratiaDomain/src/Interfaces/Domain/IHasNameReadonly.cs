/*
 * Exposes a name that callers can read but not set.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasNameReadonly
    {
        string Name { get; }
    }
}
