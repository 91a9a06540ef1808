/*
 * Turns colour-standard library queries into DTOs for callers, sitting between the repositories,
 * the CIELAB service and the Specify standard service. Folder listings and name or folder searches
 * go straight to the search repository and are mapped row by row. A colour search with a CIELAB
 * target first becomes a Lab bounding box that the repository uses to narrow candidates. The
 * returned page then gets DeltaE or DeltaE00 values from the CIELAB service and is filtered and
 * sorted by that distance before mapping. Detail lookups fetch standards through the standard
 * service and stamp each one with the default illuminant and observer from the status repository.
 */
using System.Runtime.InteropServices;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.UseCases;
using Selratia.Specify.Application.Services.Interfaces;

namespace Selratia.Library.Backend.Adapters.Facades;

public class StandardSearchFacade
{
    /// <summary>
    /// Supplies both the unpaged folder listing and the paged, filtered searches.
    /// </summary>
    private readonly IStandardSearchRepository searchRepository;
    /// <summary>
    /// Read only in GetDetailsAsync, for the default illuminant and observer.
    /// </summary>
    private readonly IStatusRepository statusRepository;
    /// <summary>
    /// Builds the Lab bounding box and computes DeltaE and DeltaE00 for colour searches.
    /// </summary>
    private readonly ICieLabService cieLabService;
    /// <summary>
    /// Source of full standard details, which are mapped from the Specify DTO types into this
    /// library's DTOs.
    /// </summary>
    private readonly IStandardService standardService;

    public StandardSearchFacade(
        IStandardSearchRepository searchRepository,
        IStatusRepository statusRepository,
        ICieLabService cieLabService,
        IStandardService standardService)
    {
        this.searchRepository = searchRepository;
        this.statusRepository = statusRepository;
        this.cieLabService = cieLabService;
        this.standardService = standardService;
    }

    /// <summary>
    /// Returns every standard the repository gives for the folder, unpaged and in the repository's
    /// order.
    /// </summary>
    public async Task<List<StandardLibraryResultDto>> GetByFolderAsync(Guid folderOid, CancellationToken ct)
    {
        var query = await searchRepository.GetByFolderAsync(folderOid, ct);
        
        return query.Select(MapLibraryResult).ToList();
    }

    /// <summary>
    /// Copies field by field; a null Properties collection stays null rather than becoming an empty
    /// list.
    /// </summary>
    private StandardLibraryResultDto MapLibraryResult(Adapters.Entities.Results.StandardLibraryResult standard)
    {
        return new StandardLibraryResultDto
        {
            Oid = standard.Oid,
            L = standard.L,
            A = standard.A,
            B = standard.B,
            C = standard.C,
            H = standard.H,
            Contrast = standard.Contrast,
            Name = standard.Name,
            Memo = standard.Memo,
            ColorPreview = standard.ColorPreview,
            CreationDate = standard.CreationDate,
            ModificationDate = standard.ModificationDate,
            FolderOid = standard.FolderOid,
            Id = standard.Id,
            SampleTypeEnum = standard.SampleTypeEnum,
            StatusEnum = standard.StatusEnum,
            Properties = standard.Properties?.Select(MapProperty).ToList()
        };
    }

    private PropertyResultDto MapProperty(PropertyResult property)
    {
        return new PropertyResultDto
        {
            PropertyTypeId = property.PropertyTypeId,
            PropertyValue = property.PropertyValue
        };
    }
    
