/*
 * Declares an asynchronous refresh of Lab values that reports ProgressInformation and can be
 * cancelled.
 */
namespace Selratia.Domain.Interfaces.Biz;

public interface IColorQualityLabRefresher
{
    Task RefreshLabValuesAsync(IProgress<ProgressInformation> progress, CancellationToken ct = default);
}
