/*
 * Builds one page of job summaries from the evaluation database. GetJobsSummaryAsync starts from
 * an untracked Jobs query and narrows it through ApplyFilter, which sends each filter to a text,
 * number, date, date-range or set handler by its type. It then counts the matches, orders them
 * with ApplySort, and applies the offset and page size. Each row carries the first target's color
 * name and hex RGB. Handlers return the query unchanged for an unknown column or an unparsable
 * value, and throw NotImplementedException for conditions they do not handle.
 */
using System.Linq.Expressions;

using Selvera.Evaluation.Common.Helpers;
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.Models;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.Queries;
using Selvera.Evaluation.Domain.ReadModels;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;

using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Queries;

public partial class JobQueries : IJobQueries
{
    // DO NOT INJECT DbContext DIRECTLY!!! CAUSES INFINITE RECURSIVE LOOP IN RELATION TO ColibriConstructorInjectionHelper
    // INSTEAD INJECT A IDbContextProvider<EvaluationDbContext> AND CALL GetDbContext METHOD
    private readonly IDbContextProvider<EvaluationDbContext> _contextProvider;
    /// <summary>
    /// Only the provider is stored; a context is requested from it on each query call.
    /// </summary>
    public JobQueries(IDbContextProvider<EvaluationDbContext> contextProvider) => _contextProvider = contextProvider;

    public async Task<(IReadOnlyList<JobSummary> rows, int total, bool hasNext)> GetJobsSummaryAsync(
        int? pageSize,
        int? cursorOffset,
        IReadOnlyList<JobQueryFilter> filters,
        JobQuerySort sort,
        CancellationToken ct = default)
    {
        EvaluationDbContext dbContext = _contextProvider.GetDbContext();

        IQueryable<Job> query = dbContext.Jobs.AsNoTracking();
        foreach (JobQueryFilter filter in filters)
            query = ApplyFilter(query, filter);

        // The count runs before sorting and paging, so total covers every job matching the
        // filters, not just the returned page.
        int totalCount = await query.CountAsync(ct);

        query = ApplySort(query, sort);

        // The offset is applied after ordering, so it counts rows in the chosen sort order.
        if (cursorOffset.HasValue)
            query = query.Skip(cursorOffset.Value);

        // One extra row is fetched to detect a following page: with pageSize 20, Take(21) runs,
        // and if 21 rows come back, hasNext is true and the 21st is dropped. With no page size,
        // every remaining row is returned and hasNext is false.
        if (pageSize.HasValue)
            query = query.Take(pageSize.Value + 1);

        // The helper calls inside Select run as client code on the final projection, each given
        // the job's first target or null.
        List<JobSummary> jobs = await query
            .Select(j => new JobSummary(
                j.Id,
                j.JobDisplayId,
                j.JobName,
                j.JobStatus,
                j.LastModifiedBy,
                j.ModificationDate,
                GetTargetColorName(j.Targets.FirstOrDefault()),
                GetTargetRgb(j.Targets.FirstOrDefault())))
            .ToListAsync(ct);

        bool hasMore = pageSize.HasValue && jobs.Count > pageSize.Value;
        if (hasMore)
            jobs.RemoveAt(jobs.Count - 1);

        return (jobs, totalCount, hasMore);
    }


    private static IQueryable<Job> ApplyFilter(IQueryable<Job> query, JobQueryFilter filter)
    {
        // Filters of any unlisted type are ignored rather than rejected.
        return filter.FilterType switch
        {
            "text"   => ApplyTextFilter(query, filter),
            "number" => ApplyNumberFilter(query, filter),
            "date"   => ApplyDateFilter(query, filter),
            "set"    => ApplySetFilter(query, filter),
            _        => query
        };
    }

    // Number filters — jobDisplayId (int)
    private static IQueryable<Job> ApplyNumberFilter(IQueryable<Job> query, JobQueryFilter filter)
    {
        // Only Equals is handled; any other condition throws before the value is read.
        if (filter.Condition != FilterConditionEnum.Equals)
            throw new NotImplementedException($"Number filter condition '{filter.Condition}' is not yet supported.");

        // An unparsable value such as "abc" leaves the query unfiltered instead of failing.
        var parsedInt = int.TryParse(filter.Value, out int i);
        if (!parsedInt)
            return query;

        return filter.Column switch
        {
            "jobDisplayId" => query.Where(j => j.JobDisplayId == i),

            _ => query
        };
    }

    // Text filters — jobName, userName, status, standardName
    private static IQueryable<Job> ApplyTextFilter(IQueryable<Job> query, JobQueryFilter filter)
    {
        if (filter.Condition != FilterConditionEnum.Contains)
            throw new NotImplementedException($"Text filter condition '{filter.Condition}' is not yet supported.");
        
        // Both the stored text and the value are lowercased, making the match case-insensitive:
        // "Blue" finds "light blue".
        string value = filter.Value?.ToLower();
        return filter.Column switch
        {
            "jobName"  => query.Where(j => j.JobName.ToLower().Contains(value)),
            "userName" => query.Where(j => j.LastModifiedBy.ToLower().Contains(value)),
            "status"   => ApplyStatusTextContains(query, value),
            "lastUpdate"   => throw new NotImplementedException("modificationDate does not support text filtering. Use filter type 'date'."),
            "standardName"   => query.Where(j => j.Targets.FirstOrDefault().ColorName.ToLower().Contains(value)),
            _ => query
        };
    }

