/*
 * Exposes read-only queries over the color quality library through an EF6-backed repository, all
 * as POST actions under api/LibraryColorQuality with a JSON body. The base route lists the entries
 * in one folder, Templates runs a paged, sorted name search, and Search runs a paged search by
 * name and modification date range. Each action maps its request DTO onto repository arguments and
 * returns the repository's task directly. None of them opens a LoadSaveHandlersDisabledContext as
 * the entity controllers do.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.Search;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/LibraryColorQuality")]
public class LibraryColorQualityController : ControllerBase
{
    private const string BaseRoute = "LibraryColorQuality";

    private readonly LibraryColorQualityEf6Repository libraryColorQualityEf6Repository;

    public LibraryColorQualityController(LibraryColorQualityEf6Repository libraryColorQualityEf6Repository)
    {
        this.libraryColorQualityEf6Repository = libraryColorQualityEf6Repository;
    }

    /// <summary>
    /// Only FolderOid is read from the body and passed on, together with the cancellation token.
    /// </summary>
    [HttpPost]
    public Task<IReadOnlyCollection<LibraryColorQualityDto>> PostByFolder(
        [FromBody] LibraryColorQualityFolderRequestDto libraryColorQualityFolderRequestDto,
        CancellationToken ct = default)
        => libraryColorQualityEf6Repository
            .GetColorQualityByFolderAsync(libraryColorQualityFolderRequestDto.FolderOid, ct);

    [HttpPost("Templates")]
    public Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> PostTemplates(
        [FromBody] LibraryColorQualityTemplatesRequestDto libraryColorQualityTemplatesRequestDto,
        CancellationToken ct = default)
        => libraryColorQualityEf6Repository.GetColorQualityTemplatesByNameContainsAsync(
            libraryColorQualityTemplatesRequestDto.SearchTerm,
            libraryColorQualityTemplatesRequestDto.PageSize,
            libraryColorQualityTemplatesRequestDto.PageNumber,
            libraryColorQualityTemplatesRequestDto.SortKey,
            libraryColorQualityTemplatesRequestDto.SortDirection);

    /// <summary>
    /// Packs the name, the start and end of the modification date window, the page size and the
    /// page number into a LibraryColorQualitySearch, in that constructor order.
    /// </summary>
    [HttpPost("Search")]
    public Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> Search(
        [FromBody] LibraryColorQualitySearchRequestDto libraryColorQualitySearchRequestDto,
        CancellationToken ct = default)
        => libraryColorQualityEf6Repository.SearchColorQualityJobsAsync(
            new LibraryColorQualitySearch(
                libraryColorQualitySearchRequestDto.Name,
                libraryColorQualitySearchRequestDto.ModificationDateStart,
                libraryColorQualitySearchRequestDto.ModificationDateEnd,
                libraryColorQualitySearchRequestDto.PageSize,
                libraryColorQualitySearchRequestDto.PageNumber), ct);
}
