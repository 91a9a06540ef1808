/*
 * Exports computed recipes as a binary LRF file: a fixed-layout header followed by one
 * fixed-layout record per recipe. WriteRecipesToStreamAsync writes the header first. It then runs
 * two tasks joined by a bounded queue. TransformRecipesAsync takes results from the input
 * collection, can update product codes, and builds LargoLrfRecipe records. WriteRecipesToStream
 * takes those records and writes each one through WriteLargoLrfRecipe. The producer marks the
 * queue complete when it stops, which is what lets the writer loop end. Dates in both the header
 * and the records pass through DateToHex.
 */
namespace Selratia.Services.ImportExport.Largo;

using System.Collections.Concurrent;

using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.Largo;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Services.Serialization;
using Selratia.Spectrometer.Abstractions.Constants;

using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

public class LargoLrfWriter : LargoWriter, ILargoRecipeExporter {
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IExportExceptionHandler exportExceptionHandler;
    private readonly IProductCodeUpdateHandler productCodeUpdateHandler;
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IColibriLoggerSingleton logger;

    public LargoLrfWriter(
        ISpectrumHelper spectrumHelper,
        IExportExceptionHandler exportExceptionHandler,
        IProductCodeUpdateHandler productCodeUpdateHandler,
        IColorantSetRepository colorantSetRepository,
        IColibriLoggerSingleton logger) {
        this.spectrumHelper = spectrumHelper;
        this.exportExceptionHandler = exportExceptionHandler;
        this.productCodeUpdateHandler = productCodeUpdateHandler;
        this.colorantSetRepository = colorantSetRepository;
        this.logger = logger;
    }

    /// <summary>
    /// Packs a date into text. The year minus 1900 is split so that all but its last digit become a
    /// hexadecimal number, followed by the last digit and a two-digit month and day. For 2024-03-07
    /// the offset is 124, split into "12" and "4"; 12 becomes "C", giving "C40307". For 1999-12-31
    /// the result is "991231".
    /// </summary>
    private static string DateToHex(DateTime dateTime) {
        int year = dateTime.Year - 1900;

        string fullYear = year.ToString();
        string firstDigitOfYear = "";
        string secondDigitOfYear = "";
        // Years 1900–1909 give a one-digit offset and years from 2900 give a four-digit one. Both
        // leave the parts empty, so short.Parse below throws FormatException.
        if (fullYear.Length == 2) {
            firstDigitOfYear = fullYear.Substring(0, 1);
            secondDigitOfYear = fullYear.Substring(1, 1);
        } else if (fullYear.Length == 3) {
            firstDigitOfYear = fullYear.Substring(0, 2);
            secondDigitOfYear = fullYear.Substring(2, 1);
        }

        firstDigitOfYear = short.Parse(firstDigitOfYear).ToString("X");

        // Month and day are zero-padded to two digits each. With a one-character hex year part, as
        // for 1910 through 2059, the result is six characters.
        string month = dateTime.Month.ToString();
        if (month.Length == 1) {
            month = "0" + month;
        }

        string day = dateTime.Day.ToString();
        if (day.Length == 1) {
            day = "0" + day;
        }

        return firstDigitOfYear + secondDigitOfYear + month + day;
    }

