/*
 * Hands out an EF Core context of type T and reports which database kind backs it.
 */
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;

/// <summary>
/// The out modifier makes T covariant, so a provider of a derived context can be used where a
/// provider of its base context type is expected.
/// </summary>
public interface IDbContextProvider<out T> where T : Microsoft.EntityFrameworkCore.DbContext
{
    T GetDbContext();
    DatabaseTypeEnum DatabaseType();
}
