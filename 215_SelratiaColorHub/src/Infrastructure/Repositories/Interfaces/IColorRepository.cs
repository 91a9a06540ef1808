/*
 * Declares color queries, combining the source-id lookups of IBaseSourceIdRepository with the base
 * repository contract and adding filter search and shade-based lookups.
 */
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.Search;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IColorRepository : IBaseSourceIdRepository<Color>, IBaseRepository<Color>
{
    Task<IList<Color>> SearchByFilter(ColorSearchFilter colorSearchFilter);
    Task<IList<ShadeWithColor>> GetColorsWithNamesByShadeIds(IList<Guid> shadeIds);
    /// <summary>
    /// The illuminant observer argument is nullable, so callers may pass null.
    /// </summary>
    Task<IList<Color>> FindByIds(IEnumerable<Guid> guids, IlluminantObserverEnum? illuminantObserver);
}