    public async Task WriteRecipesToStreamAsync(
        BlockingCollection<Result> recipes,
        bool enableProductCodeUpdate,
        ICollection<CanData> allCans,
        Stream stream,
        LargoExportParameter largoExportParameter,
        int numberOfRecipes,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken cancellationToken = default,
        CancellationTokenSource? cancellationTokenSource = null) {
        // Disposing this BinaryWriter also closes the stream that was passed in.
        using (BinaryWriter binaryWriter = new(stream)) {
            // The header goes first so the records follow it. Its count is numberOfRecipes when
            // that is zero or more. Otherwise it is the number of results already queued at this
            // moment, so -1 with 3 queued results gives 3.
            WriteHeaderToStream(
                CreateHeader(numberOfRecipes > -1
                    ? numberOfRecipes
                    : recipes.Count),
                binaryWriter);

            List<Task> tasks = [];

            // The intermediate queue takes the input's bound, so the producer blocks when the
            // writer falls behind. The input must be bounded, because an unbounded collection
            // reports -1, which this constructor rejects with ArgumentOutOfRangeException.
            var largoRecipes = new BlockingCollection<LargoLrfRecipe>(recipes.BoundedCapacity);
            // Producer task: turns results into records and completes largoRecipes when it stops.
            tasks.Add(Task.Run(() => this.TransformRecipesAsync(
                largoRecipes,
                recipes,
                largoExportParameter,
                enableProductCodeUpdate,
                progress,
                cancellationToken), cancellationToken));

            // Consumer task: records are written in queue order on this single task, so writes to
            // binaryWriter from the two tasks never overlap.
            tasks.Add(Task.Run(
                () => {
                    WriteRecipesToStream(
                        largoRecipes,
                        binaryWriter,
                        progress,
                        cancellationToken);
                },
                cancellationToken));

            // Waits for both tasks through the export exception handler before the using block
            // disposes the writer.
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
        }
    }

    /// <summary>
    /// The same count goes into both count fields. WriteHeaderToStream writes them as 16-bit
    /// values, so the count must fit in a short.
    /// </summary>
    private static LargoLrfHeader CreateHeader(int recipeAmount) {
        LargoLrfHeader largoLrfHeader = LargoLrfHeader.CreateDefaultHeader();
        largoLrfHeader.UnknownAmount = recipeAmount;
        largoLrfHeader.FileDescription = "Colibri Export";
        largoLrfHeader.RecipeAmount = recipeAmount;
        return largoLrfHeader;
    }

    /// <summary>
    /// Field order and widths here form the header layout. In order: a 16-bit count, a 25-character
    /// description, the version in 4 characters, a 6-character date from DateToHex, the 16-bit
    /// recipe count and an 8-character field, with the unnamed fields between them.
    /// </summary>
    public static void WriteHeaderToStream(LargoLrfHeader header, BinaryWriter binaryWriter) {
        binaryWriter.Write((short)header.UnknownAmount);
        binaryWriter.WriteStringTrimmed(header.FileDescription, 25);
        binaryWriter.Write(header.Unknown0);
        binaryWriter.Write(header.Unknown1);
        binaryWriter.WriteStringTrimmed(header.Version, 4);
        binaryWriter.Write(header.Unknown5);
        binaryWriter.Write(header.Unknown2);
        binaryWriter.WriteStringTrimmed(DateToHex(header.Date), 6);
        binaryWriter.Write((short)header.RecipeAmount);
        binaryWriter.Write((short)header.Unknown3);
        binaryWriter.WriteStringTrimmed(header.Unknown4, 8);
        binaryWriter.Write(header.Unknown6);
    }

