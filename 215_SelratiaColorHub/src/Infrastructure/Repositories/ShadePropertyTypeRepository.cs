/*
 * Repository for ShadePropertyType entities that adds no members of its own and serves
 * IShadePropertyTypeRepository through BaseRepository.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
    /// <summary>
    /// The set is passed as a lambda, so GetDbContext is called each time the base invokes it, not
    /// once when this class is built.
    /// </summary>
    public class ShadePropertyTypeRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<ShadePropertyType>> logger) : BaseRepository<ShadePropertyType>(contextProvider, () => contextProvider.GetDbContext().ShadePropertyTypes, logger), IShadePropertyTypeRepository
    {
    }
}
