/*
 * Declares a writer that takes recipe results from a BlockingCollection and writes them with can
 * data to a stream. Other threads can still add to that collection while the write runs. Its
 * settable properties hold the ratio, minimal dosage, unit and temp file settings.
 */
using System.Collections.Concurrent;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.PrismaPro;

namespace Selratia.Domain.Interfaces.Services.ImportExport;

public interface IPrismaProRecipeWriter
{
  /// <summary>
  /// Receives both a token and its source, so the writer can watch for cancellation and can also
  /// trigger it itself.
  /// </summary>
  Task WriteRecipesToStreamAsync(
    BlockingCollection<Result> recipes,
    ICollection<CanData> cans,
    Stream stream,
    bool enableProductCodeUpdate,
    IProgress<ProgressInformation> progress,
    CancellationToken cancellationToken,
    CancellationTokenSource cancellationTokenSource,
    int completeRecipeAmount = -1
  );

  decimal Ratio { get; set; }
  double MinimalDosageAmount { get; set; }
  Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
  UnitSpecificationName UnitSpecificationName { get; set; }
  UnitSpecificationType UnitSpecificationType { get; set; }
  bool DisableTempFile { get; set; }

  void FixNumberOfIngredients(string fileName);
}
