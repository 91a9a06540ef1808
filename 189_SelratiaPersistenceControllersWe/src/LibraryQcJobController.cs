/*
 * Returns the QC jobs held in one library folder. POST api/LibraryQcJob takes a body carrying
 * FolderOid, which is passed straight to the EF6 repository, and the repository's task is returned
 * unawaited.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/LibraryQcJob")]
public class LibraryQcJobController : ControllerBase
{
    private const string BaseRoute = "LibraryQcJob";

    private readonly LibraryQcJobEf6Repository libraryQcJobEf6Repository;

    public LibraryQcJobController(LibraryQcJobEf6Repository libraryQcJobEf6Repository)
    {
        this.libraryQcJobEf6Repository = libraryQcJobEf6Repository;
    }

    /// <summary>
    /// No LoadSaveHandlersDisabledContext is opened here. The request's cancellation token is
    /// forwarded to the repository.
    /// </summary>
    [HttpPost]
    public Task<IReadOnlyCollection<LibraryQcJobDto>> Post(
        [FromBody] LibraryQcJobFolderRequestDto libraryQcJobFolderRequestDto,
        CancellationToken ct = default)
        => libraryQcJobEf6Repository.GetQcJobsByFolderAsync(libraryQcJobFolderRequestDto.FolderOid, ct);
}
