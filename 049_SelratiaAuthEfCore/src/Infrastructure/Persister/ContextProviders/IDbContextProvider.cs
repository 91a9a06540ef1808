/*
 * Creates a user database context asynchronously; the implementation builds a fresh one per call.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;

public interface IDbContextProvider
{
    Task<SelratiaUserDbContext> CreateColibriUserContextAsync(CancellationToken ct = default);
}
