/*
 * Contract for obtaining the DbSearchContext that search queries such as PropertyQueries run
 * against.
 */
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;

namespace Selratia.Library.Backend.Adapters.Contexts;

public interface IDbSearchContextProvider
{
    DbSearchContext CreateDbSearchContext();
}