    /// <summary>
    /// Without a complete L, a, b target and a tolerance, the repository page is mapped as it
    /// comes. Otherwise results are first narrowed to the Lab box, then measured, filtered and
    /// sorted by colour distance.
    /// </summary>
    public async Task<List<StandardSearchResultDto>> SearchAsync(
        string? name,
        string? id,
        Abstractions.Enums.LifeCycleStatusEnum? status,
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
        string customPropertyString,
        int pageSize,
        int pageNumber,
        bool includeSpectra = false)
    {
        // The parsed custom property filters travel to the repository with the other criteria.
        var customProperties = CustomPropertiesStringParser.Parse(customPropertyString);
        var labBoundaries = GetCieLabBoundariesFromProperties(cieL, cieA, cieB, deltaE, deltaE00);

        // No sorting key or direction is passed and the spectrum-only flag is false; the status
        // enum travels as its integer value.
        var parameters = new StandardSearchParameters(
            name,
            id,
            status is null ? null : (int)status,
            folderOid,
            substrateOid,
            labBoundaries,
            creationDateStart,
            creationDateEnd,
            modificationDateStart,
            modificationDateEnd,
            customProperties,
            pageNumber,
            pageSize,
            null,
            null,
            false,
            includeSpectra);

        var result = await searchRepository.SearchStandardsAsync(parameters);

        // A null box means no distance was requested, because the box is built only when L, a, b
        // and a tolerance are all present.
        return labBoundaries == null
            ? result.Select(i => i.ToDto()).ToList()
            : await CalculateDeltasAndSortAsync(result, cieL, cieA, cieB, deltaE, deltaE00, pageNumber, pageSize);
    }
    
    /// <summary>
    /// Plain listing search with caller-chosen sorting and no colour, date or custom property
    /// criteria, the last shown by the empty collection. TotalCount comes from the repository's
    /// page, unlike the colour search, whose count is rebuilt from the filtered entries.
    /// </summary>
    public async Task<StandardListDto> SearchWithoutDEsAsync(
        string? name,
        Guid? folderOid,
        int pageSize,
        int pageNumber,
        string? sortingKey,
        bool? sortDescending,
        bool onlyWithSpectrum,
        bool includeSpectra)
    {
        var searchParameters = new StandardSearchParameters(
            name,
            null,
            null,
            folderOid,
            null,
            null,
            null,
            null,
            null,
            null,
            [],
            pageNumber,
            pageSize,
            sortingKey,
            sortDescending,
            onlyWithSpectrum,
            includeSpectra);
        
        var result = await searchRepository.SearchStandardsAsync(searchParameters);

        return new StandardListDto
        {
            Results = result.Select(i => i.ToDto()).ToList(),
            TotalCount = result.TotalCount,
            PageNumber = pageNumber,
            PageSize = pageSize
        };
    }

    /// <summary>
    /// Works synchronously on the fetched page and wraps the outcome in a completed task.
    /// </summary>
    private Task<List<StandardSearchResultDto>> CalculateDeltasAndSortAsync(
        PagedList<StandardSearchResult> results,
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00,
        int pageNumber,
        int pageSize)
    {
        // Weights kL, kC and kH of 1 are the CIEDE2000 reference values. The D65Ten illuminant and
        // observer is fixed here rather than read from the status repository defaults used in
        // GetDetailsAsync.
        CalculateDeltaEDeltaE00(results, cieL, cieA, cieB, deltaE, deltaE00, 1, 1, 1, Compute.Abstractions.Enums.IlluminantObserverEnum.D65Ten);

        return Task.FromResult(SortByDeltaE(results, cieL, cieA, cieB, deltaE, deltaE00, pageNumber, pageSize)
            .Select(i => i.ToDto())
            .ToList());
    }

    /// <summary>
    /// Returns null when any of L, a or b is missing or neither tolerance is set, which SearchAsync
    /// treats as no colour search.
    /// </summary>
    public CieLabBoundingBox? GetCieLabBoundariesFromProperties(
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00)
    {
        if (cieL is null || cieA is null || cieB is null)
        {
            return null;
        }

        // DeltaE takes precedence when both tolerances are given, and the box is always built
        // through the DeltaE method, for a DeltaE00 value with the widened half-size below.
        if (deltaE.HasValue)
        {
            return cieLabService.GetCieLabBoundingBoxDeltaE(cieL.Value, cieA.Value, cieB.Value, deltaE.Value);
        }

        if (deltaE00.HasValue)
        {
            // CIEDE2000 shrinks the Lab differences of saturated colours, by up to about 13 times
            // for a* and b* within +-128, so the box reaches 14 times the tolerance; the distance
            // pass then keeps only results within DeltaE00.
            return cieLabService.GetCieLabBoundingBoxDeltaE(cieL.Value, cieA.Value, cieB.Value, deltaE00.Value * 14);
        }

        return null;
    }

