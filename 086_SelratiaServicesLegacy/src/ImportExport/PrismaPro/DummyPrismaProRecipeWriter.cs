/*
 * Satisfies IPrismaProRecipeWriter without writing anything. WriteRecipesToStreamAsync and
 * FixNumberOfIngredients throw NotImplementedException when called, so the stream and the file
 * name are never touched.
 */
using System.Collections.Concurrent;
using Selratia.Domain;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.PrismaPro;
using Selratia.Domain.Interfaces.Services.ImportExport;

namespace Selratia.Services.Legacy.ImportExport.PrismaPro;

internal class DummyPrismaProRecipeWriter : IPrismaProRecipeWriter
{
    public Task WriteRecipesToStreamAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, Stream stream, bool enableProductCodeUpdate,
        IProgress<ProgressInformation> progress, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource,
        int completeRecipeAmount = -1) => throw new NotImplementedException();

    /// <summary>
    /// The settings below are plain auto-properties. Values set on them are kept, but no method in
    /// this class uses them, and since both methods throw, no output depends on them.
    /// </summary>
    public decimal Ratio { get; set; }
    public double MinimalDosageAmount { get; set; }
    public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
    public UnitSpecificationName UnitSpecificationName { get; set; }
    public UnitSpecificationType UnitSpecificationType { get; set; }
    public bool DisableTempFile { get; set; }
    public void FixNumberOfIngredients(string fileName) => throw new NotImplementedException();
}
