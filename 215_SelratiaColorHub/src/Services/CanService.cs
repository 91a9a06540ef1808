/*
 * Thin service over the can repository for reading, bulk creation and deletion of cans; every call
 * passes straight through except deletion, which first empties a can's components.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class CanService(ICanRepository canRepository) : ICanService
{
    public async Task<IList<Can>> GetAllCans()
    {
        return await canRepository.GetAll();
    }
    

    public async Task<IList<Can>> GetCans(IEnumerable<Guid> ids)
    {
        return await canRepository.FindByIds(ids);
    }
    
    
    public async Task<IList<Can>> CreateCans(IList<Can> cans)
    {
        return await canRepository.BulkSafeSave(cans);
    }


    public async Task<Can?> DeleteCan(Guid id)
    {
        Can? can = await canRepository.FindById(id);
        if (can is null)
        {
            return null;
        }

        // The components are cleared and persisted by Update before Delete, which then receives
        // the entity Update returned; an unknown id returns null and changes nothing.
        can.Components.Clear();
        var savedCan = await canRepository.Update(can);
        return await canRepository.Delete(savedCan);
    }
}
