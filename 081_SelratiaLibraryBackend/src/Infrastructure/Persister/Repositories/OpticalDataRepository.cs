/*
 * Looks up optical data records either by their own oid or by ingredient oid. Each single-key
 * method wraps its key in a one-element list, calls its list counterpart and returns the first
 * match, or null when none is found. The list methods turn the keys into a set and pass that set,
 * with a new search context from the provider, to the query helpers.
 */
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Implements the <see cref="IOpticalDataRepository"/> interface
/// </summary>
public class OpticalDataRepository : IOpticalDataRepository
{
    private readonly IDbSearchContextProvider dbSearchContextProvider;

    public OpticalDataRepository(IDbSearchContextProvider dbSearchContextProvider)
    {
        this.dbSearchContextProvider = dbSearchContextProvider;
    }

    public OpticalData? GetByOid(Guid oid)
    {
        return GetByOids([oid]).FirstOrDefault();
    }

    public OpticalData? GetByIngredientOid(Guid ingredientOid)
    {
        return GetByIngredientOids([ingredientOid]).FirstOrDefault();
    }

    public List<OpticalData> GetByOids(List<Guid> oids)
    {
        // ToList runs the query before the method returns, so the caller never holds a deferred
        // query tied to this context.
        return OpticalDataQueries.GetOpticalDataByOid(dbSearchContextProvider.CreateDbSearchContext(), oids.ToHashSet()).ToList();
    }

    public List<OpticalData> GetByIngredientOids(List<Guid> ingredientOids)
    {
        return OpticalDataQueries.GetOpticalDataByIngredientOids(dbSearchContextProvider.CreateDbSearchContext(), ingredientOids.ToHashSet()).ToList();
    }
}
