/*
 * Reads color quality records for the current user. Each query starts from a no-tracking set on a
 * newly created search context and is restricted to the user groups read from the claims
 * principal. The paged search chains optional filters from ColorQualityQueries, projects the rows
 * to result objects and lets PagedList run and page the query. The lookup methods load entities
 * and copy the same eight fields into ColorQualityJobSearchResult. The batch template and brand
 * search splits both OID lists into distinct chunks of 1000, runs one query per pair of chunks,
 * and groups all matches by template and classic design OID.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;
using Microsoft.EntityFrameworkCore;
using Selratia.Library.Backend.Infrastructure.Persister.Models;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Needs a claims principal for every lookup. The one exception is the batch search, which returns
/// early when either input list is empty.
/// </summary>
public class ColorQualitySearchRepository(
    IDbSearchContextProvider dbSearchContextProvider,
    IColibriPrincipalProvider claimsPrincipalProvider)
    : IColorQualitySearchRepository
{
    /// <summary>
    /// The query stays deferred while filters are added and is only executed inside
    /// ToPagedListAsync, so the context it came from must still be usable then.
    /// </summary>
    public Task<PagedList<ColorQualityJobSearchResult>> SearchColorQualitiesAsync(
        ColorQualityJobSearchParameters recipeSearchParameters)
    {
        var colorQuality =dbSearchContextProvider.CreateDbSearchContext().ColorQuality.AsNoTracking();

        // Each helper takes the query by ref and replaces it with a narrowed query, so the order
        // of these calls only chains Where clauses.
        ColorQualityQueries.SearchOlderThanModificationDate(ref colorQuality, recipeSearchParameters.ModificationDateStart);
        ColorQualityQueries.SearchYoungerThanModificationDate(ref colorQuality, recipeSearchParameters.ModificationDateEnd);
        ColorQualityQueries.SearchOlderThanCreationDate(ref colorQuality, recipeSearchParameters.CreationDateStart);
        ColorQualityQueries.SearchYoungerThanCreationDate(ref colorQuality, recipeSearchParameters.CreationDateEnd);
        ColorQualityQueries.SearchByName(ref colorQuality, recipeSearchParameters.Name);
        ColorQualityQueries.SearchById(ref colorQuality, recipeSearchParameters.Id);

        // Status is the one filter checked for null here; the other values go to their helpers as
        // they are.
        if (recipeSearchParameters.Status != null)
        {
            ColorQualityQueries.SearchByStatus(ref colorQuality, recipeSearchParameters.Status);
        }

        ColorQualityQueries.SearchByProperties(ref colorQuality, recipeSearchParameters.CustomProperties);
        
        // A provider result that is missing or not a ClaimsPrincipal fails the whole call with a
        // plain Exception rather than returning an empty result.
        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                              ?? throw new Exception("No claims principal");
        
        // Group access is applied after the user filters and before projection, so paging counts
        // only rows the user may see.
        ColorQualityQueries.SearchByGroupAccess(ref colorQuality, new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims()));

        return PagedList<ColorQualityJobSearchResult>.ToPagedListAsync(
            SelectColorQualityJobSearchResult(ref colorQuality),
            recipeSearchParameters.PageNumber,
            recipeSearchParameters.PageSize);
    }
    
    /// <summary>
    /// Map is a plain C# method that EF Core cannot translate to SQL, so it works here only as the
    /// final projection.
    /// </summary>
    private IQueryable<ColorQualityJobSearchResult> SelectColorQualityJobSearchResult(
        ref IQueryable<ColorQuality> colorQualities)
    {
        return colorQualities.Select(cq => Map(cq));
    }


    /// <summary>
    /// Returns null both when no record has this OID and when one exists outside the user's groups,
    /// so callers cannot tell the two apart.
    /// </summary>
    public async Task<ColorQualityJobSearchResult?> GetTemplateSingleAsync(Guid oid)
    {
        var colorQualityQuery = dbSearchContextProvider.CreateDbSearchContext().ColorQuality.AsNoTracking();

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                              ?? throw new Exception("No claims principal");

        ColorQualityQueries.SearchByGroupAccess(ref colorQualityQuery, new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims()));

        var cq = await colorQualityQuery
            .FirstOrDefaultAsync(cq => cq.Oid == oid);

        if (cq == null)
        {
            return null;
        }
        // Copies the same fields as Map.
        return new ColorQualityJobSearchResult
        {
            Oid = cq.Oid,
            BusinessId = cq.BusinessId,
            Name = cq.Name,
            CreationDate = cq.CreationDate,
            Passed = cq.Passed,
            Status = cq.Status,
            ModificationDate = cq.ModificationDate,
            UserModified = cq.ColibriUser
        };
    }


    /// <summary>
    /// OIDs that are unknown or not accessible are dropped silently. The list follows the
    /// database's row order, not the order of the input OIDs.
    /// </summary>
    public async Task<IList<ColorQualityJobSearchResult>> GetTemplatesAsync(IList<Guid> oids)
    {
        // The context is disposed when the method returns, after ToListAsync has already loaded
        // all rows.
        using var dbSearchContext = dbSearchContextProvider.CreateDbSearchContext();
        var cqs = dbSearchContext.ColorQuality.AsNoTracking();

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
            ?? throw new Exception("No claims principal");

        ColorQualityQueries.SearchByGroupAccess(ref cqs, new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims()));

        var results = await cqs
            .Where(cq => oids.Contains(cq.Oid))
            .ToListAsync();
         
        return results.Select(cq => new ColorQualityJobSearchResult
        {
            Oid = cq.Oid,
            BusinessId = cq.BusinessId,
            Name = cq.Name,
            CreationDate = cq.CreationDate,
            Passed = cq.Passed,
            Status = cq.Status,
            ModificationDate = cq.ModificationDate,
            UserModified = cq.ColibriUser
        }).ToList();
    }

    /// <summary>
    /// Combines the group filter with a single template OID and classic design OID, which is passed
    /// in as brandItemOid.
    /// </summary>
    public async Task<IList<ColorQualityJobSearchResult>> SearchByTemplateAndBrandItem(Guid colorQualityTemplateOid,
        Guid brandItemOid)
    {
        using var dbSearchContext = dbSearchContextProvider.CreateDbSearchContext();
        var colorQualityQuery = dbSearchContext.ColorQuality.AsNoTracking();

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                              ?? throw new Exception("No claims principal");
        
        ColorQualityQueries.SearchByGroupAccess(ref colorQualityQuery, new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims()));
        ColorQualityQueries.SearchByColorQualityTemplateOidAndClassicDesignOid(ref colorQualityQuery,
            colorQualityTemplateOid, brandItemOid);
        
        var results = await colorQualityQuery.ToListAsync();

        return results.Select(Map).ToList();
    }

    public async Task<IList<ColorQualityJobGroupSearchResult>> SearchByTemplatesAndBrandItems(
        IList<Guid> colorQualityTemplateOids,
        IList<Guid> brandItemOids)
    {
        // An empty list on either side can match nothing, so the method returns before touching
        // the context or the principal.
        if (colorQualityTemplateOids.Count == 0 || brandItemOids.Count == 0)
        {
            return new List<ColorQualityJobGroupSearchResult>();
        }

        using var dbSearchContext = dbSearchContextProvider.CreateDbSearchContext();

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                              ?? throw new Exception("No claims principal");
        var userGroupOids = new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims());
        
        var matches = new List<ColorQuality>();
        // The chunks are crossed. For example, 2500 template OIDs and 1200 brand OIDs give 3 × 2 =
        // 6 queries, run one after another on the same context.
        foreach (var templateChunk in ChunkOids(colorQualityTemplateOids))
        {
            var templateChunkSet = new HashSet<Guid>(templateChunk);
            foreach (var brandChunk in ChunkOids(brandItemOids))
            {
                // A fresh query is built in each iteration because the ref helpers overwrite the
                // variable they are given.
                var colorQualityQuery = dbSearchContext.ColorQuality.AsNoTracking();
                ColorQualityQueries.SearchByGroupAccess(ref colorQualityQuery, userGroupOids);
                ColorQualityQueries.SearchByColorQualityTemplateOidsAndBrandItemOids(
                    ref colorQualityQuery,
                    templateChunkSet,
                    new HashSet<Guid>(brandChunk));

                matches.AddRange(await colorQualityQuery.ToListAsync());
            }
        }

        // The key reads .Value on both OIDs, so any match with a null template or design OID
        // throws InvalidOperationException. Only pairs with at least one job produce a group.
        return matches
            .GroupBy(cq => (cq.ColorQualityTemplateOid!.Value, cq.ClassicDesignOid!.Value))
            .Select(g => new ColorQualityJobGroupSearchResult
            {
                ColorQualityTemplateOid = g.Key.Item1,
                BrandItemOid = g.Key.Item2,
                Jobs = g.Select(Map).ToList()
            })
            .ToList();
    }

    /// <summary>
    /// Duplicates are removed before splitting, so 2500 OIDs containing 100 repeats become chunks
    /// of 1000, 1000 and 400.
    /// </summary>
    private static IEnumerable<Guid[]> ChunkOids(IEnumerable<Guid> oids)
    {
        return oids.Distinct().Chunk(1000);
    }

    /// <summary>
    /// The shared projection used by the paged search and both template and brand searches.
    /// </summary>
    private static ColorQualityJobSearchResult Map(ColorQuality colorQuality)
    {
        return new ColorQualityJobSearchResult
        {
            Oid = colorQuality.Oid,
            BusinessId = colorQuality.BusinessId,
            Name = colorQuality.Name,
            CreationDate = colorQuality.CreationDate,
            Passed = colorQuality.Passed,
            Status = colorQuality.Status,
            ModificationDate = colorQuality.ModificationDate,
            UserModified = colorQuality.ColibriUser
        };
    }
}
