/*
 * Supplies an Entity Framework Core DbContext of type T on request.
 */
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public interface IDbContextProvider<T> where T : Microsoft.EntityFrameworkCore.DbContext
{
    T GetDbContext();
}
