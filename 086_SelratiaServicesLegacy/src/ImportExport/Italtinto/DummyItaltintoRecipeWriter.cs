/*
 * Fills the IItaltintoExporter contract with a placeholder. Both write methods throw
 * NotImplementedException as soon as they are called, before reading any argument, so no recipes
 * are taken from the blocking collection and no file is created at the path.
 */
using System.Collections.Concurrent;
using Selratia.Domain;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Services.ImportExport;

namespace Selratia.Services.Legacy.ImportExport.Italtinto;

public class DummyItaltintoRecipeWriter : IItaltintoExporter
{
    public Task WriteRecipesToDBaseFileAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans, string path,
        IProgress<ProgressInformation> progress, int completeRecipeAmount, CancellationToken cancellationToken) => throw new NotImplementedException();

    public Task WriteRecipesToExcelFileAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans, string path,
        IProgress<ProgressInformation> progress, int completeRecipeAmount, CancellationToken cancellationToken) => throw new NotImplementedException();

    /// <summary>
    /// These auto-properties only store what callers assign. Nothing in this class reads them.
    /// </summary>
    public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
    public double MinimalDosageAmount { get; set; }
}
