namespace Selratia.Specify.Infrastructure.Persistence.Repositories;

using System.Linq.Expressions;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.StandardsAggregate;
using Selratia.Specify.Infrastructure.Mappers;
using Selratia.Specify.Infrastructure.Persistence.Contexts;
using Selratia.Specify.Infrastructure.Persistence.Contexts.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities;
using Selratia.Specify.Infrastructure.Persistence.Repositories.Interfaces;

using Microsoft.EntityFrameworkCore;

public class StandardRepository(
    IColibriPrincipalProvider claimsPrincipalProvider,
    IDbContextProvider<SpecifyDbContext> dbContextProvider
) : IStandardRepository
{
    private readonly IColibriPrincipalProvider claimsPrincipalProvider = claimsPrincipalProvider;
    private readonly IDbContextProvider<SpecifyDbContext> dbContextProvider = dbContextProvider;

    public async Task<IList<StandardDetail>> GetDetailsAsync(IList<Guid> oids)
    {
        var dbContext = this.dbContextProvider.GetDbContext();

        // Get the claims principal from the context
        var principal = (this.claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal)
            ?? throw new Exception("No claims principal");
        // The user's group ids come from claims. Every access check below is based on them.
        var userGroupOids = new HashSet<Guid>(principal.UserGroupsFromClaims());

        var sampleList = new List<Sample>();

        // Chunked approach: build query per chunk and execute individually
        var alreadyIn = new HashSet<Guid>();
        // Each chunk is queried and filtered by group access separately. The ids of the returned
        // samples are gathered for the breakdown pass.
        foreach (var chunk in ChunkOids(oids))
        {
            var query = GetQueriable(dbContext)
                .Include(s => s.Properties)
                .ThenInclude(p => p.PropertyType)
                .Where(i => chunk.Contains(i.SampleOid));
            query = this.SearchByGroupAccess(dbContext, query, userGroupOids);
            var chunkResult = await query.ToListAsync().ConfigureAwait(false);
            sampleList.AddRange(chunkResult);
            alreadyIn.UnionWith(chunkResult.Select(i => i.SampleOid));
        }

        // Pass 2: Fetch breakdowns that were missed by the primary query (chunked to avoid SQL param limits)
        var breakdowns = new List<Sample>();
        foreach (var chunk in ChunkOids(oids))
        {
            var bds = await dbContext.Samples.AsNoTracking()
                .Where(s => s.Discriminator == "Breakdown" && chunk.Contains(s.SampleOid) && alreadyIn.Contains(s.FulltoneSampleOid ?? Guid.Empty))
                .ToListAsync().ConfigureAwait(false);
            breakdowns.AddRange(bds);
        }
        // Only breakdowns not already returned by the group-filtered pass are added, so a sample
        // is never listed twice. A breakdown is fetched only when its full-tone parent passed the
        // group check, which lets it through without its own folder access.
        sampleList.AddRange(breakdowns.Where(b => !alreadyIn.Contains(b.SampleOid)));

        // Resolve fulltone names for breakdowns with empty names
        await this.ResolveFulltoneNamesAsync(sampleList, dbContext.Samples.AsNoTracking()).ConfigureAwait(false);

        return [.. sampleList.Select(i => SampleMap.MapDetail(i))];
    }

    private IQueryable<Sample> GetQueriable(SpecifyDbContext dbContext)
    {
        // EF Core 3.1 has no split queries, so these collection includes load in one joined query.
        // The results are not tracked, so name changes made later are never saved.
        return dbContext.Samples.AsNoTracking()
            .Include(s => s.SampleSpectrums)
            .ThenInclude(s => s.Spectrum)
            .ThenInclude(s => s.SpectrumConditions)
            .Include(s => s.SampleLimits)
            .Include(s => s.BackingSampleO)
            .Include(s => s.FolderSamples)
            .ThenInclude(f => f.FolderO);
    }

    public async Task<IList<StandardDetail>> FindDetailsAsync(string searchTerm)
    {
        var dbContext = this.dbContextProvider.GetDbContext();

        // A null or empty search term matches every sample, and the group filter then narrows it.
        // Matching is on the sample name or any folder name.
        var samples = this.GetQueriable(dbContext)
            .Where(s =>
                string.IsNullOrEmpty(searchTerm) ||
                s.Name.Contains(searchTerm) ||
                s.FolderSamples.Any(fs => fs.FolderO.Name.Contains(searchTerm))
                );

        var principal = (this.claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal)
            ?? throw new Exception("No claims principal");

        samples = this.SearchByGroupAccess(dbContext, samples, new HashSet<Guid>(principal.UserGroupsFromClaims()));

        var sampleList = await samples.ToListAsync().ConfigureAwait(false);

        // Pass 2: Fetch breakdowns of already loaded fulltones
        var alreadyIn = sampleList.Select(i => i.SampleOid).ToHashSet();
        // Breakdowns whose full-tone parent is already in the result are fetched, and those not
        // yet listed are added to the list.
        var breakdowns = await dbContext.Samples.AsNoTracking()
            .Where(s => s.Discriminator == "Breakdown"
                && !alreadyIn.Contains(s.SampleOid)
                && alreadyIn.Contains(s.FulltoneSampleOid ?? Guid.Empty))
            .ToListAsync().ConfigureAwait(false);
        sampleList.AddRange(breakdowns);

        // Resolve fulltone names for breakdowns
        await this.ResolveFulltoneNamesAsync(sampleList, dbContext.Samples.AsNoTracking()).ConfigureAwait(false);

        return [.. sampleList.Select(i => SampleMap.MapDetail(i))];
    }

    private IQueryable<Sample> SearchByGroupAccess(SpecifyDbContext dbContext, IQueryable<Sample> samples, ISet<Guid> selratiaUserGroupOids)
    {
        Check.ArgumentNullCheck(selratiaUserGroupOids, nameof(selratiaUserGroupOids), nameof(this.SearchByGroupAccess));
        // There are three outcomes for now, sample might be found
        // 1. directly by the user group acceses that has been given to it.
        // 2. a snapshoot or is a result of a snapshot where access has been given.
        // 3. or the master sample that has the snapshot but user have access to hence all children
        return samples.Where(s =>
                (s.FolderSamples.Any(fs => fs.FolderO.UserGroupFolders.Any(ugf => selratiaUserGroupOids.Contains(ugf.SelratiaUserGroupOid)))) ||
                (dbContext.Samples.Any(masterSample => s.MasterSampleOid == masterSample.SampleOid && masterSample.FolderSamples.Any(fs => fs.FolderO.UserGroupFolders.Any(ugf => selratiaUserGroupOids.Contains(ugf.SelratiaUserGroupOid))))) ||
                (dbContext.Results.Any(r => r.StandardSampleOid == s.SampleOid && dbContext.UserGroupFolders.Any(ugf => ugf.FolderOid == r.FolderOid && selratiaUserGroupOids.Contains(ugf.SelratiaUserGroupOid))))
            );
    }

    /// <summary>
    /// For breakdowns with empty names, build the name from the parent fulltone name and the breakdown level.
    /// </summary>
    private async Task ResolveFulltoneNamesAsync(
        IEnumerable<Sample> samples,
        IQueryable<Sample> samplesQueryable)
    {
        var needsName = samples
            .Where(s => string.IsNullOrWhiteSpace(s.Name) && s.BreakdownLevel.HasValue && s.FulltoneSampleOid.HasValue)
            .ToList();

        // Return early so no query is sent when every sample already has a name.
        if (needsName.Count == 0) return;

        // Distinct keeps shared parents from being queried more than once.
        var fulltoneOids = needsName.Select(s => s.FulltoneSampleOid!.Value).Distinct();
        var fulltoneNamesByOid = new Dictionary<Guid, string>();
        foreach (var chunk in ChunkOids(fulltoneOids))
        {
            var chunkResult = await samplesQueryable
                .Where(s => chunk.Contains(s.SampleOid))
                .ToListAsync().ConfigureAwait(false);
            foreach (var ft in chunkResult)
            {
                // Blank parent names are skipped, so a blank name is never built into a breakdown
                // name.
                if (!string.IsNullOrWhiteSpace(ft.Name))
                    fulltoneNamesByOid[ft.SampleOid] = ft.Name!;
            }
        }

        foreach (var breakdown in needsName)
        {
            if (fulltoneNamesByOid.TryGetValue(breakdown.FulltoneSampleOid!.Value, out var fulltoneName))
            {
                // For example, a full-tone named "Cyan" and a breakdown level of 50 give "Cyan
                // 50%". Breakdowns whose parent was not found or has a blank name keep their blank
                // name.
                breakdown.Name = $"{fulltoneName} {breakdown.BreakdownLevel}%";
            }
        }
    }

    /// <summary>
    /// Each chunk holds at most 1000 ids, so the Contains lists stay under SQL Server's parameter
    /// limit. For example, 2500 ids run as three queries of 1000, 1000 and 500.
    /// </summary>
    private static IEnumerable<Guid[]> ChunkOids(IEnumerable<Guid> oids) => oids.Chunk(1000);
}
