/*
 * Reads and counts ColorQualityReportTemplate entities for a typed filter set through the injected
 * Web API repository's internal query methods. Each synchronous method wraps its async counterpart
 * in Task.Run and blocks on Result, so both call styles share one request path.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColorQualityReportTemplateWebApiRepository : WebApiRepositoryBase<ColorQualityReportTemplate>, IColorQualityReportTemplateRepository
    {
        public ColorQualityReportTemplateWebApiRepository(IEntityWebApiRepository<ColorQualityReportTemplate> repository) : base(repository)
        {
        }

        public async Task<IList<ColorQualityReportTemplate>> GetByFilterAsync(ColorQualityReportTemplateFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public IList<ColorQualityReportTemplate> GetByFilter(ColorQualityReportTemplateFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The token is passed to Task.Run, so a token that is already cancelled cancels the
            // task before it starts, and Result then throws an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColorQualityReportTemplateFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(ColorQualityReportTemplateFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Blocking on a thread-pool task means the wait does not depend on the caller's
            // synchronization context while CountAsync completes.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
