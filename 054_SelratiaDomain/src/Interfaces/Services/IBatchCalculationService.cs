/*
 * Queues batch calculations for a product template and reads back their recipe results. A queue
 * request takes either a template id plus standard ids, or a whole ProductTemplate, and returns a
 * flag with an optional Guid. Results are then looked up by task id.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Services;

public interface IBatchCalculationService
{
    Task<(bool, Guid?)> EnqueueBatchCalculationAsync(bool isRemoteInsteadOfLocal, Guid productTemplateOid, Guid[] standardOids, CancellationToken ct);
    Task<(bool, Guid?)> EnqueueBatchCalculationAsync(bool isRemoteInsteadOfLocal, ProductTemplate productTemplate, CancellationToken ct);

    Tuple<bool, string> CheckForErrors(ProductTemplate productTemplate);
    /// <summary>
    /// Unlike the queue methods, this lookup takes no cancellation token.
    /// </summary>
    Task<(bool, IList<Recipe>, RecipeCalcDetailInfo)> GetDetailsByRequestIdAsync(Guid colibriTaskOid);
}
