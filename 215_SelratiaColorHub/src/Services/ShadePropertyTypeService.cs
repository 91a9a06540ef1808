/*
 * Read-only service that passes lookups of shade property types, either all of them or by id list,
 * straight to the repository.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class ShadePropertyTypeService : IShadePropertyTypeService
{
    private readonly IShadePropertyTypeRepository shadePropertyTypeRepository;

    public ShadePropertyTypeService(IShadePropertyTypeRepository shadePropertyTypeRepository)
    {
        this.shadePropertyTypeRepository = shadePropertyTypeRepository;
    }

    public async Task<IList<ShadePropertyType>> GetAllShadePropertyTypes()
    {
        return await shadePropertyTypeRepository.GetAll();
    }

    public async Task<IList<ShadePropertyType>> FindByIds(List<Guid> ids)
    {
        return await shadePropertyTypeRepository.FindByIds(ids);
    }
}
