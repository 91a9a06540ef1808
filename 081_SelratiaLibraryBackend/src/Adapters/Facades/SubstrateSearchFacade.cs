/*
 * Sits between callers and the substrate repository. It turns search arguments into
 * SubstrateSearchParameters, passes them to ISubstrateSearchRepository, and maps the result types
 * to DTOs. Detail lookups add the default illuminant and observer from IStatusRepository, or fixed
 * constants when those are null. A separate helper asks ICieLabService for a CIE L*a*b* bounding
 * box around a colour. The only state is the three injected services.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.UseCases;

namespace Selratia.Library.Backend.Adapters.Facades;

public class SubstrateSearchFacade(
	ISubstrateSearchRepository searchRepository,
	IStatusRepository statusRepository,
	ICieLabService cieLabService)
{
	/// <summary>
	/// Materializes the mapped rows eagerly, in the order the repository returns them.
	/// </summary>
	public async Task<List<SubstrateLibraryResultDto>> GetByFolderAsync(Guid folderOid, CancellationToken ct) =>
		(await searchRepository.GetByFolderAsync(folderOid, ct))
			.Select(MapLibraryResult)
			.ToList();

	private SubstrateLibraryResultDto MapLibraryResult(SubstrateLibraryResult substrate) => new()
	{
		Oid               = substrate.Oid,
		L                 = substrate.L,
		A                 = substrate.A,
		B                 = substrate.B,
		C                 = substrate.C,
		H                 = substrate.H,
		Name              = substrate.Name,
		ColorPreview      = substrate.ColorPreview,
		CreationDate      = substrate.CreationDate,
		ModificationDate  = substrate.ModificationDate,
		FolderOid         = substrate.FolderOid,
		Id                = substrate.Id,
		SampleTypeEnum    = substrate.SampleTypeEnum,
		StatusEnum        = substrate.StatusEnum,
		Properties        = substrate.Properties?.Select(MapProperty).ToList(),
	};

	private static PropertyResultDto MapProperty(Entities.Results.PropertyResult property) => new()
	{
		PropertyTypeId  = property.PropertyTypeId,
		PropertyValue   = property.PropertyValue,
	};


	public Task<PagedList<SubstrateSearchResult>> SearchAsync(
		string? name,
		string? id,
		Abstractions.Enums.LifeCycleStatusEnum? status,
		string? customPropertyString,
		int pageSize,
		int pageNumber,
		bool includeSpectra = false)
	{
		// The raw custom-property string is parsed first, so parsing happens before any repository
		// call.
		var customProperties = CustomPropertiesStringParser.Parse(customPropertyString);

		// This search sets folder, date bounds and sorting to null and never restricts results to
		// substrates with a spectrum.
		var parameters = new SubstrateSearchParameters(
			name: name,
			id: id,
			status: (int?)status,
			folderOid: null,
			creationDateStart: null,
			creationDateEnd: null,
			modificationDateStart: null,
			modificationDateEnd: null,
			customProperties: customProperties,
			pageSize: pageSize,
			pageNumber: pageNumber,
			sortingKey: null,
			sortDescending: false,
			onlyWithSpectrum: false,
			includeSpectra: includeSpectra);

		// Hands back the repository's PagedList as it is, with no DTO mapping, unlike
		// SearchWithoutDEsAsync.
		return searchRepository.SearchSubstratesAsync(parameters);
	}

	public async Task<SubstrateListDto> SearchWithoutDEsAsync(
		string? name,
		Guid? folderOid,
		int pageSize,
		int pageNumber,
		string? sortingKey,
		bool? sortDescending,
		bool onlyWithSpectrum,
		bool includeSpectra)
	{
		// Applies no id, status or custom-property filter, but lets the caller choose folder,
		// sorting, and whether to require or include spectra.
		var parameters = new SubstrateSearchParameters(
			name: name,
			id: null,
			status: null,
			folderOid: folderOid,
			creationDateStart: null,
			creationDateEnd: null,
			modificationDateStart: null,
			modificationDateEnd: null,
			customProperties: [],
			pageSize: pageSize,
			pageNumber: pageNumber,
			sortingKey: sortingKey,
			sortDescending: sortDescending,
			onlyWithSpectrum: onlyWithSpectrum,
			includeSpectra: includeSpectra);

		var pagedEntities = await searchRepository.SearchSubstratesAsync(parameters);
		// TotalCount comes from the paged result, while PageNumber and PageSize echo the caller's
		// arguments unchanged.
		return new SubstrateListDto
		{
			Results    = pagedEntities.Select(i => i.ToDto()).ToList(),
			TotalCount = pagedEntities.TotalCount,
			PageNumber = pageNumber,
			PageSize   = pageSize
		};
	}

	/// <summary>
	/// Returns null unless L*, a* and b* are all present and at least one tolerance is given.
	/// </summary>
	public CieLabBoundingBox? GetCieLabBoundariesFromProperties(
		double? cieL,
		double? cieA,
		double? cieB,
		double? deltaE,
		double? deltaE00)
	{
		if (!cieL.HasValue || !cieA.HasValue || !cieB.HasValue)
		{
			return null;
		}

		// Plain Delta E takes precedence when both tolerances are set and is passed unchanged,
		// e.g. 2 stays 2.
		if (deltaE.HasValue)
		{
			return cieLabService.GetCieLabBoundingBoxDeltaE(cieL.Value, cieA.Value, cieB.Value, deltaE.Value);
		}

		// Example: a Delta E 2000 tolerance of 1.5 reaches the service as 21.
		if (deltaE00.HasValue)
		{
			// CIEDE2000 shrinks the Lab differences of saturated colours, by up to about 13 times
			// for a* and b* within +-128, so the box reaches 14 times the tolerance.
			return cieLabService.GetCieLabBoundingBoxDeltaE(cieL.Value, cieA.Value, cieB.Value, deltaE00.Value * 14);
		}

		return null;
	}

	/// <summary>
	/// Returns null when the repository finds nothing for the oid; otherwise maps the record and
	/// stamps illuminant and observer on it.
	/// </summary>
	public async Task<SubstrateDetailDto?> GetDetailsAsync(Guid oid)
	{
		var details = await searchRepository.GetDetailsAsync(oid);
		if (details is null)
		{
			return null;
		}

		SubstrateDetailDto substrateDetailDto = MapDetail(details);
		return AddIlluminantObserver(substrateDetailDto);
	}

	/// <summary>
	/// The output follows the repository's order and length, so oids it does not return have no
	/// entry.
	/// </summary>
	public async Task<IList<SubstrateDetailDto>> GetDetailsAsync(IList<Guid> oids)
	{
		var details = await searchRepository.GetDetailsAsync(oids);
		var detailsDto = new List<SubstrateDetailDto>();
		foreach (var detail in details)
		{
			SubstrateDetailDto substrateDetailDto = MapDetail(detail);
			detailsDto.Add(AddIlluminantObserver(substrateDetailDto));
		}

		return detailsDto;
	}

	/// <summary>
	/// Overwrites Illuminant and Observer on the given DTO and returns that same instance. Both
	/// defaults are fetched on every call, so a batch of n details makes 2n repository calls.
	/// </summary>
	private SubstrateDetailDto AddIlluminantObserver(SubstrateDetailDto substrate)
	{
		substrate.Illuminant = statusRepository.GetDefaultIlluminant() ?? Constants.DefaultIlluminantValue;
		substrate.Observer   = statusRepository.GetDefaultObserver() ?? Constants.DefaultObserverValue;
		return substrate;
	}

	/// <summary>
	/// Copies fields one to one. Spectrum is null when Measurements is null; otherwise
	/// SpectrumMap.DetailsToDto builds it.
	/// </summary>
	private static SubstrateDetailDto MapDetail(SubstrateDetail substrate) => new()
	{
		Oid = substrate.Oid,
		Name = substrate.Name,
		Id = substrate.Id,
		ColorPreview = substrate.ColorPreview,
		CreationDate = substrate.CreationDate,
		ModificationDate = substrate.ModificationDate,
		CieL = substrate.CieL,
		CieA = substrate.CieA,
		CieB = substrate.CieB,
		CieC = substrate.CieC,
		CieH = substrate.CieH,
		Spectrum = substrate.Measurements == null 
			? null 
			: SpectrumMap.DetailsToDto(substrate.Measurements),
	};
}