    /// <summary>
    /// Producer side: maps each result to a record and always marks the output complete at the end.
    /// This also happens when it throws, so the writer's loop then ends once the queue is drained.
    /// </summary>
    public async Task TransformRecipesAsync(
        BlockingCollection<LargoLrfRecipe> largoRecipes,
        BlockingCollection<Result> recipes, LargoExportParameter largoExportParameter,
        bool enableProductCodeUpdate,
        IProgress<ProgressInformation>? progress,
        CancellationToken cancellationToken) {
        // Both caches live for one call. The product code maps are shared with the update handler
        // across recipes, and each colorant set id is fetched once.
        var productCodeMapCache = new Dictionary<Guid, ProductCodeMap>();
        var colorantSetForCanCache = new Dictionary<Guid, ColorantSet>();
        var counter = 0;
        var maximum = recipes.Count;
        try {
        while (!recipes.IsCompleted) {
            Result recipe;
            // The 100 ms timeout lets the loop check cancellation while the input is empty but not
            // yet complete. The loop ends once the input is complete and drained.
            if (!recipes.TryTake(out recipe, 100)) {
                cancellationToken.ThrowIfCancellationRequested();
                continue;
            }

            if (enableProductCodeUpdate) {
                // A result without a colorant set id is looked up under Guid.Empty.
                var colorantSetOid = recipe.ColorantSetOid ?? Guid.Empty;
                if (!colorantSetForCanCache.TryGetValue(colorantSetOid, out var colorantSetForCan)) {
                    colorantSetForCan = await this
                        .colorantSetRepository
                        .GetSingleForCanAsync(colorantSetOid, cancellationToken)
                        .ConfigureAwait(false);

                    // A null lookup result is cached too, so a missing colorant set is fetched
                    // only once and then logged for each of its recipes.
                    colorantSetForCanCache.Add(colorantSetOid, colorantSetForCan);
                }

                if (colorantSetForCan == null) {
                    this.logger.Error("Could not load ColorantSet '{0}' and therefore cannot update ProductCodes.");
                } else {
                    this.productCodeUpdateHandler.UpdateProductCodes(
                        productCodeMapCache,
                        colorantSetForCan,
                        recipe,
                        progress,
                        cancellationToken);
                }
            }

            LargoLrfRecipe largoLrfRecipe = LargoLrfRecipe.CreateDefaultRecipe();

            (string colorantSet, string customer) = largoExportParameter.RecipeProductSubProductDictionary[recipe.Oid];
            largoLrfRecipe.Number = recipe.Name;
            largoLrfRecipe.Name = recipe.Name;
            largoLrfRecipe.Customer = customer;
            largoLrfRecipe.Remark = recipe.Memo;
            largoLrfRecipe.ColorantSet = colorantSet;
            // Modification date wins over creation date; with neither, the default record's date
            // stays.
            if (recipe.ModificationDate != null) {
                largoLrfRecipe.Date = (DateTime)recipe.ModificationDate;
            } else if (recipe.CreationDate != null) {
                largoLrfRecipe.Date = (DateTime)recipe.CreationDate;
            }

            // Industrial ingredients come first, and each group is sorted by descending
            // concentration. Industrial A at 5 and C at 7 with non-industrial B at 10 give C, A,
            // B.
            var solidRecipes = recipe.PredictedSample.SolidRecipes
                                     .Where(i => i.IngredientType == IngredientType.Industrial)
                                     .OrderByDescending(i => i.FormulationConcentration).ToList();
            solidRecipes.AddRange(recipe.PredictedSample.SolidRecipes
                                        .Where(i => i.IngredientType != IngredientType.Industrial)
                                        .OrderByDescending(i => i.FormulationConcentration)
                                        .ToList());

            // A record has six ingredient slots, so more ingredients abort the transform. The
            // finally block still completes the queue.
            if (solidRecipes.Count > 6) {
                throw new ArgumentOutOfRangeException($"TransformRecipes: too much solid recipes {solidRecipes.Count}");
            }

            for (int i = 0; i < solidRecipes.Count; i++) {
                SolidRecipe solidRecipe = solidRecipes[i];
                string ingredientName = GetNameForExport(progress, solidRecipe, i);
                // Names are cut to 10 characters to fit the record's 10-character ingredient
                // field.
                string ingredientExportName = ingredientName.Length > 10 ? ingredientName.Substring(0, 10) : ingredientName;
                // A null concentration is stored as 0.
                largoLrfRecipe.Ingredients[i] = new LargoLrfRecipeIngredient {
                    Type = solidRecipe.IngredientType,
                    Name = ingredientExportName, Concentration = (float)(solidRecipe.FormulationConcentration ?? 0),
                };
            }

            largoLrfRecipe.IngredientsCount = solidRecipes.Count;
            // The first item of the alias entry is cast to short for the 16-bit product field. A
            // missing recipe id throws KeyNotFoundException.
            largoLrfRecipe.ProductId = (short)largoExportParameter.RecipeAliasIdDictionary[recipe.Oid].Item1;
            largoLrfRecipe.SpMode = "CRIIL";
            // Only the first spectrum over white of the first measurement is used. First throws
            // InvalidOperationException if either collection is empty.
            double[] spectralData = recipe.PredictedSample.Measurements.First().SpectraOverWhite.First().SpectralData;
            // Whatever format is detected is converted to R3602020 for the record.
            SpectrumFormat spectrumFormat = this.spectrumHelper.GetSpectrumFormat(spectralData);
            double[] spectrum = this.spectrumHelper.ConvertSpectrumFormat(spectralData, spectrumFormat, SpectrumFormat.R3602020);
            largoLrfRecipe.Spectrum = spectrum;
            // Missing CIE values become 0.
            largoLrfRecipe.CieL = recipe.PredictedSample.L ?? 0;
            largoLrfRecipe.CieA = recipe.PredictedSample.a ?? 0;
            largoLrfRecipe.CieB = recipe.PredictedSample.b ?? 0;
            largoLrfRecipe.Gloss = 0;
            // When the bounded queue is full, this retries every 100 ms and checks cancellation
            // between tries.
            while (!largoRecipes.TryAdd(largoLrfRecipe, 100)) {
                cancellationToken.ThrowIfCancellationRequested();
            }

            counter++;
            progress?.Report(new ProgressInformation("Transform Recipe: " + largoLrfRecipe.Name, (ProgressInfoType?)null, 0, counter, maximum));

            cancellationToken.ThrowIfCancellationRequested();
        }
        } finally {
            largoRecipes.CompleteAdding();
        }
    }

