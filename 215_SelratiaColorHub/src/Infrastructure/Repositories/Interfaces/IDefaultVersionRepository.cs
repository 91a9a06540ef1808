/*
 * Declares lookups of a dealer package's DefaultVersion, returning either the whole entity or only
 * its Guid id.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IDefaultVersionRepository : IBaseRepository<DefaultVersion>
{
    Task<DefaultVersion> FindByDealerPackageId(Guid id);
    Task<Guid> FindIdByDealerPackageId(Guid dealerPackageId);
}
