/*
 * Marks a type that exposes a read-only technical binder name string.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IHasTechnicalBinderName
{
    string TechnicalBinderName { get; }
}