    /// <summary>
    /// Hands the page to the CIELAB service together with the target and tolerances; SortByDeltaE
    /// then reads DeltaE and DeltaE00 from the same result objects. Because [Optional] has no
    /// default value, omitted weights and an omitted illuminant arrive as null.
    /// </summary>
    private void CalculateDeltaEDeltaE00(
        PagedList<StandardSearchResult> result,
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00,
        [Optional] double? kL,
        [Optional] double? kC,
        [Optional] double? kH,
        [Optional] Compute.Abstractions.Enums.IlluminantObserverEnum? illuminantObserverEnum)
    {
        // Without a full target or any tolerance, nothing is measured.
        if (cieL is null || cieA is null || cieB is null || (deltaE is null && deltaE00 is null))
        {
            return;
        }

        cieLabService.Calculate(result, cieL.Value, cieA.Value, cieB.Value, deltaE, deltaE00, illuminantObserverEnum, kL,
            kC, kH);
    }

    /// <summary>
    /// Keeps only results strictly below the tolerance and orders them nearest first. When both
    /// tolerances are given, DeltaE wins, matching the box built in
    /// GetCieLabBoundariesFromProperties. Example: a tolerance of 2 with results at 0.5, 2.0 and
    /// 1.2 keeps 0.5 and then 1.2, and drops 2.0.
    /// </summary>
    private static PagedList<StandardSearchResult> SortByDeltaE(
        PagedList<StandardSearchResult> result,
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00,
        int pageNumber,
        int pageSize)
    {
        if (cieL is null || cieA is null || cieB is null)
        {
            return result;
        }

        if (deltaE.HasValue)
        {
            var list = result.Where(i => i.DeltaE < deltaE)
                .OrderBy(static i => i.DeltaE).ToList();

            // The new page's total is the count of entries kept from the fetched page, not the
            // repository's total.
            return new PagedList<StandardSearchResult>(list, list.Count, pageNumber, pageSize);
        }

        if (deltaE00.HasValue)
        {
            var list = result.Where(i => i.DeltaE00 < deltaE00)
                .OrderBy(static i => i.DeltaE00).ToList();

            return new PagedList<StandardSearchResult>(list, list.Count, pageNumber, pageSize);
        }

        // Reached only when both tolerances are null. SearchAsync never gets here, because its
        // box, and so this call, needs one of them.
        throw new ArgumentException("DeltaE or DeltaE00 has to have value.");
    }

    /// <summary>
    /// Returns null when the service gives back no detail for the oid.
    /// </summary>
    public async Task<StandardDetailDto?> GetDetailsAsync(Guid oid)
    {
        return (await GetDetailsAsync([oid])).FirstOrDefault();
    }

    /// <summary>
    /// Output follows the service's order and count, which need not match the requested oids; the
    /// list is only presized to oids.Count.
    /// </summary>
    public async Task<IList<StandardDetailDto>> GetDetailsAsync(IList<Guid> oids)
    {
        var result = await standardService.GetStandardsDetails(oids);

        var list = new List<StandardDetailDto>(oids.Count);
        // Defaults are read once per call and applied to every standard; a null from the
        // repository falls back to the library constants.
        var illuminant = statusRepository.GetDefaultIlluminant() ?? Constants.DefaultIlluminantValue;
        var observer = statusRepository.GetDefaultObserver() ?? Constants.DefaultObserverValue;

        foreach (var standard in result)
        {
            list.Add(MapStandardDetail(standard, illuminant, observer));
        }

        return list;
    }

