/*
 * Turns a queue of recipe results and a set of can definitions into a sectioned, comma-separated
 * SDF text file, and can later rewrite that file so every formula row has the same width.
 * WriteRecipesToStreamAsync first drains the incoming recipes on their own. In that pass it caches
 * each referenced colorant set, records collection names, and parks each recipe either in memory
 * or in a temp file. It then runs one stage after another. In each stage a Transform method fills
 * a BlockingCollection while a Write method drains it into the one shared StreamWriter. Tables
 * appear from ##7 settings down to ##1 formulas, followed by an EOF marker, and the public
 * properties must be set before the export starts because several stages read them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.PrismaPro;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Enum;
using Selratia.Domain;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.ImportExport.PrismaPro
{
    /// <summary>
    /// Holds per-export state in its public properties, which the transform stages read while
    /// WriteRecipesToStreamAsync runs, so they belong to one export at a time.
    /// </summary>
    public class PrismaProRecipeWriter : IPrismaProRecipeWriter
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IUnitHelper unitHelper;
        /// <summary>
        /// Loads a colorant set by Oid the first time a recipe refers to it; TransformResults
        /// caches each loaded set in a list, so each Oid is fetched once per export.
        /// </summary>
        private readonly IColorantSetRepository colorantSetRepository;
        /// <summary>
        /// Supplies the temp-file round trip for recipes and the conversion of a Result into the
        /// lighter SlimRecipe that the formula stage consumes.
        /// </summary>
        private readonly IImportExportHelper importExportHelper;
        /// <summary>
        /// Every stage's task list is awaited through this handler before the next stage's
        /// collections and tasks are created.
        /// </summary>
        private readonly IExportExceptionHandler exportExceptionHandler;
        /// <summary>
        /// Only used when enableProductCodeUpdate is true, with a map dictionary that lives for a
        /// single TransformResults run.
        /// </summary>
        private readonly IProductCodeUpdateHandler productCodeUpdateHandler;

        /// <summary>
        /// Name, type and ratio are written twice into the settings table, once for formula
        /// quantities and once for colorant prices. UnitSpecificationName also chooses the unit
        /// that colorant amounts are converted to.
        /// </summary>
        public UnitSpecificationName UnitSpecificationName { get; set; }
        public UnitSpecificationType UnitSpecificationType { get; set; }
        /// <summary>
        /// Printed with up to eight decimals. When UnitSpecificationName is KG, the colorant
        /// conversion factor is divided by it: a factor of 1 with the default 0.001 becomes 1000.
        /// </summary>
        public decimal Ratio { get; set; }
        /// <summary>
        /// Keyed by recipe Oid, where Item1 is the product name and Item2 the collection name.
        /// TransformResults and TransformRecipes index it directly, so a recipe whose Oid is
        /// missing throws KeyNotFoundException and ends that stage, and GetProductRows builds the
        /// product codes from its values.
        /// </summary>
        public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
        /// <summary>
        /// Threshold read by IsAmountValid. With the constructor default of -1, the computed
        /// threshold is negative whenever the conversion factor is positive.
        /// </summary>
        public double MinimalDosageAmount { get; set; }
        /// <summary>
        /// True sends recipes from TransformResults to TransformRecipes through an unbounded
        /// in-memory collection. False stores them via TempFilePath and reads them back during the
        /// formula stage.
        /// </summary>
        public bool DisableTempFile { get; set; }

        /// <summary>
        /// Static, so every instance of the writer resolves to this one file under the user
        /// configuration path.
        /// </summary>
        private static readonly string TempFilePath = string.Format(ColibriPaths.Instance.UserConfigurationPath + "{0}",
            "\\prismaproExportTempFile.tmp");

        /// <summary>
        /// Stores the collaborators and sets defaults: millilitre name, litre type, ratio 0.001 and
        /// a minimal dosage of -1. Callers may overwrite any of these through the public properties
        /// before exporting.
        /// </summary>
        public PrismaProRecipeWriter(IUnitHelper unitHelper, IColorantSetRepository colorantSetRepository, 
            IImportExportHelper importExportHelper, IColibriLoggerSingleton log,
            IExportExceptionHandler exportExceptionHandler, IProductCodeUpdateHandler productCodeUpdateHandler)
        {
            this.unitHelper = unitHelper;
            this.colorantSetRepository = colorantSetRepository;
            this.importExportHelper = importExportHelper;
            this.log = log;
            this.exportExceptionHandler = exportExceptionHandler;
            this.productCodeUpdateHandler = productCodeUpdateHandler;

            UnitSpecificationName = UnitSpecificationName.ML;
            UnitSpecificationType = UnitSpecificationType.LT;
            Ratio = 0.001M;
            MinimalDosageAmount = -1;
        }

        /// <summary>
        /// The stages are strictly sequential for two reasons: they share streamWriter, and later
        /// stages read lists (colorantSets, collectionNames, prismaProProductList) that an earlier
        /// stage finishes filling. Within a stage, one task produces and one consumes, except the
        /// formula stage, which can have three tasks. completeRecipeAmount only feeds progress
        /// totals, and cancellationTokenSource is passed only to the temp-file reader.
        /// </summary>
        public async Task WriteRecipesToStreamAsync(BlockingCollection<Result> recipes,
            ICollection<CanData> cans, Stream stream, bool enableProductCodeUpdate,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken,
            CancellationTokenSource cancellationTokenSource, int completeRecipeAmount = -1)
        {
            // AutoFlush stays off, so text reaches the stream whenever the writer's buffer fills
            // and finally at Close.
            var streamWriter = new StreamWriter(stream);
            // Settings are written synchronously before any task is started, so ##7 is always the
            // first table after the file header lines.
            var prismaProFile = TransformSettings();
            WriteFileSettings(prismaProFile, streamWriter);

            // Filled only by TransformResults as colorant sets are loaded. TransformColorants,
            // TransformProducts and TransformPrefilledComponents iterate it after that pass has
            // finished, so no list is read while it is being written.
            List<ColorantSet> colorantSets = new List<ColorantSet>();
            var collectionNames = new List<string>();
            // Computed once, before any task runs, from RecipeProductSubProductDictionary. It maps
            // generated product codes to product names and is read by both the product and the
            // formula stages.
            var productCodeProductNameDictionary = GetProductRows();
            var taskList = new List<Task>();

            //create a consumer/producer connection from TransformResults to TransformRecipes directly if disableTempFile is true, 
            //Otherwise create the consumer/producer connection from the temp file to TransformRecipes.
            var slimRecipes = DisableTempFile
                ? new BlockingCollection<SlimRecipe>()
                : new BlockingCollection<SlimRecipe>(recipes.BoundedCapacity);

            // With the temp file off, slimRecipes must be unbounded. TransformResults completes
            // before TransformRecipes even starts, so a bounded buffer would fill with no
            // consumer, and the producer would retry its TryAdd until cancelled. With the temp
            // file on, null is passed here, so TransformResults writes to disk instead.
            Task transformResultsTask = DisableTempFile ?
                Task.Run(() => TransformResults(recipes, colorantSets, enableProductCodeUpdate, collectionNames, slimRecipes, progress,
                    cancellationToken, completeRecipeAmount), cancellationToken) :
                Task.Run(() => TransformResults(recipes, colorantSets, enableProductCodeUpdate, collectionNames, null, progress,
                    cancellationToken, completeRecipeAmount), cancellationToken);

            taskList.Add(transformResultsTask);

            // This pass must finish before anything else is built. It is the only consumer of
            // recipes and the only writer of colorantSets and collectionNames.
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            // Every later buffer reuses the incoming collection's BoundedCapacity. Producers
            // therefore retry every 100 ms once that many items are waiting to be written.
            var prismaProExtraTables = new BlockingCollection<PrismaProExtraTable>(recipes.BoundedCapacity);
            taskList.Add(Task.Run(() => TransformExtraTables(prismaProExtraTables, collectionNames, cancellationToken), cancellationToken));
            taskList.Add(Task.Run(() => WriteExtraTablesToStream(prismaProExtraTables, streamWriter, cancellationToken), cancellationToken));

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            var prismaProColorants = new BlockingCollection<PrismaProColorant>(recipes.BoundedCapacity);
            // Colorant rows come from the colorant sets cached in the first pass, so this stage
            // only sees sets referenced by at least one recipe.
            taskList.Add(Task.Run(() => TransformColorants(prismaProColorants, colorantSets, progress, cancellationToken), cancellationToken));
            taskList.Add(Task.Run(() => WriteColorantsToStream(prismaProColorants, streamWriter, cancellationToken), cancellationToken));

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            // prismaProProductList keeps every product object after the writer has drained the
            // blocking collection. The prefilled-component, prefilled-can and formula stages all
            // read it later.
            var prismaProProductList = new List<PrismaProProduct>();
            var prismaProProducts = new BlockingCollection<PrismaProProduct>(recipes.BoundedCapacity);
            // The cans are needed here because each product gets one can size per can, and later
            // stages read those sizes back from the product list.
            taskList.Add(Task.Run(() => TransformProducts(prismaProProducts, prismaProProductList, colorantSets, productCodeProductNameDictionary, cans, 
                progress, cancellationToken), cancellationToken));
            taskList.Add(Task.Run(() => WriteProductsToStream(prismaProProducts, streamWriter, cancellationToken), cancellationToken));

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            var prismaProPrefilledComponents = new BlockingCollection<PrismaProPrefilledComponent>(recipes.BoundedCapacity);
            // Runs after the product stage has completed, so the product list it walks is final.
            taskList.Add(Task.Run(() => TransformPrefilledComponents(prismaProPrefilledComponents, colorantSets,
                prismaProProductList, progress, cancellationToken), cancellationToken));
            taskList.Add(Task.Run(() => WritePrefilledComponentsToStream(prismaProPrefilledComponents, streamWriter, cancellationToken), cancellationToken));

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            var prismaProPrefilledCans = new BlockingCollection<PrismaProPrefilledCan>(recipes.BoundedCapacity);
            // Reads the CanSizes built by TransformProducts and only produces rows for sizes
            // flagged IsT.
            taskList.Add(Task.Run(() => TransformPrefilledCans(prismaProPrefilledCans, prismaProProductList, progress,
                cancellationToken), cancellationToken));
            taskList.Add(Task.Run(() => WritePrefilledCansToStream(prismaProPrefilledCans, streamWriter, cancellationToken), cancellationToken));

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            // The formula buffer is bounded too, so WriteFormulasToStream must drain it
            // concurrently for TransformRecipes to make progress.
            var prismaProFormulas = new BlockingCollection<PrismaProFormula>(recipes.BoundedCapacity);

            //create separate consumer/producer connection from file to TransformRecipes if disableTempFile is false
            if (!DisableTempFile)
                taskList.Add(Task.Run(() => importExportHelper.ReadRecipesFromTempFile(slimRecipes, TempFilePath, cancellationToken, cancellationTokenSource), cancellationToken));

            // In temp-file mode this stage runs three tasks: the file reader feeds slimRecipes,
            // TransformRecipes consumes them, and WriteFormulasToStream writes the result. In
            // memory mode slimRecipes already holds every recipe and is already completed.
            taskList.Add(Task.Run(() => TransformRecipes(prismaProFormulas, productCodeProductNameDictionary, prismaProProductList, 
                slimRecipes, cans, progress, cancellationToken), cancellationToken));
            taskList.Add(Task.Run(() => WriteFormulasToStream(prismaProFormulas, streamWriter, cancellationToken), cancellationToken));

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();

            // Closing the StreamWriter also closes the stream the caller passed in, so that stream
            // cannot be written to after this method returns.
            streamWriter.WriteLine("## - EOF");
            streamWriter.Close();
        }

        /// <summary>
        /// Builds the settings record from the unit properties. The creation date is local time,
        /// the comment is empty, surcharge and VAT are zero, and the same unit name, type and ratio
        /// serve for both quantities and colorant prices.
        /// </summary>
        private PrismaProFile TransformSettings()
        {
            return new PrismaProFile
            {
                FormulaType = FormulaType.STANDARD,
                FormulaSet = FormulaSet.COMPLETE,
                CreationDate = DateTime.Now,
                FormulaQuantityUnitSpecificationName = UnitSpecificationName,
                FormulaQuantityUnitSpecificationType = UnitSpecificationType,
                FormulaQuantityUnitRatio = Ratio,
                Comment = "",
                PriceCalculationModelSurcharge = decimal.Zero,
                PriceCalculationModelVatPercentage = decimal.Zero,
                ColorantPriceUnitSpecificationName = UnitSpecificationName,
                ColorantPriceUnitSpecificationType = UnitSpecificationType,
                ColorantPriceUnitRatio = Ratio
            };
        }

        /// <summary>
        /// Consumes recipes until the producer has completed the collection and it is empty. For
        /// each recipe it makes sure the colorant set is cached, optionally updates product codes,
        /// and records the collection name once. It then forwards the recipe as a SlimRecipe or
        /// hands it to the temp file.
        /// </summary>
        private void TransformResults(BlockingCollection<Result> recipes, List<ColorantSet> colorantSets, 
            bool enableProductCodeUpdate, List<string> collectionNames, BlockingCollection<SlimRecipe> slimRecipes,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken, int completeRecipeAmount)
        {
            // Progress total is completeRecipeAmount when positive, otherwise recipes.Count at
            // this moment. That count can be lower than the final number if the producer is still
            // adding; for example, with -1 and 40 items queued the total is 40.
            var collectionLengthRecipes = completeRecipeAmount > 0 ? completeRecipeAmount : recipes.Count;
            var progressCounter = 0;
            var productCodeMaps = new Dictionary<Guid, ProductCodeMap>();
            // IsCompleted turns true only after CompleteAdding and after the last item is taken.
            // The 100 ms TryTake timeout lets the loop check cancellation while it waits for new
            // items.
            while (!recipes.IsCompleted)
            {
                if (!recipes.TryTake(out var recipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                else
                {
                    // Recipes without a colorant set skip loading and product code updates, but
                    // they are still counted, recorded and forwarded.
                    if (recipe.ColorantSetOid != null)
                    {
                        // Linear search of the cache. The add below only runs on a miss, which
                        // keeps each Oid unique, so SingleOrDefault never meets duplicates.
                        var colorantSet = colorantSets.SingleOrDefault(cs => cs.Oid == recipe.ColorantSetOid.Value);
                        if (colorantSet == null)
                        {
                            colorantSet = colorantSetRepository.GetSingleRecipe(recipe.ColorantSetOid.Value, cancellationToken);
                            colorantSets.Add(colorantSet);
                        }

                        if (enableProductCodeUpdate)
                        {
                            // Runs for every recipe with a colorant set, sharing productCodeMaps
                            // across recipes within this pass.
                            productCodeUpdateHandler.UpdateProductCodes(productCodeMaps, colorantSet, recipe, progress, cancellationToken);
                        }
                    }

                    // A recipe Oid missing from the dictionary throws here, before the recipe is
                    // forwarded.
                    var collectionName = RecipeProductSubProductDictionary[recipe.Oid].Item2;
                    // List.Contains keeps the names unique in first-seen order. That order becomes
                    // the row order of the Collections extra table.
                    if (!collectionNames.Contains(collectionName))
                    {
                        collectionNames.Add(collectionName);
                    }

                    if (slimRecipes == null)
                    {
                        // Temp-file mode: the helper stores the full recipe under TempFilePath,
                        // and ReadRecipesFromTempFile reads it back in the formula stage.
                        importExportHelper.WriteRecipeToTempFile(recipe, TempFilePath);
                    }
                    else
                    {
                        // The TryAdd argument is evaluated on every attempt, so a failed add
                        // converts the recipe to a SlimRecipe again on the next retry.
                        while (!slimRecipes.TryAdd(
                            importExportHelper.ConvertRecipeToSlimRecipe(recipe), 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }

                    progressCounter++;
                    progress?.Report(new ProgressInformation($"Transform Result: {recipe.Name}", null, 0,
                        progressCounter, collectionLengthRecipes));
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            // Only the in-memory path has a collection to complete; in temp-file mode slimRecipes
            // is null and this does nothing. Without completion, TransformRecipes would never see
            // IsCompleted and would poll forever.
            slimRecipes?.CompleteAdding();
        }

        /// <summary>
        /// Produces one colorant row per approved colorant ingredient of each cached set, in set
        /// order and then ingredient order. Ingredients whose Approved is false or null are
        /// skipped. A colorant present in two sets yields two rows, because nothing removes
        /// duplicates.
        /// </summary>
        private void TransformColorants(BlockingCollection<PrismaProColorant> prismaProColorants, List<ColorantSet> colorantSets,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            var collectionLength = colorantSets.Count;
            var progressCounter = 0;
            foreach (var colorantSet in colorantSets)
            {
                foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
                {
                    if ((colorantSetIngredient.Ingredient.IngredientType == IngredientType.Colorant) && (colorantSetIngredient.Ingredient.Approved ?? false))
                    {
                        // Missing data falls back to defaults: an empty code or name, and 0 for
                        // density and price. Surcharge is fixed at 1 and the kind is always
                        // DISPENSED.
                        var prismaProColorant = new PrismaProColorant
                        {
                            Code = colorantSetIngredient.Ingredient.ProductCode ?? string.Empty,
                            Density = (decimal)(colorantSetIngredient.Ingredient.Density ?? 0),
                            Kind = ColorantKind.DISPENSED,
                            Name = colorantSetIngredient.Ingredient.Name ?? string.Empty,
                            PricePerUnit = colorantSetIngredient.Ingredient.GlobalPrice ?? decimal.Zero,
                            Rgb = this.GetBgrValue(colorantSetIngredient.Ingredient.DisplayColorOverWhiteBlack),
                            Surcharge = decimal.One
                        };
                        // Bounded add retried every 100 ms, so a full buffer cannot hold the
                        // producer past cancellation.
                        while (!prismaProColorants.TryAdd(prismaProColorant, 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                progressCounter++;
                progress?.Report(new ProgressInformation($"Transform ColorantSet: {colorantSet.Name}", null, 0,
                    progressCounter, collectionLength));
                cancellationToken.ThrowIfCancellationRequested();
            }
            // Lets WriteColorantsToStream leave its loop. With no colorant sets the table still
            // gets its header and end marker.
            prismaProColorants.CompleteAdding();
        }

        /// <summary>
        /// Builds one product per pair of colorant set and generated product code; 2 sets and 3
        /// codes give 6 products, with each code appearing twice. Each product carries the set's
        /// approved bases and one can size per can.
        /// </summary>
        private void TransformProducts(BlockingCollection<PrismaProProduct> prismaProProducts, List<PrismaProProduct> prismaProProductList, 
            List<ColorantSet> colorantSets, Dictionary<string, string> productList, ICollection<CanData> cans, 
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            // Matches the number of products emitted, since the inner loop always adds exactly one
            // product per iteration.
            var collectionLength = colorantSets.Count * productList.Count;
            var progressCounter = 0;
            foreach (var colorantSet in colorantSets)
            {
                foreach (var productDictionary in productList)
                {
                    var prismaProProduct = new PrismaProProduct
                    {
                        Code = productDictionary.Key,
                        Name = productDictionary.Value
                    };
                    var prismaProBases = new List<PrismaProBase>();
                    // Only approved base ingredients become bases. Every base gets factor 1, and a
                    // null name is carried through to the writer, which prints it as empty.
                    foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
                    {
                        if (colorantSetIngredient.Ingredient.IngredientType == IngredientType.Base)
                        {
                            if (colorantSetIngredient.Ingredient.Approved ?? false)
                            {
                                prismaProBases.Add(new PrismaProBase
                                {
                                    Code = colorantSetIngredient.Ingredient.ProductCode ?? string.Empty,
                                    Name = colorantSetIngredient.Ingredient.Name,
                                    Factor = decimal.One
                                });
                            }
                        }
                    }

                    prismaProProduct.Bases = prismaProBases;

                    // This holds the colorant set's Oid. A can is flagged IsT when its
                    // ColorantSetOid equals it, and only flagged sizes produce prefilled cans
                    // later.
                    var ingredientGuid = colorantSet.Oid;
                    var prismaProCanSizes = new List<PrismaProCanSize>();
                    foreach (var can in cans)
                    {
                        // A null MinimumAmount gives can size 0. The unit comes from
                        // GetCanSizeUnit, which folds several dosage units together.
                        var prismaProCanSize = new PrismaProCanSize
                        {
                            CanSize = (decimal)(can.MinimumAmount ?? 0),
                            CanSizeUnit = GetCanSizeUnit((DOSAGE_UNIT)can.DosageUnit),
                            IsT = ingredientGuid == can.ColorantSetOid,
                            CanData = can
                        };

                        var canDataBinderProductCodeList = new List<string>();
                        // For this can, collects the product codes of binders that match approved
                        // ingredients of the set by Oid, in ingredient order. A can without
                        // binders yields an empty list, so TransformPrefilledCans emits nothing
                        // for it.
                        foreach (var ingredient in colorantSet.ColorantSetIngredient)
                        {
                            if (can.CanDataBinder == null) continue;
                            var canDataBinder = can.CanDataBinder.FirstOrDefault(cdb => cdb.Binder.Oid == ingredient.Ingredient.Oid);
                            if (canDataBinder?.Binder == null) continue;
                            if (ingredient.Ingredient.Approved ?? false)
                            {
                                canDataBinderProductCodeList.Add(canDataBinder.Binder.ProductCode);
                            }
                        }

                        prismaProCanSize.CanDataBinderProductCodeList = canDataBinderProductCodeList;

                        prismaProCanSizes.Add(prismaProCanSize);
                    }
                    prismaProProduct.CanSizes = prismaProCanSizes;
                    while (!prismaProProducts.TryAdd(prismaProProduct, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    // Added to the shared list after it is queued, so the list keeps the same
                    // order as the Product Table rows.
                    prismaProProductList.Add(prismaProProduct);

                    progressCounter++;
                    progress?.Report(new ProgressInformation($"Transform Product: {productDictionary.Value}", null, 0,
                        progressCounter, collectionLength));
                    cancellationToken.ThrowIfCancellationRequested();
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            prismaProProducts.CompleteAdding();
        }

        /// <summary>
        /// Emits one component per base of each product, repeated for every colorant set; 2 sets
        /// and 6 products with one base each give 12 rows. Each base is matched back to an
        /// ingredient of the current set by name to take density and colour.
        /// </summary>
        private void TransformPrefilledComponents(BlockingCollection<PrismaProPrefilledComponent> prismaProPrefilledComponents, 
            List<ColorantSet> colorantSets, List<PrismaProProduct> prismaProProducts, 
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            var collectionLength = colorantSets.Count * prismaProProducts.Count;
            var progressCounter = 0;
            foreach (var colorantSet in colorantSets)
            {
                foreach (var product in prismaProProducts)
                {
                    foreach (var baseBaseObject in product.Bases)
                    {
                        var prefilledComponent = new PrismaProPrefilledComponent();
                        prefilledComponent.BaseCode = baseBaseObject.Code;

                        ColorantSet_Ingredient ingredient = null;
                        // The search does not stop at the first match, so with duplicate names the
                        // last matching ingredient supplies density and colour.
                        foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
                        {
                            // Uses the ingredient's Name as the receiver, so an ingredient with a
                            // null Name throws NullReferenceException here.
                            if (colorantSetIngredient.Ingredient.Name.Equals(baseBaseObject.Name))
                            {
                                ingredient = colorantSetIngredient;
                            }
                        }

                        // Without a match, Density and Rgb keep whatever a new
                        // PrismaProPrefilledComponent starts with.
                        if (ingredient != null)
                        {
                            // A null density becomes 1 in this table, whereas the colorant table
                            // turns a null density into 0.
                            prefilledComponent.Density = ingredient.Ingredient.Density != null ? (decimal)ingredient.Ingredient.Density : decimal.One;
                            prefilledComponent.Rgb = this.GetBgrValue(ingredient.Ingredient.DisplayColorOverWhiteBlack);
                        }

                        prefilledComponent.ProductCode = product.Code;
                        while (!prismaProPrefilledComponents.TryAdd(prefilledComponent, 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }

                    progressCounter++;
                    progress?.Report(new ProgressInformation($"Transform Prefilled Component: {product.Name}", null, 0,
                        progressCounter, collectionLength));
                    cancellationToken.ThrowIfCancellationRequested();
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            prismaProPrefilledComponents.CompleteAdding();
        }

        /// <summary>
        /// For each product, walks only the can sizes flagged IsT. It produces one prefilled-can
        /// row per binder product code collected for that size, and reports progress once per
        /// product.
        /// </summary>
        private void TransformPrefilledCans(BlockingCollection<PrismaProPrefilledCan> prismaProPrefilledCans, 
            List<PrismaProProduct> prismaProProducts, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            var collectionLength = prismaProProducts.Count;
            var progressCounter = 0;
            foreach (var product in prismaProProducts)
            {
                foreach (var canSize in product.CanSizes)
                {
                    if (!canSize.IsT) continue;
                    foreach (var productCode in canSize.CanDataBinderProductCodeList)
                    {
                        var prismaProPrefilledCan = CreatePrefilled(productCode, product, canSize, canSize.CanData);
                        if (prismaProPrefilledCan != null)
                        {
                            while (!prismaProPrefilledCans.TryAdd(prismaProPrefilledCan,
                                100))
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                        else
                        {
                            // CreatePrefilled returns null for an empty code or when no binder has
                            // that code. That ends this stage with a plain Exception naming the
                            // code.
                            throw new Exception("Binder with product code '" + productCode + "' not found.");
                        }
                    }
                }

                progressCounter++;
                progress?.Report(new ProgressInformation($"Transform Prefilled Can for Product: {product.Name}", null, 0,
                    progressCounter, collectionLength));
                cancellationToken.ThrowIfCancellationRequested();
            }
            prismaProPrefilledCans.CompleteAdding();
        }

        /// <summary>
        /// Turns each SlimRecipe into one formula row. The collection name and product code come
        /// from the dictionaries, and the can size and unit from the first product's first can
        /// size. The base code is that of the highest-concentration base, and colorant amounts are
        /// converted to UnitSpecificationName.
        /// </summary>
        private void TransformRecipes(BlockingCollection<PrismaProFormula> prismaProFormulas, Dictionary<string, string> productCodeProductNameDictionary,
            List<PrismaProProduct> prismaProProducts, BlockingCollection<SlimRecipe> recipes, ICollection<CanData> cans,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken, int completeRecipeAmount = -1)
        {
            // The caller does not pass completeRecipeAmount, so the total is the number of
            // SlimRecipes queued when this task starts.
            var collectionLength = completeRecipeAmount > 0 ? completeRecipeAmount : recipes.Count;
            var progressCounter = 0;
            while (!recipes.IsCompleted)
            {
                if (!recipes.TryTake(out var slimRecipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                else
                {
                    var prismaProFormula = new PrismaProFormula();
                    // Item1 selects the product code below, and Item2 is the collection name
                    // written in the first column.
                    var recipeSubProductDictionaryValues = RecipeProductSubProductDictionary[slimRecipe.Oid];

                    var productName = recipeSubProductDictionaryValues.Item1;
                    var collectionName = recipeSubProductDictionaryValues.Item2;
                    prismaProFormula.CollectionName = collectionName;

                    ICollection<string> productCodes = new List<string>();
                    // Takes the first code whose product name matches, so ProductCodes holds at
                    // most one entry. With no match it stays empty and the product column is left
                    // blank.
                    foreach (var dic in productCodeProductNameDictionary)
                    {
                        if (dic.Value.Equals(productName))
                        {
                            productCodes.Add(dic.Key);
                            break;
                        }
                    }
                    prismaProFormula.ProductCodes = productCodes;

                    prismaProFormula.ColorName = slimRecipe.Name;
                    // Requires at least one product with at least one can size, otherwise
                    // ElementAt throws ArgumentOutOfRangeException. Every formula uses this same
                    // size and unit.
                    var prismaProCanSize = prismaProProducts.ElementAt(0).CanSizes.ElementAt(0);
                    prismaProFormula.BasedOnAmount = prismaProCanSize.CanSize;
                    prismaProFormula.CanSizeUnit = prismaProCanSize.CanSizeUnit;
                    SlimSolidRecipe firstBase = null;

                    // Bases come first, then all other ingredients, each group sorted by
                    // descending concentration. Null concentrations compare lowest, so they sort
                    // last within their group.
                    var orderedSolidRecipes = slimRecipe.SolidRecipes
                        .Where(i => i.IngredientType == (int)IngredientType.Base)
                        .OrderByDescending(i => i.FormulationConcentration).ToList();
                    orderedSolidRecipes.AddRange(slimRecipe.SolidRecipes.Where(i => i.IngredientType != (int)IngredientType.Base)
                        .OrderByDescending(i => i.FormulationConcentration).ToList());


                    // Because bases lead the ordered list, this picks the base with the highest
                    // concentration. A recipe with no base gets an empty BaseCode.
                    foreach (var solidRecipe in orderedSolidRecipes)
                    {
                        if (solidRecipe.IngredientType == (int)IngredientType.Base)
                        {
                            firstBase = solidRecipe;
                            break;
                        }
                    }

                    prismaProFormula.BaseCode = firstBase == null ? "" : firstBase.ProductCode;

                    prismaProFormula.ColorantAmounts = new Collection<PrismaProColorantAmount>();
                    foreach (var solidRecipe in orderedSolidRecipes)
                    {
                        // Only colorants get amount columns; ingredients that are neither base nor
                        // colorant are left out of the row.
                        if (solidRecipe.IngredientType == (int)IngredientType.Colorant)
                        {
                            var prismaProColorantAmount = new PrismaProColorantAmount();
                            if (solidRecipe.FormulationConcentration != null)
                                IsAmountValid((double)solidRecipe.FormulationConcentration,
                                    (DOSAGE_UNIT)cans.ElementAt(0).DosageUnit);

                            // KG has no case in ConvertUnitSpecificationNameToDosageUnit and maps
                            // to litre; the division by Ratio below then scales the factor for KG.
                            var dosageUnitToConvertTo = ConvertUnitSpecificationNameToDosageUnit(UnitSpecificationName);
                            // Every amount is converted from the first can's dosage unit,
                            // whichever can the recipe belongs to, and an empty cans collection
                            // throws here.
                            var unitConversionFactor =
                                unitHelper.UnitConversionFactor((DOSAGE_UNIT)cans.ElementAt(0).DosageUnit, dosageUnitToConvertTo);

                            if (UnitSpecificationName == UnitSpecificationName.KG)
                                unitConversionFactor /= (double)(this.Ratio);

                            // A null concentration gives an amount of 0, which
                            // WriteFormulasToStream prints as two empty fields. Example:
                            // concentration 2.5 with a factor of 1000 gives 2500.
                            prismaProColorantAmount.ColorantAmount = (decimal)(solidRecipe.FormulationConcentration.GetValueOrDefault() * unitConversionFactor);
                            prismaProColorantAmount.ColorantCode = solidRecipe.ProductCode ?? "";

                            prismaProFormula.ColorantAmounts.Add(prismaProColorantAmount);
                        }
                    }

                    // Without a creation date, FormulaDate keeps its initial value and is still
                    // printed as yyyy-MM-dd.
                    if (slimRecipe.CreationDate != null)
                    {
                        prismaProFormula.FormulaDate = slimRecipe.CreationDate.Value;
                    }

                    prismaProFormula.Surcharge = Decimal.Zero;
                    // ColorPreview must not be null, because GetBgrValue splits it directly.
                    prismaProFormula.Rgb = this.GetBgrValue(slimRecipe.ColorPreview);
                    prismaProFormula.FormulaKind = FormulaKind.COLLECTION;
                    while (!prismaProFormulas.TryAdd(prismaProFormula, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    progressCounter++;
                    progress?.Report(new ProgressInformation($"Transform Formula: {slimRecipe.Name}", null, 0,
                        progressCounter, collectionLength));
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            prismaProFormulas.CompleteAdding();
        }

        /// <summary>
        /// Builds exactly one table, named Collections, with one row per collection name holding a
        /// single COLLECTION_NAME field. With no names the table has no rows, and
        /// WriteExtraTablesToStream skips it entirely.
        /// </summary>
        private void TransformExtraTables(BlockingCollection<PrismaProExtraTable> prismaProExtraTables, IList<string> collectionNames, 
            CancellationToken cancellationToken)
        {
            var prismaProExtraTable = new PrismaProExtraTable();
            prismaProExtraTable.TableName = "Collections";
            prismaProExtraTable.ExtraFieldsPerRow = new List<ICollection<PrismaProExtraField>>(collectionNames.Count);
            foreach (var collectionName in collectionNames)
            {
                var prismaProExtraField = new PrismaProExtraField
                {
                    ExtraFieldHeader = "COLLECTION_NAME",
                    ExtraFieldValue = collectionName
                };

                ICollection<PrismaProExtraField> fields = new List<PrismaProExtraField>(1);
                fields.Add(prismaProExtraField);

                prismaProExtraTable.ExtraFieldsPerRow.Add(fields);
                cancellationToken.ThrowIfCancellationRequested();
            }

            while (!prismaProExtraTables.TryAdd(prismaProExtraTable, 100))
            {
                cancellationToken.ThrowIfCancellationRequested();
            }
            prismaProExtraTables.CompleteAdding();
        }


        /// <summary>
        /// Maps the export unit to the dosage unit used for conversion. Any name without a case
        /// here, KG included, falls back to litre.
        /// </summary>
        private Selratia.Domain.Constants.DOSAGE_UNIT ConvertUnitSpecificationNameToDosageUnit(
            Selratia.Domain.ImportExport.PrismaPro.UnitSpecificationName unitSpecificationName)
        {
            switch (unitSpecificationName)
            {
                case UnitSpecificationName.ML: return DOSAGE_UNIT.MILLI_LITER;
                case UnitSpecificationName.LITER: return DOSAGE_UNIT.LITER;
                case UnitSpecificationName.Ounce: return DOSAGE_UNIT.OUNCE;
                case UnitSpecificationName.GRAM: return DOSAGE_UNIT.GRAMM;
                default: return DOSAGE_UNIT.LITER;
            }
        }

        /// <summary>
        /// Returns true when amount is at least MinimalDosageAmount / 384, scaled by the factor
        /// from UL to the given unit. The division is done in double: a MinimalDosageAmount of 384
        /// with a factor of 1 gives a threshold of 1.
        /// </summary>
        private bool IsAmountValid(double amount, DOSAGE_UNIT dosageUnit)
        {
            var unitConversionFactor = unitHelper.UnitConversionFactor(DOSAGE_UNIT.UL, dosageUnit);

            if (amount >= MinimalDosageAmount / 384 * unitConversionFactor)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates short product codes from distinct product names: the first character of the
        /// name followed by a counter. Example: names Alpha, Apex, Beta give A0, A1 (A0 taken) and
        /// B1, because the counter is never reset between names.
        /// </summary>
        private Dictionary<string, string> GetProductRows()
        {
            var productList = new Dictionary<string, string>();
            ICollection<Tuple<string, string>> productNameCollection = new List<Tuple<string, string>>();

            foreach (var recipeProduct in RecipeProductSubProductDictionary)
            {
                // Tuple equality compares both strings, so entries with the same product and
                // collection names collapse into one.
                if (!productNameCollection.Contains(recipeProduct.Value))
                {
                    productNameCollection.Add(recipeProduct.Value);
                }
            }

            var i = 0;
            foreach (var productName in productNameCollection)
            {
                var pn = productName.Item1;
                // Checking values means a product name that appears under several collections
                // still gets only one code.
                if (!productList.ContainsValue(pn))
                {
                    // Raises the counter until the code is free. An empty product name makes pn[0]
                    // throw IndexOutOfRangeException.
                    while (productList.ContainsKey(pn[0] + i.ToString()))
                    {
                        i++;
                    }
                    productList.Add(pn[0] + i.ToString(), pn);
                }
            }

            return productList;
        }

        /// <summary>
        /// Writes the file header and the ##7 settings table. It first switches the calling thread
        /// to a copy of its culture with '.' as every decimal separator, so numeric fields use
        /// dots; the change stays on that thread after the method returns.
        /// </summary>
        private void WriteFileSettings(PrismaProFile prismaProFile, StreamWriter streamWriter)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            streamWriter.WriteLine("*** SDF file ***");
            // The version line carries today's date, separate from the Creation Date field; both
            // are written as yyyy-MM-dd.
            streamWriter.WriteLine("Version:4.01,{0:yyyy-MM-dd}", DateTime.Now);
            streamWriter.WriteLine("##7 - Settings");
            streamWriter.WriteLine("Formula Type:,{0}", StringEnum.GetStringValue(prismaProFile.FormulaType));
            streamWriter.WriteLine("Formula Set:,{0}", StringEnum.GetStringValue(prismaProFile.FormulaSet));
            streamWriter.WriteLine("Creation Date:,{0:yyyy-MM-dd}", prismaProFile.CreationDate);
            streamWriter.WriteLine("Formula quantity unit specification:");
            streamWriter.WriteLine("Name:,{0}", StringEnum.GetStringValue(prismaProFile.FormulaQuantityUnitSpecificationName));
            streamWriter.WriteLine("Type:,{0}", StringEnum.GetStringValue(prismaProFile.FormulaQuantityUnitSpecificationType));
            // The format drops trailing zeros, so 0.001 prints as 0.001 and 1 prints as 1.
            var formulaQuantityUnitRatio = prismaProFile.FormulaQuantityUnitRatio.ToString("##0.########");
            streamWriter.WriteLine("Ratio:,{0}", formulaQuantityUnitRatio);
            // Comment is cut to 30 characters; an empty comment leaves nothing after the comma.
            streamWriter.WriteLine("Comment:,{0}", this.TrimValueToSize(prismaProFile.Comment, 30));
            streamWriter.WriteLine("Price calculation model:");
            streamWriter.WriteLine("Surcharge:,{0:##0.##}", prismaProFile.PriceCalculationModelSurcharge);
            streamWriter.WriteLine("VAT Precentage:,{0:##0.##}", prismaProFile.PriceCalculationModelVatPercentage);
            streamWriter.WriteLine("Colourant price unit specification: Price per");
            streamWriter.WriteLine("Name:,{0}", StringEnum.GetStringValue(prismaProFile.ColorantPriceUnitSpecificationName));
            streamWriter.WriteLine("Type:,{0}", StringEnum.GetStringValue(prismaProFile.ColorantPriceUnitSpecificationType));
            var colorantPriceUnitRatio = prismaProFile.ColorantPriceUnitRatio.ToString("##0.########");
            streamWriter.WriteLine("Ratio:,{0}", colorantPriceUnitRatio);
            // Hash is written with an empty value.
            streamWriter.WriteLine("Hash:,");
            streamWriter.WriteLine("##7 - END TABLE");
        }

        /// <summary>
        /// Each Write method sets its own culture copy because it runs on a thread-pool thread from
        /// Task.Run, where the setting made in WriteFileSettings does not apply. The header comes
        /// from the field headers of the first row only, and values are written unquoted.
        /// </summary>
        private void WriteExtraTablesToStream(BlockingCollection<PrismaProExtraTable> prismaProExtraTables, StreamWriter streamWriter, 
            CancellationToken cancellationToken)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            if (prismaProExtraTables != null)
            {
                while (!prismaProExtraTables.IsCompleted)
                {
                    if (!prismaProExtraTables.TryTake(out var prismaProExtraTable, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    else if (prismaProExtraTable.ExtraFieldsPerRow == null || prismaProExtraTable.ExtraFieldsPerRow.Count == 0)
                    {
                        // A table without rows writes nothing, not even its ##6 markers.
                        continue;
                    }
                    else
                    {
                        streamWriter.WriteLine("##6 - {0}", prismaProExtraTable.TableName);
                        var extraFieldsPerRowHeader = "";
                        foreach (var extraField in prismaProExtraTable.ExtraFieldsPerRow.ElementAt(0))
                        {
                            extraFieldsPerRowHeader += extraField.ExtraFieldHeader + ",";
                        }

                        streamWriter.WriteLine(extraFieldsPerRowHeader.TrimEnd(','));

                        foreach (var extraFieldsPerRow in prismaProExtraTable.ExtraFieldsPerRow)
                        {
                            var extraFieldString = "";
                            foreach (var extraField in extraFieldsPerRow)
                            {
                                extraFieldString += extraField.ExtraFieldValue + ",";
                            }
                            streamWriter.WriteLine(extraFieldString.TrimEnd(','));
                        }

                        streamWriter.WriteLine("##6 - END TABLE");
                    }
                }
            }
        }

        /// <summary>
        /// Rows are buffered in a string and written after the collection completes, because the
        /// first colorant's extra fields extend the header, which must come before the rows. Code
        /// is cut to 6 characters and name to 30; density keeps up to three decimals, and price and
        /// surcharge up to two.
        /// </summary>
        private void WriteColorantsToStream(BlockingCollection<PrismaProColorant> prismaProColorants, StreamWriter streamWriter, 
            CancellationToken cancellationToken)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            if (prismaProColorants != null)
            {
                streamWriter.WriteLine("##5 - Colourant Table");
                var colourantTableHeader = "Colourant Code,Colourant Name,Density,RGB,Price per Unit,Surcharge,Kind";
                var colourantTableValue = "";
                var firstItemDone = true;

                while (!prismaProColorants.IsCompleted)
                {
                    if (!prismaProColorants.TryTake(out var prismaProColorant, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    else
                    {
                        colourantTableValue += string.Format("{0},{1},{2:#0.###},{3},{4:#######0.##},{5:##0.##},{6}",
                            this.TrimValueToSize(prismaProColorant.Code, 6),
                            this.TrimValueToSize(prismaProColorant.Name, 30),
                            prismaProColorant.Density,
                            prismaProColorant.Rgb,
                            prismaProColorant.PricePerUnit,
                            prismaProColorant.Surcharge,
                            prismaProColorant.Kind);

                        if (prismaProColorant.ExtraFields != null)
                        {
                            foreach (var prismaProExtraField in prismaProColorant.ExtraFields)
                            {
                                // Only the first item adds extra-field headers; every item appends
                                // its own values regardless of their headers.
                                if (firstItemDone)
                                    colourantTableHeader += "," + prismaProExtraField.ExtraFieldHeader;
                                colourantTableValue += "," + prismaProExtraField.ExtraFieldValue;
                            }
                        }

                        colourantTableValue += Environment.NewLine;
                        firstItemDone = false;
                    }
                }

                streamWriter.WriteLine(colourantTableHeader);
                streamWriter.Write(colourantTableValue);
                streamWriter.WriteLine("##5 - END TABLE");
            }
        }

        /// <summary>
        /// Buffers like the colorant writer. The header grows from the first product only: its
        /// can-size labels, then its bases written as code=name, then its extra fields. Code is cut
        /// to 6 characters and name to 30.
        /// </summary>
        private void WriteProductsToStream(BlockingCollection<PrismaProProduct> prismaProProducts, StreamWriter streamWriter, CancellationToken cancellationToken)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            if (prismaProProducts != null)
            {
                streamWriter.WriteLine("##4 - Product Table");
                var productHeader = "Product Code,Product Name";
                var productValue = "";
                var firstItemDone = true;

                while (!prismaProProducts.IsCompleted)
                {
                    if (!prismaProProducts.TryTake(out var prismaProProduct, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    else
                    {
                        productValue += this.TrimValueToSize(prismaProProduct.Code, 6) + "," + this.TrimValueToSize(prismaProProduct.Name, 30);
                        if (prismaProProduct.CanSizes != null)
                        {
                            foreach (var canSize in prismaProProduct.CanSizes)
                            {
                                // Each can label becomes a header column, and each row marks its
                                // sizes with T or leaves the cell empty.
                                if (firstItemDone)
                                    productHeader += "," + canSize.Label;
                                productValue += "," + (canSize.IsT ? "T" : "");
                            }
                        }

                        if (prismaProProduct.Bases != null)
                        {
                            foreach (var b in prismaProProduct.Bases)
                            {
                                // Base headers are cut to 15 and 20 characters. Row cells carry
                                // the base factor with up to two decimals, which TransformProducts
                                // always sets to 1.
                                if (firstItemDone)
                                    productHeader += "," + this.TrimValueToSize(b.Code, 15) + "=" +
                                                     this.TrimValueToSize(b.Name, 20);
                                productValue += $",{b.Factor:#0.##}";
                            }
                        }

                        if (prismaProProduct.ExtraFields != null)
                        {
                            foreach (var prismaProExtraField in prismaProProduct.ExtraFields)
                            {
                                if (firstItemDone)
                                    productHeader += "," + prismaProExtraField.ExtraFieldHeader;
                                productValue += "," + prismaProExtraField.ExtraFieldValue;
                            }
                        }

                        productValue += Environment.NewLine;
                        firstItemDone = false;
                    }
                }

                streamWriter.WriteLine(productHeader);
                streamWriter.Write(productValue);
                streamWriter.WriteLine("##4 - END TABLE");
            }
        }

        /// <summary>
        /// Same buffering as the other tables. Base code is cut to 15 characters and product code
        /// to 6, density keeps up to three decimals, and Rgb is the integer built by GetBgrValue.
        /// </summary>
        private void WritePrefilledComponentsToStream(BlockingCollection<PrismaProPrefilledComponent> prismaProPrefilledComponents,
            StreamWriter streamWriter, CancellationToken cancellationToken)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            if (prismaProPrefilledComponents != null)
            {
                streamWriter.WriteLine("##3 - Prefilled Component Table");
                var prefilledComponentHeader = "Base Code,Product Code,Density,RGB";
                var preFilledComponentValue = "";
                var firstItemDone = true;

                while (!prismaProPrefilledComponents.IsCompleted)
                {
                    if (!prismaProPrefilledComponents.TryTake(out var prismaProPrefilledComponent, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    else
                    {
                        preFilledComponentValue +=
                            string.Format("{0},{1},{2:#0.###},{3}",
                                this.TrimValueToSize(prismaProPrefilledComponent.BaseCode, 15),
                                this.TrimValueToSize(prismaProPrefilledComponent.ProductCode, 6),
                                prismaProPrefilledComponent.Density,
                                prismaProPrefilledComponent.Rgb);

                        if (prismaProPrefilledComponent.ExtraFields != null)
                        {
                            foreach (var prismaProExtraField in prismaProPrefilledComponent.ExtraFields)
                            {
                                if (firstItemDone)
                                    prefilledComponentHeader += "," + prismaProExtraField.ExtraFieldHeader;
                                preFilledComponentValue += "," + prismaProExtraField.ExtraFieldValue;
                            }
                        }

                        preFilledComponentValue += Environment.NewLine;
                        firstItemDone = false;
                    }
                }

                streamWriter.WriteLine(prefilledComponentHeader);
                streamWriter.Write(preFilledComponentValue);
                streamWriter.WriteLine("##3 - END TABLE");
            }
        }

        /// <summary>
        /// Same buffering as the other tables. Price and surcharge print with up to two decimals,
        /// and both are always zero as built by CreatePrefilled.
        /// </summary>
        private void WritePrefilledCansToStream(BlockingCollection<PrismaProPrefilledCan> prismaProPrefilledCans,
            StreamWriter streamWriter, CancellationToken cancellationToken)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            if (prismaProPrefilledCans != null)
            {
                streamWriter.WriteLine("##2 - Prefilled Can Table");
                var prefilledCanHeader = "Base Code,Product Code,Can,Price per Can,Surcharge,Fill";
                var preFilledCanValue = "";
                var firstItemDone = true;

                while (!prismaProPrefilledCans.IsCompleted)
                {
                    if (!prismaProPrefilledCans.TryTake(out var prismaProPrefilledCan, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    else
                    {
                        // FillPercentage prints with up to two decimals, for example 25 for a 0.5
                        // prefill in a can whose minimum amount is 2.
                        preFilledCanValue += string.Format("{0},{1},{2},{3:#######0.##},{4:##0.##},{5:##0.##}",
                            this.TrimValueToSize(prismaProPrefilledCan.BaseCode, 15),
                            this.TrimValueToSize(prismaProPrefilledCan.ProductCode, 6),
                            prismaProPrefilledCan.Label,
                            prismaProPrefilledCan.PricePerCan,
                            prismaProPrefilledCan.Surcharge,
                            prismaProPrefilledCan.FillPercentage);

                        if (prismaProPrefilledCan.ExtraFields != null)
                        {
                            foreach (var prismaProExtraField in prismaProPrefilledCan.ExtraFields)
                            {
                                if (firstItemDone)
                                    prefilledCanHeader += "," + prismaProExtraField.ExtraFieldHeader;
                                preFilledCanValue += "," + prismaProExtraField.ExtraFieldValue;
                            }
                        }

                        preFilledCanValue += Environment.NewLine;
                        firstItemDone = false;
                    }
                }

                streamWriter.WriteLine(prefilledCanHeader);
                streamWriter.Write(preFilledCanValue);
                streamWriter.WriteLine("##2 - END TABLE");
            }
        }

        /// <summary>
        /// Unlike the other writers, this one writes each row as soon as it is taken. The header is
        /// written just before the first row, built from that first formula's kind and colorant
        /// count.
        /// </summary>
        private void WriteFormulasToStream(BlockingCollection<PrismaProFormula> prismaProFormulas, StreamWriter streamWriter,
            CancellationToken cancellationToken)
        {
            var currentCultureInfoClone = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            currentCultureInfoClone.NumberFormat.NumberDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.CurrencyDecimalSeparator = ".";
            currentCultureInfoClone.NumberFormat.PercentDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCultureInfoClone;

            // Waits until a formula is queued or the producer completes, so the header can read
            // the first formula's kind.
            while (prismaProFormulas.Count == 0 && !prismaProFormulas.IsCompleted)
            {
                Task.Delay(100, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
            }

            streamWriter.WriteLine("##1 - Formula Table");

            // ElementAt(0) enumerates without removing, so the first formula is still taken by the
            // loop below. If no formulas arrive, the header is empty and never written.
            var formulaTableHeader =
                prismaProFormulas.Count > 0
                    ? StringEnum.GetStringValue(prismaProFormulas.ElementAt(0).FormulaKind) +
                      ",Product Code,Colour Name,Based on Cansize,Based on Unit,Base"
                    : "";
            var formulaTableValue = "";
            var firstItemDone = true;

            while (!prismaProFormulas.IsCompleted)
            {
                if (!prismaProFormulas.TryTake(out var prismaProFormula, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                else
                {
                    var productCodes = "";
                    if (prismaProFormula.ProductCodes != null)
                    {
                        // Several codes are joined inside one pair of quotes, each cut to 6
                        // characters. A single code is quoted on its own, and no code leaves the
                        // field empty and unquoted.
                        if (prismaProFormula.ProductCodes.Count > 1)
                        {
                            productCodes = prismaProFormula.ProductCodes.Aggregate(productCodes,
                                (current, productCode) => current + (this.TrimValueToSize(productCode, 6) + ","));
                            productCodes = "\"" + productCodes.TrimEnd(',') + "\"";
                        }
                        else if (prismaProFormula.ProductCodes.Count == 1)
                        {
                            productCodes = "\"" + this.TrimValueToSize(prismaProFormula.ProductCodes.ElementAt(0), 6) + "\"";
                        }
                    }

                    // Collection name is cut to 30 characters, the colour name is quoted and cut
                    // to 30, the size keeps up to three decimals, and the base code is cut to 15.
                    formulaTableValue +=
                        $"{this.TrimValueToSize(prismaProFormula.CollectionName, 30)},{productCodes},{"\"" + this.TrimValueToSize(prismaProFormula.ColorName, 30) + "\""},{prismaProFormula.BasedOnAmount:#0.###},{StringEnum.GetStringValue(prismaProFormula.CanSizeUnit)},{this.TrimValueToSize(prismaProFormula.BaseCode, 15)}";

                    if (prismaProFormula.ColorantAmounts != null)
                    {
                        var i = 1;
                        foreach (var colorantAmount in prismaProFormula.ColorantAmounts)
                        {
                            // Colourant n/Quantity n pairs are added to the header only for the
                            // first formula's amounts. A later formula with more colorants writes
                            // more columns than the header has, and FixNumberOfIngredients pads
                            // for that afterwards.
                            if (firstItemDone)
                                formulaTableHeader += string.Format(",Colourant {0},Quantity {0}", i);
                            // Non-positive amounts still take their two columns but leave both
                            // empty, which keeps later pairs in position.
                            formulaTableValue += "," +
                                                  (colorantAmount.ColorantAmount > 0
                                                      ? this.TrimValueToSize(colorantAmount.ColorantCode, 6)
                                                      : "") + "," +
                                                  (colorantAmount.ColorantAmount > 0
                                                      ? colorantAmount.ColorantAmount.ToString("#######0.###")
                                                      : "");
                            i++;
                        }
                    }

                    if (firstItemDone)
                        formulaTableHeader += ",Formula_date,Surcharge,Rgb";
                    // These three columns always close the fixed part of each row; InsertColumns
                    // relies on them being last when there are no extra fields.
                    formulaTableValue +=
                        $",{prismaProFormula.FormulaDate:yyyy-MM-dd},{prismaProFormula.Surcharge:##0.##},{prismaProFormula.Rgb}";

                    if (prismaProFormula.ExtraFields != null)
                    {
                        foreach (var prismaProExtraField in prismaProFormula.ExtraFields)
                        {
                            if (firstItemDone)
                                formulaTableHeader += "," + prismaProExtraField.ExtraFieldHeader;
                            formulaTableValue += "," + prismaProExtraField.ExtraFieldValue;
                        }
                    }

                    if (firstItemDone)
                        streamWriter.WriteLine(formulaTableHeader);
                    streamWriter.WriteLine(formulaTableValue);
                    firstItemDone = false;
                }
            }
            streamWriter.WriteLine("##1 - END TABLE");
        }

        /// <summary>
        /// Returns an empty string when every check passes, otherwise a message that ends with a
        /// newline.
        /// </summary>
        public string ValidateRecipesAndCans(ICollection<Result> recipes,
            ICollection<CanData> cans)
        {
            //validation
            var result = string.Empty;
            result += this.ValidateAllSameColorantSet(recipes, cans);
            return result;
        }

        /// <summary>
        /// Checks that all recipes share one colorant set and that every can with a colorant set
        /// uses that same set.
        /// </summary>
        private string ValidateAllSameColorantSet(IEnumerable<Result> recipes,
            ICollection<CanData> cans)
        {
            //validation
            var result = string.Empty;
            Guid? colorantSetOid = default;
            foreach (var recipe in recipes)
            {
                //all recipes have same colorant set
                colorantSetOid ??= recipe.ColorantSet.Oid;
                // The first recipe fixes the expected Oid, and each later recipe is compared with
                // it.
                if (colorantSetOid != recipe.ColorantSet.Oid)
                {
                    // Assigned rather than appended, so result holds at most one line, and a can
                    // mismatch found later replaces this message.
                    result = ("Not all recipes have the same colorantset") + Environment.NewLine;
                }
            }

            foreach (var can in cans)
            {
                // Cans without a colorant set are skipped. With no recipes the expected Oid stays
                // null, so any can that has a set reports a mismatch.
                if (can.ColorantSetOid != null)
                    if (can.ColorantSetOid != colorantSetOid)
                        result = ("ColorantSet in can does not match colorant set from recipes") + Environment.NewLine;
            }

            return result;
        }

        /// <summary>
        /// Builds the prefilled-can row for one binder product code in one IsT can size. It returns
        /// null when the code is empty (after logging) or when the can has no binder with that
        /// code, and the caller turns null into an exception.
        /// </summary>
        private PrismaProPrefilledCan CreatePrefilled(string code, PrismaProProduct product, PrismaProCanSize canSize, CanData canData)
        {
            if (string.IsNullOrEmpty(code))
            {
                log.Error("Error: Product code of Binder is not defined.");
                return null;
            }

            CanData_Binder preFilled = null;
            if (canData.CanDataBinder != null)
                preFilled = canData.CanDataBinder.FirstOrDefault(cdb => cdb.Binder.ProductCode.Equals(code));

            if (preFilled != null)
            {
                // FillPercentage is the prefilled amount over the can's minimum amount, times 100:
                // 0.5 of 2 gives 25. If either value is missing, it is 0.
                var prefilledCan = new PrismaProPrefilledCan
                {
                    BaseCode = code,
                    CanSize = canSize.CanSize,
                    CanSizeUnit = canSize.CanSizeUnit,
                    FillPercentage =
                        preFilled.PrefilledAmount.HasValue && canData.MinimumAmount.HasValue
                            ? (decimal)(preFilled.PrefilledAmount.Value / canData.MinimumAmount.Value) * 100
                            : decimal.Zero,
                    PricePerCan = decimal.Zero,
                    ProductCode = product.Code,
                    Surcharge = decimal.Zero
                };
                return prefilledCan;
            }

            return null;
        }

        /// <summary>
        /// Parses the first value before any comma or semicolon as an ARGB integer and repacks it
        /// with red in the lowest byte: R=1, G=2, B=3 gives 1 + 512 + 196608 = 197121. A
        /// non-numeric first value gives 0, and null input throws.
        /// </summary>
        private int GetBgrValue(string colorpreview)
        {
            var splits = colorpreview.Split(',', ';');
            if (splits.Length > 0 && int.TryParse(splits[0], out _))
            {
                var colour = SelratiaColor.FromArgb(int.Parse(splits[0]));
                return colour.R + (colour.G * 256) + (colour.B * 256 * 256);
            }
            return 0;
        }

        /// <summary>
        /// Null or empty becomes an empty string, and longer values are cut: "ABCDEFGH" with size 6
        /// gives "ABCDEF".
        /// </summary>
        private string TrimValueToSize(string value, int size)
        {
            if (String.IsNullOrEmpty(value))
            {
                return "";
            }

            if (value.Length > size)
            {
                return value.Remove(size);
            }
            return value;
        }

        /// <summary>
        /// Several dosage units fold into one unit: UL and FL_OZ become LT, GRAMM and POUND become
        /// KG, and OUNCE becomes PoundCan. Any unlisted unit falls back to KG.
        /// </summary>
        private CanSizeUnit GetCanSizeUnit(DOSAGE_UNIT unit)
        {
            switch (unit)
            {
                case DOSAGE_UNIT.GRAMM: return CanSizeUnit.KG;
                case DOSAGE_UNIT.LITER: return CanSizeUnit.LT;
                case DOSAGE_UNIT.MILLI_LITER: return CanSizeUnit.ML;
                case DOSAGE_UNIT.UL: return CanSizeUnit.LT;
                case DOSAGE_UNIT.OUNCE: return CanSizeUnit.PoundCan;
                case DOSAGE_UNIT.POUND: return CanSizeUnit.KG;
                case DOSAGE_UNIT.KG: return CanSizeUnit.KG;
                case DOSAGE_UNIT.FL_OZ: return CanSizeUnit.LT;
                default: return CanSizeUnit.KG;
            }
        }

        /// <summary>
        /// There is a bug in Prisma. The Prisma tries to filter empty columns.
        /// This causes that columns are missing and all data shifts one column more.
        /// This code fixes the bug by add the missing columns at the correct place.
        /// There is no better known way, it is up to Prisma to fix this.
        /// </summary>
        /// <param name="fileName"></param>
        public void FixNumberOfIngredients(string fileName)
        {
            // The whole file is loaded into memory, padded in place by the private overload, and
            // written back over the same file.
            var lines = File.ReadAllLines(fileName);
            FixNumberOfIngredients(lines);
            File.WriteAllLines(fileName, lines);
        }

        /// <summary>
        /// Walks the lines between the ##1 start and end markers. The first of them is the header
        /// and sets the starting width, and any narrower row after it is padded with empty colorant
        /// columns. If a wider row appears, the header is widened and the whole pass reruns.
        /// </summary>
        private void FixNumberOfIngredients(string[] formulations)
        {
            bool isFormulationTable = false;
            bool maxIngredientsChanged = false;
            int numberOfColumns = 0;
            int maxColumnHeaderLineIndex = 0;

            int lineIndex = -1;
            foreach (var formulation in formulations)
            {
                lineIndex++;
                if (formulation.TrimEnd() == "##1 - Formula Table")
                {
                    isFormulationTable = true;
                    continue;
                }

                if (formulation.TrimEnd() == "##1 - END TABLE") break;
                if (!isFormulationTable) continue;
                var numberOfCurrentColumns = GetColumnCount(formulation);
                // The first line after the table marker is the header, and its column count is the
                // starting width.
                if (numberOfColumns == 0)
                {
                    maxColumnHeaderLineIndex = lineIndex;
                    numberOfColumns = numberOfCurrentColumns;
                    continue;
                }
                // A wider row raises the target width and is left unchanged. Rows seen before it
                // are not padded in this pass.
                if (numberOfCurrentColumns > numberOfColumns)
                {
                    maxIngredientsChanged = true;
                    numberOfColumns = numberOfCurrentColumns;
                    continue;
                }
                if (numberOfCurrentColumns < numberOfColumns)
                {
                    formulations[lineIndex] = AddEmptyColumns(formulation, numberOfColumns);
                }
            }
            // The rerun pads the earlier rows. Example: header 15 columns, then rows of 15, 17 and
            // 15. Pass one pads only the last row and widens the header to 17; pass two pads the
            // first row, finds nothing wider, and stops.
            if (maxIngredientsChanged)
            {
                formulations[maxColumnHeaderLineIndex] =
                    AddColumnHeader(formulations[maxColumnHeaderLineIndex], numberOfColumns);
                FixNumberOfIngredients(formulations);
            }
        }

        /// <summary>
        /// The 9 matches the six leading and three trailing columns that WriteFormulasToStream
        /// writes when there are no extra fields, and each colorant takes two columns. Going from
        /// 15 to 19 columns means 3 to 5 colorants, inserting "Colourant 4,Quantity 4,Colourant
        /// 5,Quantity 5,".
        /// </summary>
        private string AddColumnHeader(string columnHeader, int numberOfColumns)
        {
            var numberOfCurrentColumns = GetColumnCount(columnHeader);
            // A header that is already as wide or wider is returned unchanged.
            if (numberOfColumns - numberOfCurrentColumns < 1) return columnHeader;
            var numberOfCurrentIngredients = (numberOfCurrentColumns - 9) / 2;
            var numberOfIngredients = (numberOfColumns - 9) / 2;
            var columnsToInsert = new StringBuilder();
            for (var i = numberOfCurrentIngredients; i < numberOfIngredients; i++)
            {
                columnsToInsert.Append("Colourant ").
                    Append(i + 1).
                    Append(",").
                    Append("Quantity ").
                    Append(i + 1).
                    Append(",");
            }
            return InsertColumns(columnHeader, columnsToInsert.ToString());
        }

        /// <summary>
        /// Inserts one comma per missing column: padding from 15 to 17 columns inserts two commas.
        /// </summary>
        private string AddEmptyColumns(string formulation, int numberOfColumns)
        {
            var numberOfFormulationColumns = GetColumnCount(formulation);
            var columnsToInsert = new StringBuilder();
            for (var j = numberOfFormulationColumns; j < numberOfColumns; j++)
            {
                columnsToInsert.Append(",");
            }
            return InsertColumns(formulation, columnsToInsert.ToString());
        }

        /// <summary>
        /// Scans from the end for the third comma and inserts right after it, so the new columns
        /// land before the last three (date, surcharge, colour) and after the existing colorant
        /// pairs. With fewer than three commas, insertAtIndex stays 0 and the text goes after the
        /// first character.
        /// </summary>
        private string InsertColumns(string line, string columnsToInsert)
        {
            var numberOfCommaFound = 0;
            var insertAtIndex = 0;
            for (var i = line.Length - 1; i > 0; i--)
            {
                if (line[i] == ',')
                {
                    ++numberOfCommaFound;
                    if (numberOfCommaFound == 3)
                    {
                        insertAtIndex = i;
                        break;
                    }
                }
            }
            return line.Insert(insertAtIndex + 1, columnsToInsert);
        }

        /// <summary>
        /// Counts commas plus one without regard to quotes, so commas inside a quoted field count
        /// as column separators.
        /// </summary>
        private int GetColumnCount(string line)
        {
            return line.Count(x => x == ',') + 1;
        }
    }
}
