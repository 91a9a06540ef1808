using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface ISpectrumConditionCache
{
    /// <summary>
    /// Note that this reattach does not check for existing spectrumCondition cache.
    /// You might have to load the spectrumConditions first using ApplySpectrumConditionsCacheAsync.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task ReAttachSpectrumConditionsFromCacheAsync(Result result, CancellationToken cancellationToken = default);

    /// <summary>
    /// Note that this reattach does not check for existing spectrumCondition cache.
    /// You might have to load the spectrumConditions first using ApplySpectrumConditionsCacheAsync.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task ReAttachSpectrumConditionsFromCacheAsync(AbstractSample sample, CancellationToken cancellationToken = default);

    /// <summary>
    /// Only loads spectrumConditions which will be used by the result aggregate wheterh data is mapped on these spectrumConditions.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task ApplySpectrumConditionsCacheAsync(Result result, CancellationToken cancellationToken = default);

    /// <summary>
    /// Only loads spectrumConditions which will be used by the result aggregate wheterh data is mapped on these spectrumConditions.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task ApplySpectrumConditionsCacheAsync(AbstractSample sample, CancellationToken cancellationToken = default);
}
