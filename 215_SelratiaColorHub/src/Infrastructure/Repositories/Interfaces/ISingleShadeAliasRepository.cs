/*
 * Declares single shade alias queries by one dealer package id or by a list of shade ids.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface ISingleShadeAliasRepository : IBaseRepository<SingleShadeAlias>
{
    Task<IList<SingleShadeAlias>> GetSingleShadeAliasesForDealerPackage(Guid dealerPackageIds);
    Task<IList<SingleShadeAlias>> GetSingleShadeAliasesByShadeIds(IList<Guid> shadeIds);
}