    // Date filters — lastUpdate
    private static IQueryable<Job> ApplyDateFilter(IQueryable<Job> query, JobQueryFilter filter)
    {
        // InRange values hold two dates, so they are routed to the range handler before
        // single-date parsing.
        if (filter.Condition == FilterConditionEnum.InRange)
            return ApplyDateRangeFilter(query, filter);

        if (!DateTime.TryParse(filter.Value, out DateTime rawDate))
            return query;

        // Only the day counts on both sides, so a value with a time of 15:30 matches any
        // modification on that calendar day.
        DateTime dateOnly = rawDate.Date;

        return filter.Column switch
        {
            "lastUpdate" => filter.Condition switch
            {
                FilterConditionEnum.Equals       => query.Where(j => j.ModificationDate.Date ==  dateOnly),
                FilterConditionEnum.DoesNotEqual => query.Where(j => j.ModificationDate.Date !=  dateOnly),
                FilterConditionEnum.LessThan     => query.Where(j => j.ModificationDate.Date <   dateOnly),
                FilterConditionEnum.GreaterThan  => query.Where(j => j.ModificationDate.Date >   dateOnly),
                _ => query
            },

            _ => query
        };
    }

    // Date range (inRange): value is "startISO,endISO", filters lastUpdate between both.
    private static IQueryable<Job> ApplyDateRangeFilter(IQueryable<Job> query, JobQueryFilter filter)
    {
        // The split yields at most two trimmed parts; a value without a comma or with an
        // unparsable date leaves the query unfiltered.
        var parts = filter.Value.Split(',', 2, StringSplitOptions.TrimEntries);
        if (parts.Length != 2 || !DateTime.TryParse(parts[0], out DateTime rawStart) || !DateTime.TryParse(parts[1], out DateTime rawEnd))
            return query;

        var startDate = rawStart.Date;
        var endDate = rawEnd.Date;

        // Both bounds are inclusive days; a start later than the end matches no rows.
        return filter.Column switch
        {
            "lastUpdate" => query.Where(j => j.ModificationDate.Date >= startDate && j.ModificationDate.Date <= endDate),
            _ => query
        };
    }


    // Set filters — status (comma-separated values, multiple selection: "completed,idle")
    private static IQueryable<Job> ApplySetFilter(IQueryable<Job> query, JobQueryFilter filter)
    {
        if (filter.Condition != FilterConditionEnum.In)
            throw new NotImplementedException($"Set filter condition '{filter.Condition}' is not supported.");
        
        return filter.Column switch
        {
            "status" => ApplyStatusSetFilter(query, filter.Value),
            _        => query
        };
    }


    private static IQueryable<Job> ApplySort(IQueryable<Job> query, JobQuerySort sort)
    {
        // Without a sort, the newest jobs come first, with Id breaking ties so offset paging stays
        // stable.
        if (sort == null)
        {
            return query
                .OrderByDescending(j => j.CreationDate)
                .ThenBy(j => j.Id);
        }
        
        // An unknown column falls back to the same order as a missing sort.
        return sort.Column switch
        {
            "jobName"      => sort.Ascending
                                   ? query.OrderBy(j => j.JobName).ThenByDescending(j => j.CreationDate)
                                   : query.OrderByDescending(j => j.JobName).ThenByDescending(j => j.CreationDate),
            "userName"  => sort.Ascending
                                   ? query.OrderBy(j => j.LastModifiedBy).ThenByDescending(j => j.CreationDate)
                                   : query.OrderByDescending(j => j.LastModifiedBy).ThenByDescending(j => j.CreationDate),

            // Date sorting with secondary Id sort for cursor pagination stability
            "lastUpdate"     => sort.Ascending
                                   ? query.OrderBy(j => j.ModificationDate).ThenBy(j => j.Id)
                                   : query.OrderByDescending(j => j.ModificationDate).ThenBy(j => j.Id),
            
            "status"     => sort.Ascending
                                   ? query.OrderBy(j => j.JobStatus).ThenByDescending(j => j.CreationDate)
                                   : query.OrderByDescending(j => j.JobStatus).ThenByDescending(j => j.CreationDate),
            _                => query.OrderByDescending(j => j.CreationDate).ThenBy(j => j.Id)
        };
    }

    private static string? GetTargetRgb(TargetColor? target)
    {
        // A missing target or one with no over-white coordinates gives a null RGB.
        var coords = target?.Measurement.GetColorCoordinatesOverWhite().FirstOrDefault();
        if (coords is null) return null;
        try
        {
            // A component outside the range the helper accepts yields a null color for that row
            // instead of failing the whole page.
            return EvaluationHelpers.ToHexColorString(coords.RgbR, coords.RgbG, coords.RgbB);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }

    private static string? GetTargetColorName(TargetColor? targetColor)
    {
        // Returns null when the job has no target.
        return targetColor?.ColorName;
    }

}
