/*
 * Reads substrate samples for the current user, limited to folders that the user's claim groups
 * can access. The paged search composes SampleQueries steps on one IQueryable and runs it only
 * when the page is built. The detail loader fetches requested samples with their spectra and adds
 * requested halftones whose fulltone was loaded. It then gives nameless halftones a name derived
 * from their fulltone. Each public method creates its own search context, and the first two need a
 * ClaimsPrincipal from the provider.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

public class SubstrateSearchRepository : ISubstrateSearchRepository
{
    private readonly IDbSearchContextProvider                                          dbSearchContextProvider;
    private readonly Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IColibriPrincipalProvider claimsPrincipalProvider;

    public SubstrateSearchRepository(
        IDbSearchContextProvider        dbSearchContextProvider,
        Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IColibriPrincipalProvider          claimsPrincipalProvider)
    {
        this.dbSearchContextProvider = dbSearchContextProvider;
        this.claimsPrincipalProvider = claimsPrincipalProvider;
    }

    /// <summary>
    /// Steps run in this order: access filter, restriction to the "Substrate" discriminator,
    /// optional spectrum filter and include, ordering, then the name, id, status and
    /// custom-property filters. Filtering after OrderBy keeps the ordering.
    /// </summary>
    public Task<PagedList<SubstrateSearchResult>> SearchSubstratesAsync(SubstrateSearchParameters substrateSearchParameters)
    {
        var dbSearchContext = dbSearchContextProvider.CreateDbSearchContext();
        var samples         = dbSearchContext.Sample.AsQueryable();

        // Throws when the provider returns null or an object that is not a ClaimsPrincipal.
        var principal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                        ?? throw new Exception("No claims principal");

        SampleQueries.SearchByGroupAccess(dbSearchContext, ref samples, new HashSet<Guid>(principal.UserGroupsFromClaims()));
        SampleQueries.SearchByDiscriminators(ref samples, new[] { "Substrate" });

        if (substrateSearchParameters.OnlyWithSpectrum)
            SampleQueries.DiscardIfWithoutSpectrum(ref samples);
        if (substrateSearchParameters.IncludeSpectra)
            SampleQueries.IncludeSpectrum(ref samples);

        SampleQueries.Order(
            ref samples,
            substrateSearchParameters.SortingKey,
            substrateSearchParameters.SortDescending);

        SampleQueries.SearchByName(ref samples, substrateSearchParameters.Name);
        SampleQueries.SearchById(ref samples, substrateSearchParameters.Id);
        SampleQueries.SearchByStatus(ref samples, substrateSearchParameters.Status);
        SampleQueries.SearchByProperties(ref samples, substrateSearchParameters.CustomProperties);

        return PagedList<SubstrateSearchResult>.ToPagedListAsync(
            SelectSubstrateSearchResult(ref samples),
            substrateSearchParameters.PageNumber,
            substrateSearchParameters.PageSize);
    }

    private IQueryable<SubstrateSearchResult> SelectSubstrateSearchResult(ref IQueryable<Sample> samples)
    {
        return samples
            .Select(sample => Map(sample))
            .AsNoTracking();
    }


    /// <summary>
    /// A null Status maps to enum value 0. Measurements stay null when the sample has no spectrum
    /// link.
    /// </summary>
    private static Selratia.Library.Backend.Adapters.Entities.Results.SubstrateSearchResult Map(Sample sample)
    {
        return new SubstrateSearchResult
        {
            Oid              = sample.SampleOid,
            Name             = sample.Name,
            Id               = sample.Id,
            ColorPreview     = sample.ColorPreview,
            StatusEnum       = (LifeCycleStatusEnum)(sample.Status ?? 0),
            Measurements =      sample.SampleSpectrum == null ? null : SpectrumMap.PersisterToDetails(sample.SampleSpectrum),
            CreationDate     = sample.CreationDate,
            ModificationDate = sample.ModificationDate,
        };
    }

    /// <summary>
    /// Same fields as Map, plus the sample's CIE L, a, b, C and h values.
    /// </summary>
    private static SubstrateDetail MapDetail(Sample sample)
    {
        return new SubstrateDetail
        {
            Oid = sample.SampleOid,
            Name = sample.Name,
            Id = sample.Id,
            ColorPreview = sample.ColorPreview,
            CieL = sample.L,
            CieA = sample.A,
            CieB = sample.B,
            CieC = sample.C,
            CieH = sample.H,
            StatusEnum = (LifeCycleStatusEnum)(sample.Status ?? 0),
            CreationDate = sample.CreationDate,
            ModificationDate = sample.ModificationDate,
            Measurements = sample.SampleSpectrum == null ? null : SpectrumMap.PersisterToDetails(sample.SampleSpectrum)
        };
    }
    
    /// <summary>
    /// Returns null when the oid does not exist or is filtered out by group access.
    /// </summary>
    public async Task<SubstrateDetail?> GetDetailsAsync(Guid oid)
    {
        return (await GetDetailsAsync(new List<Guid> { oid } )).FirstOrDefault();
    }
    
    public async Task<IList<SubstrateDetail>> GetDetailsAsync(IList<Guid> oids)
    {
        // Duplicate oids collapse here, so each sample is loaded at most once.
        var    sampleOids = new HashSet<Guid>(oids);
        var dbSearchContext = dbSearchContextProvider.CreateDbSearchContext();
        var samples = dbSearchContext
                .Sample
                .AsNoTracking()
                .Include(s => s.BackingSampleO)
                .Include(s => s.SampleSpectrum)
                    .ThenInclude(s => s.Spectrum)
                    .ThenInclude(s => s.SpectrumConditions)
                    .Where(i => sampleOids.Contains(i.SampleOid))
            ;

        var principal = claimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                        ?? throw new Exception("No claims principal");

        SampleQueries.SearchByGroupAccess(dbSearchContext, ref samples, new HashSet<Guid>(principal.UserGroupsFromClaims()));

        // Only samples that pass the group-access filter are materialized here.
        var sampleList = await samples.ToListAsync();
        var alreadyIn  = new HashSet<Guid>(sampleList.Select(i => i.SampleOid));
        // The second query skips the access filter. It picks requested samples whose fulltone was
        // loaded above, so a requested halftone H of a loaded fulltone F is returned even if H
        // failed the access check.
        var halftones = await dbSearchContext.Sample.AsNoTracking()
            .Include(s => s.SampleSpectrum)
                .ThenInclude(s => s.Spectrum)
                .ThenInclude(s => s.SpectrumConditions)
            .Where(s => sampleOids.Contains(s.SampleOid) && alreadyIn.Contains(s.FulltoneSampleOid ?? Guid.Empty))
            .ToListAsync();
        // Samples already loaded by the first query are skipped so that none appears twice.
        sampleList.AddRange(halftones.Where(b => !alreadyIn.Contains(b.SampleOid)).ToArray());
        
        // Runs sequentially, issuing at most one extra query per sample that qualifies for a
        // generated name.
        foreach (var sample in sampleList)
               await ProvideDefaultNameToHalfToneAsync(sample, dbSearchContext.Sample.AsNoTracking());
        
        // Accessible samples come first, then the added halftones. The order does not follow the
        // order of the input oids.
        return sampleList.Select(i => MapDetail(i)).ToList();
    }

    /// <summary>
    /// The context is disposed when the method returns, so all rows are streamed into the list
    /// first. The token cancels the enumeration.
    /// </summary>
    public async Task<List<SubstrateLibraryResult>> GetByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        using var ctx = dbSearchContextProvider.CreateDbSearchContext();
        var results = new List<SubstrateLibraryResult>();

        await foreach (var item in SampleQueries.GetSubstratesByFolderQuery(ctx, folderOid).WithCancellation(ct))
            results.Add(item);

        return results;
    }
    
    /// <summary>
    /// Only acts when the name is blank and both breakdown level and fulltone id are set. A
    /// fulltone named "Cyan" with level 50 yields "Cyan 50%". The sample is changed in memory only,
    /// and it keeps its blank name if the fulltone is missing or unnamed.
    /// </summary>
    private static async Task ProvideDefaultNameToHalfToneAsync(Sample sample, IQueryable<Sample> samples)
    {
        if (!string.IsNullOrWhiteSpace(sample.Name))
            return;
        if (sample.BreakdownLevel == null)
            return;
        if (sample.FulltoneSampleOid == null)
            return;
        // SingleOrDefaultAsync throws if more than one row matches the fulltone id.
        var fullTone = await samples.SingleOrDefaultAsync(i => i.SampleOid == sample.FulltoneSampleOid);
        if (fullTone?.Name != null && !string.IsNullOrWhiteSpace(fullTone.Name))
            sample.Name = $"{fullTone.Name} {sample.BreakdownLevel}%";
    }
}
