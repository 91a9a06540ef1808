/*
 * Implements ISelveraPaintExporter with two methods that throw NotImplementedException
 * immediately, whether asked to write recipes or colorants. Neither the blocking collection nor
 * the target path is used, and no cancellation token or progress reporter is ever touched.
 */
using System.Collections.Concurrent;
using Selratia.Domain;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Services.ImportExport;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

internal class DummySelveraRecipeWriter : ISelveraPaintExporter
{
    public Task WriteRecipesToAccessFileAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, string path, bool enableProductCodeUpdate,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default,
        CancellationTokenSource cancellationTokenSource = null) => throw new NotImplementedException();

    public Task WriteColorantsToAccessFileAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, string path,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default,
        CancellationTokenSource cancellationTokenSource = null) => throw new NotImplementedException();

    /// <summary>
    /// These settable properties only hold the values assigned to them. None of them is read
    /// anywhere in this class.
    /// </summary>
    public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
    public Dictionary<Guid, string> RecipeOidSystemNameDict { get; set; }
    public bool AppendToExistingRecipeDbFile { get; set; }
    public bool AppendToExistingColorantDbFile { get; set; }
    public string PaletteFile { get; set; }
    public bool DisableTempFile { get; set; }
    public Dictionary<Guid, Guid> RecipeFolderOidCanFolderOidDict { get; set; }
    public int CompleteRecipeAmount { get; set; }
    public int CompleteCollectionAmount { get; set; }
    public int CompleteProductAmount { get; set; }
    /// <summary>
    /// CurrentTransformItem, CurrentWriteItem and PreText have getters only and are never assigned,
    /// so they always return null.
    /// </summary>
    public string CurrentTransformItem { get; }
    public string CurrentWriteItem { get; }
    public string PreText { get; }
    /// <summary>
    /// Stored as given. Both write methods throw before they could use this source or the one
    /// passed to them as an argument.
    /// </summary>
    public CancellationTokenSource CancellationTokenSource { get; set; }
}