    /// <summary>
    /// Chooses the exported ingredient name: the product code, else the ingredient name, else the
    /// ingredient id as text. Each missing value is reported with position i. A whitespace-only
    /// product code counts as missing, while a whitespace-only name is used as it is.
    /// </summary>
    private static string GetNameForExport(IProgress<ProgressInformation>? progress, SolidRecipe ingredient, int i) {
        string? productCode = ingredient.ProductCode;
        if (string.IsNullOrWhiteSpace(productCode)) {
            progress?.Report(new ProgressInformation(
                string.Format("Ingredient '{0}' ({1}) at position {2} has no product code!", ingredient.IngredientName,
                    ingredient.IngredientOid, i)));
            if (string.IsNullOrEmpty(ingredient.IngredientName)) {
                progress?.Report(new ProgressInformation(
                    string.Format("Ingredient ({0}) at position {1} has no ingredient name!",
                        ingredient.IngredientOid, i)));
                return ingredient.IngredientOid.ToString();
            } else {
                return ingredient.IngredientName;
            }
        }

        return productCode;
    }

    /// <summary>
    /// Consumer side: takes records in order and writes each one until the producer has completed
    /// the queue and it is empty. The 100 ms timeout lets it check cancellation while waiting.
    /// </summary>
    private static void WriteRecipesToStream(BlockingCollection<LargoLrfRecipe> recipes, BinaryWriter binaryWriter, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default) {
        var counter = 0;
        var maximum = recipes.Count;
        while (!recipes.IsCompleted) {
            LargoLrfRecipe largoLrfRecipe;
            if (!recipes.TryTake(out largoLrfRecipe, 100)) {
                cancellationToken.ThrowIfCancellationRequested();
                continue;
            }

            WriteLargoLrfRecipe(largoLrfRecipe, binaryWriter);
            counter++;
            progress?.Report(new ProgressInformation("Write Recipe: " + largoLrfRecipe.Name, (ProgressInfoType?)null, 0, counter, maximum));

            cancellationToken.ThrowIfCancellationRequested();
        }
    }

