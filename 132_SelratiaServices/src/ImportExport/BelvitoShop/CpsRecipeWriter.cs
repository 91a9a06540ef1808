/*
 * Converts predicted recipe results into pipe-separated CPS text lines and writes them to a
 * stream. WriteRecipesToStreamAsync runs two tasks joined by a bounded BlockingCollection.
 * TransformRecipes takes each Result, can update product codes, builds a CpsRecipe with base, can
 * size, product keys and colorant quantities in millilitres, and queues it. WriteRecipesToStream
 * writes a header sized to the widest colorant list it sees, then one line per recipe until the
 * queue completes. Unit, Fraction, MinimalDosageAmount and RecipeProductSubProductDictionary are
 * settable state read during transformation, so the dictionary must hold every recipe Oid before
 * the call.
 */
using System;
using Selratia.Domain;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.BelvitoShop;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Tuples;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.ImportExport.BelvitoShop
{
    public class CpsRecipeWriter : IBelvitoShopExporter
    {
        /// <summary>
        /// Placed between every field in both the header and the data rows; field values are
        /// concatenated as they are.
        /// </summary>
        private const string Separator = "|";

        private readonly IUnitHelper unitHelper;
        private readonly IExportExceptionHandler exportExceptionHandler;
        private readonly IProductCodeUpdateHandler productCodeUpdateHandler;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IColibriLoggerSingleton logger;

        /// <summary>
        /// Written into every row as invariant-culture text, so the decimal point does not depend
        /// on the machine's culture.
        /// </summary>
        public decimal Unit { get; set; }
        public decimal Fraction { get; set; }
        /// <summary>
        /// Looked up by recipe Oid for every transformed recipe; a recipe whose Oid is missing
        /// makes the indexer throw KeyNotFoundException and ends the transformation task.
        /// </summary>
        public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
        /// <summary>
        /// Read by IsAmountValid; the default of -1 gives a negative threshold, so every positive
        /// amount passes.
        /// </summary>
        public double MinimalDosageAmount { get; set; }

        public CpsRecipeWriter(IUnitHelper unitHelper, IExportExceptionHandler exportExceptionHandler,
            IProductCodeUpdateHandler productCodeUpdateHandler, IColorantSetRepository colorantSetRepository,
            IColibriLoggerSingleton logger)
        {
            this.unitHelper = unitHelper;
            this.exportExceptionHandler = exportExceptionHandler;
            this.productCodeUpdateHandler = productCodeUpdateHandler;
            this.colorantSetRepository = colorantSetRepository;
            this.logger = logger;
            Unit = 29.5735296m;
            Fraction = 96;
            MinimalDosageAmount = -1;
        }

        public async Task WriteRecipesToStreamAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, Stream stream, bool enableProductCodeUpdate,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource, int completeRecipeAmount = -1)
        {
            var tasks = new List<Task>();
            // The handoff queue gets the same capacity as the input queue, so a slow writer makes
            // the transformer block in its TryAdd loop instead of buffering every recipe.
            var cpsRecipes = new BlockingCollection<CpsRecipe>(recipes.BoundedCapacity);

            tasks.Add(Task.Run(() =>
            {
                try
                {
                    TransformRecipes(cpsRecipes, recipes, enableProductCodeUpdate, cans,
                        progress, cancellationToken, completeRecipeAmount);
                }
                finally
                {
                    // Runs after the last recipe and also when the transformation throws, so the
                    // writer's IsCompleted loop can finish.
                    cpsRecipes.CompleteAdding();
                }
            }, cancellationToken));
            tasks.Add(Task.Run(() => WriteRecipesToStream(cpsRecipes, stream, progress, cancellationToken, completeRecipeAmount),
                cancellationToken));

            // Both tasks go to the handler together, so an exception or cancellation in either one
            // surfaces from this await.
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
        }

        private void TransformRecipes(BlockingCollection<CpsRecipe> cpsRecipes, BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken, int completeRecipeAmount = -1)
        {
            // Shared across all recipes of this run and passed to the update handler on each call,
            // so mappings built for one recipe stay available to later ones.
            var productCodeMaps = new Dictionary<Guid, ProductCodeMap>();
            var transformCounter = 0;
            // With the default -1 the total for progress is the input queue's size at this moment,
            // which can be lower than the final count if recipes are still being added.
            var amount = completeRecipeAmount == -1 ? recipes.Count : completeRecipeAmount;
            while (!recipes.IsCompleted)
            {
                Result recipe;
                // The 100 ms timeout keeps the loop checking for cancellation while the producer
                // is slow, instead of blocking forever.
                if (!recipes.TryTake(out recipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                var cpsRecipe = new CpsRecipe();

                if (enableProductCodeUpdate)
                {
                    // A recipe without a colorant set is looked up with Guid.Empty.
                    var colorantSet = colorantSetRepository.GetSingleRecipe(recipe.ColorantSetOid ?? Guid.Empty, cancellationToken);
                    if (colorantSet == null)
                    {
                        logger.Error("Could not load ColorantSet '{0}' and therefore cannot update ProductCodes.");
                    }
                    else
                    {
                        productCodeUpdateHandler.UpdateProductCodes(productCodeMaps, colorantSet, recipe, progress, cancellationToken);
                    }
                }

                // BufferMix ingredients come first and each group is sorted by concentration
                // descending, so the base picked below is the BufferMix with the highest
                // concentration; for example 800 is chosen over 200.
                var solidRecipes = recipe.PredictedSample.SolidRecipes
                    .Where(i => i.IngredientType == IngredientType.BufferMix)
                    .OrderByDescending(i => i.FormulationConcentration).ToList();
                solidRecipes.AddRange(recipe.PredictedSample.SolidRecipes
                    .Where(i => i.IngredientType != IngredientType.BufferMix)
                    .OrderByDescending(i => i.FormulationConcentration).ToList());

                foreach (var solidRecipe in solidRecipes)
                {
                    if (solidRecipe.IngredientType == IngredientType.BufferMix)
                    {
                        // Falls back to the ingredient name when no product code is set.
                        cpsRecipe.Base = string.IsNullOrEmpty(solidRecipe.ProductCode) ? solidRecipe.IngredientName : solidRecipe.ProductCode;
                        break;
                    }
                }

                // Only the first can is used for every recipe; an empty collection throws here.
                var can = cans.ElementAt(0);
                var dosageUnitConversionFactor = unitHelper.UnitConversionFactor((DOSAGE_UNIT)can.DosageUnit, DOSAGE_UNIT.MILLI_LITER);
                // Formatted with the current culture; for example a MinimumAmount of 500 with a
                // factor of 1 gives "500 ml".
                cpsRecipe.CanSize = (can.MinimumAmount * dosageUnitConversionFactor).ToString() + " ml";
                var isRecipeByWeight = unitHelper.GetFormulationTypeFromDosageUnit((DOSAGE_UNIT)can.DosageUnit) == FORMULATION_TYPE.Weight;
                cpsRecipe.Comment = recipe.Memo;
                cpsRecipe.Fraction = Fraction.ToString(System.Globalization.CultureInfo.InvariantCulture);
                cpsRecipe.Key1 = recipe.Name;
                cpsRecipe.Key2 = "";
                cpsRecipe.Key3 = "";

                var productSubProduct = RecipeProductSubProductDictionary[recipe.Oid];
                var product = productSubProduct.Item1;
                var subProduct = productSubProduct.Item2;

                cpsRecipe.Product = product;
                cpsRecipe.SubProduct = subProduct;
                cpsRecipe.Unit = Unit.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Always false, even for recipes dosed by weight; those quantities are converted
                // with the density below instead.
                cpsRecipe.WeightMode = false;

                var colorants = new List<CpsColorant>();
                foreach (var solidRecipe in solidRecipes)
                {
                    var amountML = solidRecipe.FormulationConcentration * dosageUnitConversionFactor;
                    // A null concentration becomes 0 and the next check skips it, as it does for
                    // negative amounts and for the base itself.
                    var amountMl = amountML ?? 0;
                    if(amountMl <= 0d || solidRecipe.IngredientType == IngredientType.BufferMix)
                    {
                        continue;
                    }

                    IsAmountValid(amountMl, DOSAGE_UNIT.MILLI_LITER);

                    var colorant = new CpsColorant
                    {
                        Cnt = solidRecipe.ProductCode,
                        Qnt = amountMl
                    };

                    if (isRecipeByWeight)
                    {
                        // Divides by density, or by 1 when the density is null; for example 2.5
                        // with density 1.25 gives a Qnt of 2.0.
                        colorant.Qnt /= solidRecipe.IngredientDensity ?? 1;
                    }

                    colorants.Add(colorant);
                }
                cpsRecipe.Colorants = colorants;

                // Retries every 100 ms while the queue is full, reporting progress and checking
                // cancellation on each attempt.
                while (!cpsRecipes.TryAdd(cpsRecipe, 100))
                {
                    progress?.Report(
                        new ProgressInformation($"Waiting for Recipe: {recipe.Name}", ProgressInfoType.None, 0, transformCounter,
                            amount));
                    cancellationToken.ThrowIfCancellationRequested();
                }
                transformCounter++;
                progress?.Report(
                    new ProgressInformation($"Transforming Recipe: {recipe.Name}", ProgressInfoType.None, 0, transformCounter,
                        amount));
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        private void WriteRecipesToStream(BlockingCollection<CpsRecipe> cpsRecipes, Stream stream,
            IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default, int completeRecipeAmount = -1)
        {
            // Polls until the first recipe arrives or the transformer has finished, so the header
            // can be sized from queued recipes.
            while (cpsRecipes.Count <= 0 && !cpsRecipes.IsCompleted)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Thread.Sleep(100);
            }
            var writeCounter = 0;
            // With the default -1 the progress total is only the number of recipes queued right
            // now.
            var amount = completeRecipeAmount == -1 ? cpsRecipes.Count : completeRecipeAmount;
            // Close at the end also closes the caller's stream.
            var writer = new StreamWriter(stream);

            var firstLine = $"BASE{Separator}CANSIZE{Separator}PRODUCT{Separator}SUBPRODUCT{Separator}UNIT{Separator}FRACTION{Separator}" +
                            $"WEIGHT MODE{Separator}KEY1{Separator}KEY2{Separator}KEY3{Separator}COMMENT";
            // Counts only the recipes queued at this moment; the extra 0 keeps Max from throwing
            // when the queue is empty.
            var maxColorants = Enumerable.Concat(cpsRecipes.Select(cpsRecipe => cpsRecipe.Colorants.Count), new[] { 0 }).Max();
            for (var i = 0; i < maxColorants; i++)
            {
                firstLine += $"{Separator}CNT{i + 1}{Separator}QNT{i + 1}";
            }
            writer.WriteLine(firstLine);

            while (!cpsRecipes.IsCompleted)
            {
                CpsRecipe cpsRecipe;
                if (!cpsRecipes.TryTake(out cpsRecipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // Null or empty text fields become empty strings, while the bool WeightMode is
                // written as its string form, "False".
                var line = (string.IsNullOrEmpty(cpsRecipe.Base) ? "" : cpsRecipe.Base) + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.CanSize) ? "" : cpsRecipe.CanSize) + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.Product) ? "" : cpsRecipe.Product) + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.SubProduct) ? "" : cpsRecipe.SubProduct) + Separator
                        + cpsRecipe.Unit + Separator
                        + cpsRecipe.Fraction + Separator
                        + cpsRecipe.WeightMode + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.Key1) ? "" : cpsRecipe.Key1) + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.Key2) ? "" : cpsRecipe.Key2) + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.Key3) ? "" : cpsRecipe.Key3) + Separator
                        + (string.IsNullOrEmpty(cpsRecipe.Comment) ? "" : cpsRecipe.Comment);

                // Appends one code and quantity pair per colorant with up to three decimals, using
                // the current culture; for example 2.5 is written as "2.5" and 0.0004 rounds to
                // "0".
                line = cpsRecipe.Colorants.Aggregate(line, (current, cpsColorant) => current +
                        Separator +
                        cpsColorant.Cnt +
                        Separator +
                        cpsColorant.Qnt.ToString("#######0.###"));

                writer.WriteLine(line);
                writeCounter++;
                progress?.Report(new ProgressInformation($"Writing Recipe: {cpsRecipe.Key1}", ProgressInfoType.None, 0,
                    writeCounter, amount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            // Runs only after the loop sees the queue completed and empty, so every queued line is
            // flushed before the stream closes.
            writer.Close();
        }

        private bool IsAmountValid(double amount, DOSAGE_UNIT dosageUnit)
        {
            var lycraDropsPerDropFactor = unitHelper.UnitConversionFactor(DOSAGE_UNIT.LYCRA_DROPS, dosageUnit);
            // The threshold is MinimalDosageAmount divided by 384, scaled by the factor from
            // LYCRA_DROPS to the given unit; for example a MinimalDosageAmount of 384 with a
            // factor of 1 rejects any amount below 1.
            if (amount < MinimalDosageAmount / 384d * lycraDropsPerDropFactor)
            {
                return false;
            }

            return true;
        }
    }
}