    /// <summary>
    /// Substrate and Spectrum stay null when absent. Tolerances is mapped unconditionally, while a
    /// null custom property list stays null.
    /// </summary>
    private static StandardDetailDto MapStandardDetail(
        Specify.Application.Dtos.StandardDetailDto standard, string illuminant, int observer)
    {
        return new StandardDetailDto
        {
            Oid = standard.Oid,
            Name = standard.Name,
            Id = standard.Id,
            CieL = standard.CieL,
            CieA = standard.CieA,
            CieB = standard.CieB,
            CieC = standard.CieC,
            CieH = standard.CieH,
            Illuminant = illuminant,
            Observer = observer,
            Contrast = standard.Contrast,
            ColorPreview = standard.ColorPreview,
            CreationDate = standard.CreationDate,
            ModificationDate = standard.ModificationDate,
            Substrate = standard.Substrate is null ? null : MapSubstrate(standard.Substrate),
            FulltoneSampleOid = standard.FulltoneSampleOid,
            BreakdownLevel = standard.BreakdownLevel,
            Spectrum = standard.Spectrum is null ? null : MapSpectrum(standard.Spectrum),
            Tolerances = MapTolerances(standard.Tolerances),
            CustomProperties = MapCustomProperties(standard.CustomProperties)
        };
    }

    private static SubstrateDetailDto MapSubstrate(Specify.Application.Dtos.SubstrateDetailDto substrate)
    {
        return new SubstrateDetailDto
        {
            Oid = substrate.Oid,
            Id = substrate.Id,
            Name = substrate.Name,
            ColorPreview = substrate.ColorPreview,
            CreationDate = substrate.CreationDate,
            ModificationDate = substrate.ModificationDate,
        };
    }

    /// <summary>
    /// Copies each measurement; a missing SpecularType becomes the text "NA".
    /// </summary>
    private static List<SpectrumDto> MapSpectrum(List<Specify.Application.Dtos.SpectrumDto> spectrums)
    {
        var list = new List<SpectrumDto>(spectrums.Count);
        foreach (var spectrum in spectrums)
        {
            list.Add(new SpectrumDto
            {
                Oid = spectrum.Oid,
                OverWhiteSpectrum = spectrum.OverWhiteSpectrum,
                OverBlackSpectrum = spectrum.OverBlackSpectrum,
                GeometryType = spectrum.GeometryType,
                SpecularType = spectrum.SpecularType ?? "NA",
                InstrumentType = spectrum.InstrumentType,
                Aperture = spectrum.Aperture,
                Mode = spectrum.Mode,
                FilterType = spectrum.FilterType,
                BandpassCorrectedState = spectrum.BandpassCorrectedState
            });
        }

        return list;
    }

    /// <summary>
    /// Passes the bounds positionally to the DTO constructor, from lower outer through to upper
    /// outer.
    /// </summary>
    private static List<ToleranceDto> MapTolerances(List<Specify.Application.Dtos.ToleranceDto> tolerances)
    {
        var list = new List<ToleranceDto>(tolerances.Count);
        foreach (var tolerance in tolerances)
        {
            list.Add(new ToleranceDto(
                tolerance.ToleranceTypeOid,
                tolerance.IlluminantObserver,
                tolerance.LowerOuterTolerance,
                tolerance.LowerInnerTolerance,
                tolerance.UpperInnerTolerance,
                tolerance.UpperOuterTolerance));
        }
        
        return list;
    }

    /// <summary>
    /// A null source list gives null, not an empty list.
    /// </summary>
    private static List<CustomPropertyDto>? MapCustomProperties(
        List<Specify.Application.Dtos.CustomPropertyDto>? customProperties)
    {
        return customProperties?.Select(static c => new CustomPropertyDto
        {
            Oid = c.Oid,
            DisplayName = c.DisplayName,
            DisplayValue = c.DisplayValue,
            PropertyTypeId = c.PropertyTypeId
        }).ToList();
    }
}
