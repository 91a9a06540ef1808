/*
 * Reports a package's publish progress as a percentage and a step label.
 */
namespace Selratia.ColorHub.Services.Interfaces;

public interface IPublishProgressReporter
{
  Task ReportProgressAsync(Guid packageId, int percentage, string step, CancellationToken ct = default);
}
