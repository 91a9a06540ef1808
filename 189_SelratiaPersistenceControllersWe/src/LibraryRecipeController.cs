/*
 * Serves the recipe library from an EF6 repository under api/LibraryRecipe. Two POST actions take
 * the same folder request body and return either the folder's recipes or their calculation
 * parameters. A GET action returns a warning string about long result codes. Every action hands
 * the repository's task back unawaited.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/LibraryRecipe")]
public class LibraryRecipeController : ControllerBase
{
    private const string BaseRoute = "LibraryRecipe";

    private readonly LibraryRecipeEf6Repository libraryRecipeEf6Repository;

    public LibraryRecipeController(LibraryRecipeEf6Repository libraryRecipeEf6Repository)
    {
        this.libraryRecipeEf6Repository = libraryRecipeEf6Repository;
    }

    [HttpPost]
    public Task<IReadOnlyCollection<LibraryRecipeDto>> Post(
        [FromBody] LibraryRecipeFolderRequestDto libraryRecipeFolderRequestDto,
        CancellationToken ct = default)
        => libraryRecipeEf6Repository.GetRecipeByFolderAsync(libraryRecipeFolderRequestDto.FolderOid, ct);

    /// <summary>
    /// Takes the same body as Post, but the result is a dictionary keyed by Guid, so callers look
    /// up parameters by key rather than by position.
    /// </summary>
    [HttpPost("CalculationParameters")]
    public Task<IReadOnlyDictionary<Guid, LibraryRecipeCalculationParametersDto>> PostCalculationParameters(
        [FromBody] LibraryRecipeFolderRequestDto libraryRecipeFolderRequestDto,
        CancellationToken ct = default)
        => libraryRecipeEf6Repository.GetCalculationParametersByFolderAsync(libraryRecipeFolderRequestDto.FolderOid, ct);

    [HttpGet("LongResultCodeWarning")]
    public Task<string> GetLongResultCodeWarning(CancellationToken ct = default)
        => libraryRecipeEf6Repository.GetLongResultCodeWarningAsync(ct);
}
