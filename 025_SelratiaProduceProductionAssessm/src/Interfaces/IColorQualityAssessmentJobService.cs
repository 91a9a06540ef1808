/*
 * Extends the general assessment job service with GetEntityInternalAsync, which resolves an
 * assessment identifier to the ColorQuality entity itself.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IColorQualityAssessmentJobService : IAssessmentJobService
    {
        Task<ColorQuality> GetEntityInternalAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    }
}
