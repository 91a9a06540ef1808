/*
 * Lists the standards stored in one library folder. POST api/LibraryStandard reads FolderOid from
 * the body and returns what the EF6 repository yields for it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.Standards;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/LibraryStandard")]
public class LibraryStandardController : ControllerBase
{
    private const string BaseRoute = "LibraryStandard";

    private readonly LibraryStandardEf6Repository libraryStandardEf6Repository;

    public LibraryStandardController(LibraryStandardEf6Repository libraryStandardEf6Repository)
    {
        this.libraryStandardEf6Repository = libraryStandardEf6Repository;
    }

    /// <summary>
    /// Expression-bodied and not async, so the repository's task is returned as is, with the
    /// cancellation token forwarded.
    /// </summary>
    [HttpPost]
    public Task<IReadOnlyCollection<LibraryStandardDto>> Post(
        [FromBody] LibraryStandardFolderRequestDto libraryStandardFolderRequestDto,
        CancellationToken ct = default)
        => libraryStandardEf6Repository.GetStandardsByFolderAsync(libraryStandardFolderRequestDto.FolderOid, ct);
}
