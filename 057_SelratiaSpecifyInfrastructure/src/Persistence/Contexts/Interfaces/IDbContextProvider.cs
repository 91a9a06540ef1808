/*
 * Supplies a DbContext of type T; the out modifier lets a provider of a derived context stand in
 * where a base one is expected.
 */
using Microsoft.EntityFrameworkCore;

namespace Selratia.Specify.Infrastructure.Persistence.Contexts.Interfaces;

public interface IDbContextProvider<out T>
    where T : DbContext
{
    T GetDbContext();
}
