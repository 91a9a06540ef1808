using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Infrastructure.Queries;

public partial class JobQueries
{
    // Status filters match the names of JobStatusEnum, ignoring case; the matching values are
    // found here and sent to the database as a set.
    private static IQueryable<Job> ApplyStatusTextContains(IQueryable<Job> query, string? value)
    {
        if (string.IsNullOrEmpty(value))
            return query;

        var statuses = Enum.GetValues<JobStatusEnum>()
            .Where(s => s.ToString().Contains(value, StringComparison.OrdinalIgnoreCase))
            .ToList();
        return query.Where(j => statuses.Contains(j.JobStatus));
    }

    // Comma-separated status names ("completed,idle"); names that are no status are ignored.
    private static IQueryable<Job> ApplyStatusSetFilter(IQueryable<Job> query, string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return query;

        var statuses = value
            .Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
            .Select(name => Enum.TryParse(name, true, out JobStatusEnum status) ? status : (JobStatusEnum?)null)
            .Where(status => status.HasValue)
            .Select(status => status!.Value)
            .ToList();
        return query.Where(j => statuses.Contains(j.JobStatus));
    }
}
