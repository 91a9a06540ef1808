/*
 * Declares synchronous reads of persisted optical data records, keyed either by their own ids or
 * by ingredient ids, singly or in lists.
 */
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;
using OpticalData = Selratia.Library.Backend.Infrastructure.Persister.Models.OpticalData;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IOpticalDataRepository
{
    OpticalData GetByOid(Guid oid);
    OpticalData GetByIngredientOid(Guid ingredientOid);
    List<OpticalData> GetByOids(List<Guid> oids);
    List<OpticalData> GetByIngredientOids(List<Guid> ingredientOids);
}
