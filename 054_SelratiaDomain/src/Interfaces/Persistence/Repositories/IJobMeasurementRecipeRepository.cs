using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job measurement recipe repository interface
/// </summary>
public interface IJobMeasurementRecipeRepository : IRepository<JobMeasurementRecipe>
{
    /// <summary>
    /// Gets available items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobMeasurementRecipe>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobMeasurementRecipe> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
