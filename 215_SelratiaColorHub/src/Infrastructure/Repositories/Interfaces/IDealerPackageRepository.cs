/*
 * Declares dealer package queries: lookup by name, name lookups by one id or a list of ids, and
 * reading and assigning the package's shade property types.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IDealerPackageRepository : IBaseRepository<DealerPackage>
{
    Task<DealerPackageShadePropertyTypesResult> GetShadePropertyTypesById(Guid id);
    /// <summary>
    /// Takes the package id and the types to assign, and returns a list of ShadePropertyType.
    /// </summary>
    Task<IList<ShadePropertyType>> AssignShadePropertyTypes(Guid id, IList<ShadePropertyType> shadePropertyTypes);
    Task<DealerPackage> GetDealerPackageByName(string name);
    Task<string> GetDealerPackageName(Guid id);
    Task<IList<string>> GetDealerPackageNames(IList<Guid> ids);
}
