/*
 * Declares lookups of shade property types, either all of them or those matching the given ids.
 */
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Services.Interfaces;

public interface IShadePropertyTypeService
{
    Task<IList<ShadePropertyType>> GetAllShadePropertyTypes();
    Task<IList<ShadePropertyType>> FindByIds(List<Guid> ids);
}
