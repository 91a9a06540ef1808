/*
 * Declares a service that resolves colormatch template data into a Result, either from a product
 * template plus a business id or from a template's sequence data. A Result can then be passed to
 * GetTargetSpectrumCondition, and the decimals lookup returns a nullable int.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IColormatchTemplateService
{
    Task<Result> ResolveAsync(Guid productTemplateOid, string colorMatchTemplateBusinessId, CancellationToken ct = default);
    Task<Result> ResolveFromSequenceDataAsync(Guid templateOid, Guid productTemplateOid, CancellationToken ct = default);

    Task<int?> GetFormulationDecimalsAsync(Guid templateOid, Guid productTemplateOid, CancellationToken ct = default);
    SpectrumCondition GetTargetSpectrumCondition(Result lastSequenceResult);
}
