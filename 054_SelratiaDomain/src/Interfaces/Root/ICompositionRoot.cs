/*
 * Exposes a disposable object factory, together with verification, suppression of transient
 * warnings, and a list of the bound types.
 */
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Interfaces.Root;

public interface ICompositionRoot : IDisposable
{
    IObjectFactory ObjectFactory { get; }

    void Verify();

    void SuppressTransientWarnings();

    IList<Type> GetBoundTypes();
}
