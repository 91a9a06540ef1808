/*
 * Declares asynchronous work on single shade aliases of a dealer package: listing their details,
 * creating them for shade ids, and renaming or deleting one by id.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Services.Interfaces;

public interface ISingleShadeAliasService
{
    Task<IList<SingleShadeAliasDetail>> GetSingleShadeAliasesForDealerPackage(Guid dealerPackageId);
    Task<IList<SingleShadeAlias>> CreateSingleShadeAliases(IList<Guid> shadeIds, Guid dealerPackageId);
    Task<SingleShadeAlias> RenameSingleShadeAlias(Guid id, string name);
    Task<SingleShadeAlias> DeleteSingleShadeAlias(Guid id);
}
