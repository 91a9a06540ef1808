/*
 * Narrows a query of Result rows by optional search criteria. Each method swaps the caller's
 * query, passed by ref, for one with another Where, so the calls stack as AND conditions. A null,
 * blank or empty criterion leaves the query as it was. Filters that reach the target sample or the
 * custom properties set a flag in the shared includes dictionary, which tells the caller what to
 * load. FilterForOnlyLastSequenceRow works on the query built so far, so where it runs in the
 * chain changes its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;
using Selratia.Framework.SearchUtils;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

public static class ResultQueries
{
    public static void SearchOlderThanModificationDate(ref IQueryable<Result> results, DateTime? date)
    {
        if (!date.HasValue)
        {
            return;
        }

        // Keeps rows modified at or after the date, with the bound itself included.
        results = results.Where(s => s.ModificationDate >= date);
    }

    public static void SearchYoungerThanModificationDate(ref IQueryable<Result> results, DateTime? date)
    {
        if (!date.HasValue)
        {
            return;
        }

        // Keeps rows modified at or before the date, so calling this and the method above together
        // gives a closed range.
        results = results.Where(s => s.ModificationDate <= date);
    }

    public static void SearchOlderThanCreationDate(ref IQueryable<Result> results, DateTime? date)
    {
        if (!date.HasValue)
        {
            return;
        }

        // The creation-date pair works the same way: at or after here, at or before below, with
        // both bounds inclusive.
        results = results.Where(s => s.CreationDate >= date);
    }

    public static void SearchYoungerThanCreationDate(ref IQueryable<Result> results, DateTime? date)
    {
        if (!date.HasValue)
        {
            return;
        }

        results = results.Where(s => s.CreationDate <= date);
    }

    public static void SearchByName(ref IQueryable<Result> results, string? name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return;
        }

        // The prepared string is used as a SQL LIKE pattern on Name, so any wildcards it carries
        // take effect.
        var preparedName = Preparation.PrepareSearchString(name);

        results = results.Where(result => EF.Functions.Like(result.Name, preparedName));
    }

    public static void SearchById(ref IQueryable<Result> results, string? id)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return;
        }

        var preparedId = Preparation.PrepareSearchString(id);

        // Matches against ResultCode, not ResultOid, using the same LIKE handling as SearchByName.
        results = results.Where(o => EF.Functions.Like(o.ResultCode, preparedId));
    }
    public static void SearchByStatus(ref IQueryable<Result> results, int? status)
    {
        if (!status.HasValue)
        {
            return;
        }

        // Zero is a real filter value here; only null skips the filter.
        results = results.Where(o => o.LifecycleStatus == status.Value);
    }

    public static void SearchByLabBoundaries(
        ref IQueryable<Result> results,
        IDictionary<ResultIncludes, bool> includes,
        CieLabBoundingBox labBoundaries)
    {
        if (labBoundaries == null)
        {
            return;
        }
        
        // The flag is only ever set to true and never cleared, so once any method sets it, the
        // caller keeps loading the target sample.
        includes[ResultIncludes.TargetLab] = true;

        // All six bounds are inclusive: with MinL 50 and MaxL 60, rows with L equal to 50 or 60
        // stay.
        results = results.Where(o =>
            o.TargetSampleO!.L >= labBoundaries.MinL 
            && o.TargetSampleO!.L <= labBoundaries.MaxL
            && o.TargetSampleO!.A >= labBoundaries.MinA 
            && o.TargetSampleO!.A <= labBoundaries.MaxA
            && o.TargetSampleO!.B >= labBoundaries.MinB 
            && o.TargetSampleO!.B <= labBoundaries.MaxB);
    }

    /// <summary>
    /// Each property adds its own Where, so a result row must match all of them; a property belongs
    /// to a result row through Record_OID and Record_Sequence.
    /// </summary>
    public static void SearchByProperties(DbSearchContext searchContext, ref IQueryable<Result> results,
        IDictionary<ResultIncludes, bool> includes, IList<PropertySearchParameter>? customProperties)
    {
        if (customProperties is null || customProperties.Count == 0)
        {
            return;
        }

        includes[ResultIncludes.CustomProperties] = true;

        foreach (var property in customProperties)
        {
            var preparedPropertyValue = Preparation.PrepareSearchString(property.PropertyValue);

            // Each pass adds its own Any condition, so two properties need two matching property
            // rows for the same ResultOid and Sequence. A single row cannot satisfy both.
            results = results.Where(r => searchContext.Property.Any(p =>
                p.RecordOid == r.ResultOid &&
                p.RecordSequence == r.Sequence &&
                p.PropertyTypeId == property.PropertyTypeId &&
                EF.Functions.Like(p.PropertyValue, preparedPropertyValue)));
        }
    }

    /// <summary>
    /// When asked for, keeps of each result only the row with the highest sequence among the rows
    /// that matched so far.
    /// </summary>
    public static void FilterForOnlyLastSequenceRow(ref IQueryable<Result> results, bool? searchOnLast)
    {
        if (searchOnLast is not true)
        {
            return;
        }

        // A ref parameter cannot be used inside a lambda, so the local copy lets the subquery see
        // the query as filtered before this call. For example, if ResultOid X has sequences 1, 2
        // and 3 and an earlier filter dropped 3, the maximum is 2, so row 2 stays.
        var matched = results;
        results = matched.Where(r => r.Sequence == matched.Where(o => o.ResultOid == r.ResultOid).Max(o => o.Sequence));
    }

    public static void FilterOnlyResultsInRecipeFolders(ref IQueryable<Result> results)
    {
        // Unlike the other filters, this one is applied unconditionally.
        results = results.Where(result => result.AResultType == (int) Result.ResultType.Recipe);
    }

    public static void SearchHigherThanViscosity(
        ref IQueryable<Result> results, 
        IDictionary<ResultIncludes, bool> includes, 
        double? minViscosity)
    {
        if (!minViscosity.HasValue)
        {
            return;
        }

        // Because both viscosity methods are inclusive, calling each with 10 keeps only rows whose
        // viscosity is exactly 10.
        includes[ResultIncludes.TargetViscosity] = true;
        
        results = results.Where(s => s.TargetSampleO!.Viscosity >= minViscosity);
    }
    
    public static void SearchLowerThanViscosity(
        ref IQueryable<Result> results, 
        IDictionary<ResultIncludes, bool> includes, 
        double? maxViscosity)
    {
        if (!maxViscosity.HasValue)
        {
            return;
        }

        includes[ResultIncludes.TargetViscosity] = true;
        
        results = results.Where(s => s.TargetSampleO!.Viscosity <= maxViscosity);
    }

    /// <summary>
    /// Restricts results to those whose folder references at least one of the given
    /// UserGroup OIDs through the Result -> Folder -> UserGroupFolder chain.
    /// Results without a folder are kept.
    /// </summary>
    public static void SearchByGroupAccess(
        DbSearchContext searchContext, 
        ref IQueryable<Result> results,
        ISet<Guid> selratiaUserGroupOids)
    {
        Check.ArgumentNullCheck(selratiaUserGroupOids, nameof(selratiaUserGroupOids), nameof(SearchByGroupAccess));
        
        // Results whose FolderO is null pass regardless of the set. With an empty set, only those
        // results pass, since Contains matches nothing.
        results = results.Where(r => 
            r.FolderO == null || 
            r.FolderO.UserGroupFolder.Any(ugf => 
                selratiaUserGroupOids.Contains(ugf.ColibriUserGroupOid)));
    }
}
