/*
 * Marks a type that exposes a read-only solvent name string.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IHasSolventName
{
    string SolventName { get; }
}
