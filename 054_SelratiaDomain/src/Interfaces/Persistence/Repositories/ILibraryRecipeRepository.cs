using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbModelFragments.Folder;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Reads recipe summaries for one library folder, plus the calculation parameters that go with
/// them.
/// </summary>
public interface ILibraryRecipeRepository
{
    /// <summary>
    /// Returns one summary row for each recipe in the folder.
    /// </summary>
    Task<IReadOnlyCollection<LibraryRecipeDto>> GetRecipeByFolderAsync(Guid folderOid,
        CancellationToken ct = default);

    /// <summary>
    /// Calculation parameters for the folder's recipes, keyed by Guid. Because it is a dictionary,
    /// each key appears at most once.
    /// </summary>
    Task<IReadOnlyDictionary<Guid, LibraryRecipeCalculationParametersDto>> GetCalculationParametersByFolderAsync(
        Guid folderOid,
        CancellationToken ct = default);

    /// <summary>
    /// Gets the long result code warning language key if long result calculation name space is present
    /// </summary>
    Task<string?> GetLongResultCodeWarningAsync(CancellationToken ct = default);
}
