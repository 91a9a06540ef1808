/*
 * Translates a SearchRequest into a SearchFilter, runs one paged query through
 * IUniversalSearchRepository, and maps each returned UniversalSearch row into a SearchResult. The
 * request's three type flags become a set of discriminator strings in the filter. On the way back,
 * GetEnum turns each row's discriminator into a SearchResultTypeEnum by matching the same three
 * strings, so both spellings must stay in step.
 */
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Domain.Search;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Selratia.Framework.Architecture;

namespace Selratia.BrandAndDesign.Backend.Services;

public class SearchService
{
	private readonly IUniversalSearchRepository universalSearchRepository;

	public SearchService(IUniversalSearchRepository universalSearchRepository)
	{
		this.universalSearchRepository = universalSearchRepository;
	}

	public async Task<List<SearchResult>> SearchAsync(SearchRequest searchRequest, CancellationToken ct = default)
	{
		const string methodName = "SearchAsync";
		// A null request fails here through Check, before any field is read.
		Check.ArgumentNullCheck(searchRequest, nameof(searchRequest), methodName);

		// 1. Discriminator bauen
		bool includeBrand = searchRequest.SearchBrand;
		bool includeSubBrand = searchRequest.SearchSubBrand;
		bool includeBrandItem = searchRequest.SearchBrandItem;
		string? name = searchRequest.Name;
		string? id = searchRequest.Id;
		double? cieL = searchRequest.CieL;
		double? cieA = searchRequest.CieA;
		double? cieB = searchRequest.CieB;
		double? deltaE = searchRequest.DeltaE;
		double? deltaE00 = searchRequest.DeltaE00;
		string? status = searchRequest.Status;
		Guid? folderOid = searchRequest.FolderOid;
		string? standardName = searchRequest.StandardName;
		string? standardId = searchRequest.StandardId;
		string? description = searchRequest.Description;
		Guid? brandItemOid = searchRequest.BrandItemOid;
		Guid? brandOid = searchRequest.BrandOid;
		Guid? groupOid = searchRequest.GroupOid;
		DateTime? creationDateAfter = searchRequest.CreationDateAfter;
		DateTime? creationDateBefore = searchRequest.CreationDateBefore;
		DateTime? modificationDateAfter = searchRequest.ModificationDateAfter;
		DateTime? modificationDateBefore = searchRequest.ModificationDateBefore;
		Dictionary<string, string>? customProperties = searchRequest.SearchCustomProperties;
		// Missing paging values fall back to 50 per page and page 1. For example, a request with
		// only PageNumber = 3 fetches the third page of 50 rows.
		int pageSize = searchRequest.PageSize ?? 50;
		int pageNumber = searchRequest.PageNumber ?? 1;
		bool quickSearch = searchRequest.QuickSearch;
		Dictionary<string, string> orderBy = searchRequest.OrderBy;

		// Because this is a set, each type appears at most once, and with all three flags false
		// the filter carries an empty set.
		var discriminators = new HashSet<string>();

		if (includeBrand)
		{
			discriminators.Add("Brand");
		}

		if (includeSubBrand)
		{
			discriminators.Add("SubBrand");
		}

		if (includeBrandItem)
		{
			discriminators.Add("BrandItem");
		}

		// 2. Filter zusammenstellen
		var searchFilter = new SearchFilter
		{
				QuickSearch = quickSearch,
				Name = name,
				Description = description,
				Id = id,
				CieL = cieL,
				CieA = cieA,
				CieB = cieB,
				DeltaE = deltaE,
				DeltaE00 = deltaE00,
				Discriminators = discriminators,
				StandardName = standardName,
				StandardId = standardId,
				Status = status,
				FolderOid = folderOid,
				BrandItemOid = brandItemOid,
				BrandOid = brandOid,
				GroupOid = groupOid,
				CreationDateAfter = creationDateAfter,
				CreationDateBefore = creationDateBefore,
				ModificationDateAfter = modificationDateAfter,
				ModificationDateBefore = modificationDateBefore,
				CustomProperties = customProperties,
				OrderBy = orderBy
		};

		// 3. Suche
		var result = await universalSearchRepository.FindAllPagedFilteredAsync(pageSize, pageNumber, searchFilter, ct);

		// Rows are mapped in the order the repository returns them, so sorting and paging come
		// from the repository alone.
		return result.Select(Map).ToList();
	}

	/// <summary>
	/// A missing FolderOid becomes Guid.Empty, while ParentBrandOid and PropertyData pass through
	/// as they are. Status is parsed through StatusExtensions.Parse. The discriminator goes through
	/// GetEnum, so a single row with an unknown discriminator aborts the whole search.
	/// </summary>
	private static SearchResult Map(UniversalSearch i)
	{
		SearchResultTypeEnum searchResultType = GetEnum(i.Discriminator);
		Guid oid = i.Oid;
		var searchResultTypeEnum = searchResultType;
		string name = i.Name;
		string id = i.Id;
		var status = StatusExtensions.Parse(i.Status);
		var shortForParentObject = i.ParentBrandOid;
		Guid shortForFolderObject = i.FolderOid ?? Guid.Empty;

		var customJsonObject = i.PropertyData;

		return new SearchResult(oid, searchResultTypeEnum, name, id, status, shortForParentObject,
		                        shortForFolderObject,
		                        i.CreatedAt, i.ModifiedAt, customJsonObject);
	}

	/// <summary>
	/// The switch accepts only the exact, case-sensitive strings Brand, SubBrand and BrandItem. Any
	/// other value, for example "brand", throws ArgumentOutOfRangeException with the discriminator
	/// as its parameter name.
	/// </summary>
	private static SearchResultTypeEnum GetEnum(string discriminator)
	{
		return discriminator switch
		{
				"Brand" => SearchResultTypeEnum.Brand,
				"SubBrand" => SearchResultTypeEnum.SubBrand,
				"BrandItem" => SearchResultTypeEnum.BrandItem,
				_ => throw new ArgumentOutOfRangeException(discriminator)
		};
	}
}
