using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Stores the shade property types.
/// </summary>
public interface IShadePropertyTypeRepository : IBaseRepository<ShadePropertyType>
{
}
