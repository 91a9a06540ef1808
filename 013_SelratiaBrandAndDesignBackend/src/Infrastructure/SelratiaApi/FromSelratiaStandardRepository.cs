/*
 * Reads standards and recipes from an external library backend and turns them into the
 * application's own data objects. GetStandardsAsync fetches details for a set of Oids and maps
 * them, sorted by name, into StandardDpo records. SearchAsync forwards filters and paging and
 * keeps only identity fields. ResolveRecipesToStandardsAsync builds a recipe-to-standard Oid map.
 * Beyond the injected provider and logger, no state is shared between calls, and empty input to
 * the two Oid-based methods returns early without contacting the backend.
 */
using System.Runtime.CompilerServices;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.Library.Backend.Abstractions;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;

public class FromSelratiaStandardRepository : IFromColibriStandardRepository
{
    private readonly ISelratiaLibraryBackendProvider externalStandardApi;
    private readonly ILogger<FromSelratiaStandardRepository> logger;

    public FromSelratiaStandardRepository(
        ISelratiaLibraryBackendProvider externalStandardApi,
        ILogger<FromSelratiaStandardRepository> logger)
    {
        this.externalStandardApi = externalStandardApi;
        this.logger = logger;
    }

    public async Task<List<StandardDpo>> GetStandardsAsync(IEnumerable<Guid> oids, CancellationToken ct)
    {
        // Copying to an array enumerates a lazy sequence only once and gives a length to compare
        // against the result count.
        var inputOids = oids.ToArray();
        // The early return skips the backend round trip, and the caller receives a new empty list.
        if(inputOids.Length == 0)
        {
            return [];
        }

        // The level check avoids building the log call's argument array when debug output is off.
        if(logger.IsEnabled(LogLevel.Debug))
        {
            logger.LogDebug("Loading standards: '{number}'", inputOids.Length);
        }
    
        var selratiaStandards = await externalStandardApi.GetStandardDetailsListAsync(inputOids);

        // If we found fewer standards than requested, some OIDs were likely not valid standards
        if(selratiaStandards.Count < inputOids.Length && logger.IsEnabled(LogLevel.Warning))
        {
            // The length counts a repeated input Oid each time. Asking for the same valid Oid
            // twice therefore yields 1 of 2 and still logs this warning.
            logger.LogWarning(
                "Only {standardCount} of {totalCount} input OIDs resolved as standards. Some OIDs may be invalid or deleted.",
                selratiaStandards.Count,
                inputOids.Length);
        }

        // Sorting by Name means output order follows names, not input order. A null
        // CustomProperties or Spectrum becomes an empty list, and each custom property keeps only
        // its type id and display value. The preview RGB is computed from CieL, CieA and CieB.
        return [.. selratiaStandards.OrderBy(i => i.Name).Select(i => new StandardDpo(
                                                           oid: i.Oid,
                                                           fulltoneSampleOid: i.FulltoneSampleOid,
                                                           name: i.Name,
                                                           cieL: i.CieL,
                                                           cieA: i.CieA,
                                                           cieB: i.CieB,
                                                           cieC: i.CieC,
                                                           cieH: i.CieH,
                                                           contrast: i.Contrast,
                                                           previewRgb: RgbMapper.Map(i.CieL, i.CieA, i.CieB),
                                                           createdAt: i.CreationDate,
                                                           modifiedAt: i.ModificationDate,
                                                           breakdownLevel: i.BreakdownLevel,
                                                           customProperties:(i.CustomProperties ?? [])
                                                                                .Select(c=>new Abstractions.Dtos.Request.CustomPropertyDto(
                                                                                                propertyTypeId: c.PropertyTypeId,
                                                                                                value: c.DisplayValue))
                                                                                .ToList(),
                                                           spectrum:(i.Spectrum ?? [])
                                                                       .Select(SpectrumMapper.Map)
                                                                       .ToList(),
                                                           tolerances: i.Tolerances
                                                                .Select(t=> ToleranceMapper.Map(t))
                                                                .ToList(),
                                                            illuminant: i.Illuminant,
                                                            observer: i.Observer,
                                                            offsetL: i.OffsetL,
                                                            offsetA: i.OffsetA,
                                                            offsetB: i.OffsetB,
                                                            offsetGloss: i.OffsetGloss
                                                           ))];
    }

