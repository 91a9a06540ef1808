/*
 * Contract through which callers obtain an ExtendedReadOnlyContext without knowing how it is
 * built.
 */
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;

namespace Selratia.Library.Backend.Adapters.Contexts;

public interface IExtendedReadOnlyContextProvider
{
    ExtendedReadOnlyContext GetExtendedReadOnlyContext();
}