    /// <summary>
    /// Writes one record with fixed widths, padding text fields with spaces. Slots past
    /// IngredientsCount get an empty name and a 0 concentration. The first ingredient's name and
    /// concentration sit together, then names two to six, then concentrations two to six. So with
    /// two ingredients, the second name comes after the first concentration.
    /// </summary>
    public static void WriteLargoLrfRecipe(LargoLrfRecipe largoLrfRecipe, BinaryWriter binaryWriter) {
        binaryWriter.WriteStringTrimmed(string.IsNullOrEmpty(largoLrfRecipe.Number) ? string.Empty : largoLrfRecipe.Number, 10, ' ');
        binaryWriter.WriteStringTrimmed(string.IsNullOrEmpty(largoLrfRecipe.Name) ? string.Empty : largoLrfRecipe.Name, 25, ' ');
        binaryWriter.WriteStringTrimmed(string.IsNullOrEmpty(largoLrfRecipe.Customer) ? string.Empty : largoLrfRecipe.Customer, 20, ' ');
        binaryWriter.WriteStringTrimmed(string.IsNullOrEmpty(largoLrfRecipe.Remark) ? string.Empty : largoLrfRecipe.Remark, 20, ' ');
        binaryWriter.WriteStringTrimmed(string.IsNullOrEmpty(largoLrfRecipe.ColorantSet) ? string.Empty : largoLrfRecipe.ColorantSet, 8, ' ');
        binaryWriter.WriteStringTrimmed(DateToHex(largoLrfRecipe.Date), 6);
        binaryWriter.Write(largoLrfRecipe.Unknown1);
        binaryWriter.WriteStringTrimmed(largoLrfRecipe.IngredientsCount > 0 ? largoLrfRecipe.Ingredients[0].Name : string.Empty, 10, ' ');
        binaryWriter.Write(largoLrfRecipe.IngredientsCount > 0 ? largoLrfRecipe.Ingredients[0].Concentration : 0.0f);
        binaryWriter.WriteStringTrimmed(largoLrfRecipe.IngredientsCount > 1 ? largoLrfRecipe.Ingredients[1].Name : string.Empty, 10, ' ');
        binaryWriter.WriteStringTrimmed(largoLrfRecipe.IngredientsCount > 2 ? largoLrfRecipe.Ingredients[2].Name : string.Empty, 10, ' ');
        binaryWriter.WriteStringTrimmed(largoLrfRecipe.IngredientsCount > 3 ? largoLrfRecipe.Ingredients[3].Name : string.Empty, 10, ' ');
        binaryWriter.WriteStringTrimmed(largoLrfRecipe.IngredientsCount > 4 ? largoLrfRecipe.Ingredients[4].Name : string.Empty, 10, ' ');
        binaryWriter.WriteStringTrimmed(largoLrfRecipe.IngredientsCount > 5 ? largoLrfRecipe.Ingredients[5].Name : string.Empty, 10, ' ');
        binaryWriter.Write(largoLrfRecipe.IngredientsCount > 1 ? largoLrfRecipe.Ingredients[1].Concentration : 0.0f);
        binaryWriter.Write(largoLrfRecipe.IngredientsCount > 2 ? largoLrfRecipe.Ingredients[2].Concentration : 0.0f);
        binaryWriter.Write(largoLrfRecipe.IngredientsCount > 3 ? largoLrfRecipe.Ingredients[3].Concentration : 0.0f);
        binaryWriter.Write(largoLrfRecipe.IngredientsCount > 4 ? largoLrfRecipe.Ingredients[4].Concentration : 0.0f);
        binaryWriter.Write(largoLrfRecipe.IngredientsCount > 5 ? largoLrfRecipe.Ingredients[5].Concentration : 0.0f);
        binaryWriter.Write(largoLrfRecipe.Unknown2);
        // The product id is written as 16 bits.
        short productId = (short)largoLrfRecipe.ProductId;
        binaryWriter.Write(productId);
        binaryWriter.Write(largoLrfRecipe.Unknown3);
        // The spectral mode field is five characters, the length of the mode set by the transform.
        binaryWriter.WriteStringTrimmed(string.IsNullOrEmpty(largoLrfRecipe.SpMode) ? string.Empty : largoLrfRecipe.SpMode, 5);
        binaryWriter.Write(largoLrfRecipe.Unknown4);
        // The spectrum comes next, then CIE L, a and b as floats, and gloss as a single byte.
        WriteSpectrum(largoLrfRecipe.Spectrum, binaryWriter);
        binaryWriter.Write((float)largoLrfRecipe.CieL);
        binaryWriter.Write((float)largoLrfRecipe.CieA);
        binaryWriter.Write((float)largoLrfRecipe.CieB);
        binaryWriter.Write(largoLrfRecipe.Unknown5);
        binaryWriter.Write((byte)largoLrfRecipe.Gloss);
        binaryWriter.Write(largoLrfRecipe.Unknown6);
    }
}