    /// <summary>
    /// Forwards every filter and paging argument unchanged to the backend search. It keeps the
    /// backend's result order and does not apply the name sort used by GetStandardsAsync.
    /// </summary>
    public async Task<List<StandardSearchDpo>> SearchAsync(
        string? name, 
        string? id, 
        LifeCycleStatusEnum? status, 
        Guid? folderOid, 
        Guid? substrateOid, 
        double? cieL, 
        double? cieA, 
        double? cieB, 
        double? deltaE, 
        double? deltaE00, 
        DateTime? creationDateStart, 
        DateTime? creationDateEnd, 
        DateTime? modificationDateStart, 
        DateTime? modificationDateEnd, 
        string? customPropertyString,
        int pageSize,
        int pageNumber,
        CancellationToken ct)
    {
        var result = await externalStandardApi.SearchStandardsAsync(
            name, 
            id, 
            status, 
            folderOid, 
            substrateOid, 
            cieL, 
            cieA, 
            cieB, 
            deltaE, 
            deltaE00, 
            creationDateStart, 
            creationDateEnd, 
            modificationDateStart, 
            modificationDateEnd, 
            customPropertyString,
            pageSize,
            pageNumber);
        // Only Oid, Name and Id survive; the color values, deltas, spectra and dates in each hit
        // are discarded.
        return [.. result.Select(i => new StandardSearchDpo(
                                               oid: i.Oid,
                                               name: i.Name,
                                               id: i.Id
                                               ))];
    }

    /// <summary>
    /// Returns one entry for each distinct requested recipe Oid, including recipes the backend did
    /// not return and recipes that lack a standard sample.
    /// </summary>
    public async Task<IDictionary<Guid, Guid>> ResolveRecipesToStandardsAsync(IEnumerable<Guid> recipeOids, CancellationToken ct)
    {
        var recipeOidsArray = recipeOids.ToArray();
        var result = new Dictionary<Guid, Guid>();

        if(recipeOidsArray.Length == 0)
        {
            return result;
        }

        if(logger.IsEnabled(LogLevel.Debug))
        {
            logger.LogDebug("Resolving {count} recipe OIDs to standard OIDs", recipeOidsArray.Length);
        }

        // All Oids go to the backend in one call. Results are matched back to inputs below, so the
        // order the backend returns them in does not matter.
        var recipeResults = await externalStandardApi.GetRecipesByIdsAsync(recipeOidsArray);

        // For each requested recipe OID, find the corresponding result and map it
        // If a recipe is not found or has no StandardSampleOid, it is mapped to Guid.Empty
        foreach(var recipeOid in recipeOidsArray)
        {
            // Performs a linear search for each requested Oid. For example, inputs A and B where
            // only A comes back, carrying standard S, give A mapped to S and B mapped to the
            // fallback value.
            var recipeResult = recipeResults.FirstOrDefault(r => r.Oid == recipeOid);
            // Indexer assignment overwrites, so a recipe Oid listed twice in the input ends up as
            // a single key.
            result[recipeOid] = recipeResult?.StandardSampleOid ?? Guid.Empty;

            if(logger.IsEnabled(LogLevel.Debug))
            {
                // Null here covers both a missing recipe and a recipe without a standard sample,
                // and the log line does not tell them apart.
                if(recipeResult?.StandardSampleOid != null)
                {
                    logger.LogDebug("Resolved recipe OID {recipeOid} to standard OID {standardOid}",
                        recipeOid, recipeResult.StandardSampleOid.Value);
                }
                else
                {
                    logger.LogDebug("Recipe OID {recipeOid} has no StandardSampleOid or was not found", recipeOid);
                }
            }
        }

        return result;
    }
}
