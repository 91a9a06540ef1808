/*
 * Extends the generic repository for Translation with reads and counts filtered by a
 * TranslationFilterSet. Each method has an awaitable and a blocking form.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ITranslationRepository : IRepository<Translation>
{
    Task<IList<Translation>> GetByFilterAsync(TranslationFilterSet filterSet, CancellationToken cancellationToken);
    IList<Translation> GetByFilter(TranslationFilterSet filterSet, CancellationToken cancellationToken);

    Task<int> CountAsync(TranslationFilterSet filterSet, CancellationToken cancellationToken);
    int Count(TranslationFilterSet filterSet, CancellationToken cancellationToken);
}
