/*
 * Declares shade alias queries keyed by collection alias ids, returning plain aliases or richer
 * projections that pair them with shades or colors.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IShadeAliasRepository : IBaseRepository<ShadeAlias>
{
    Task<IList<ShadeAliasWithShade>> AssignedShadeAliasWithShades(IList<Guid> collectionAliasId);
    Task<IList<ShadeAlias>> ByCollectionAliasId(Guid collectionAliasId);
    Task<IList<ShadeAlias>> ByCollectionAliasIds(IList<Guid> collectionAliasId);
    /// <summary>
    /// Returns ShadeColor projections, while the next member returns ShadeAliasData for the same
    /// input.
    /// </summary>
    Task<IList<ShadeColor>> ShadeColorsAndAliasesPerCollectionAliasesIds(IList<Guid> collectionAliasIds);
    Task<IList<ShadeAliasData>> ShadesAndAliasesPerCollectionAliasesIds(IList<Guid> collectionAliasIds);
}
