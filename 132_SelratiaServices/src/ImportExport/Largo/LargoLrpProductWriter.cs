/*
 * Converts recipe results into Largo .lrp product records and writes them to a stream as a binary
 * file. WriteProductsToStreamAsync writes the header, then runs two tasks joined by a
 * BlockingCollection. TransformProductsAsync drains the recipe queue, groups recipes by product
 * name, and gathers the binder ingredients each product uses and the cans that carry them. Only
 * after the recipe queue completes does it build one LargoLrpProduct per product, which
 * WriteProductsToStream serializes as a fixed-layout record. Both loops poll with 100 ms timeouts
 * so cancellation is observed while waiting, and LargoProductIdentifier holds the IDs chosen for
 * each product name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.ImportExport.Largo;
using Selratia.Framework.Architecture;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Services.Serialization;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate;


namespace Selratia.Services.ImportExport.Largo
{
    /// <summary>
    /// Produces one binary record per product name found in the recipes. The colorant set
    /// repository supplies binder product codes, and the unit helper converts can amounts to
    /// microlitres.
    /// </summary>
    public class LargoLrpProductWriter : ILargoProductExporter
    {
        /// <summary>
        /// Number of nominal can-size slots each record holds; the writer pads shorter lists with
        /// zeros.
        /// </summary>
        private const int NumberOfCansEntry = 5;

        private readonly IUnitHelper unitHelper;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IExportExceptionHandler exportExceptionHandler;
        private readonly IColibriLoggerSingleton logger;

        public LargoLrpProductWriter(IUnitHelper unitHelper,
            IColorantSetRepository colorantSetRepository, IExportExceptionHandler exportExceptionHandler, IColibriLoggerSingleton logger)
        {
            this.unitHelper = unitHelper;
            this.colorantSetRepository = colorantSetRepository;
            this.exportExceptionHandler = exportExceptionHandler;
            this.logger = logger;
        }

        /// <summary>
        /// Writes the header first, so it precedes every product record, then runs transformation
        /// and writing concurrently and lets the export exception handler await both tasks. The
        /// header's database count is the caller's product total, not the number of records
        /// actually produced.
        /// </summary>
        public async Task WriteProductsToStreamAsync(BlockingCollection<Result> recipes, ICollection<CanData> allCans, Stream stream, LargoExportParameter largoExportParameter, int completeNumberOfProducts,
            IProgress<ProgressInformation> progress, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource)
        {
            var header = new LargoLrpHeader
            {
                NumberOfDatabases = (short)completeNumberOfProducts,
                Version = "4.26"
            };
            header.Write(stream);

            var taskList = new List<Task>();
            // Hand-off queue between the transform task (producer) and the write task (consumer).
            // No capacity bound is set on it.
            var largoLrpProducts = new BlockingCollection<LargoLrpProduct>();
            taskList.Add(Task.Run(async () =>
            {
                try
                {
                    await TransformProductsAsync(largoLrpProducts, recipes, allCans, largoExportParameter, completeNumberOfProducts, progress, cancellationToken).ConfigureAwait(false);
                }
                finally
                {
                    // Completing the queue in finally lets the writer's IsCompleted loop end even
                    // when the transformation throws or is cancelled; without it the writer would
                    // keep polling.
                    largoLrpProducts.CompleteAdding();
                }
            }, cancellationToken));
            taskList.Add(Task.Run(() => WriteProductsToStream(largoLrpProducts, stream, completeNumberOfProducts, progress, cancellationToken), cancellationToken));
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
        }

        /// <summary>
        /// Products are emitted only after the whole recipe queue has completed, because a
        /// product's bases are the union of binder ingredients over all its recipes. Recipes
        /// lacking any of the three mappings are logged and skipped. Throws when a binder code
        /// cannot be resolved, when two binder OIDs share a product code, or when a product needs
        /// more than 10 bases or more than 5 cans.
        /// </summary>
        public async Task TransformProductsAsync(BlockingCollection<LargoLrpProduct> largoLrpProducts, BlockingCollection<Result> recipes, ICollection<CanData> allCans, LargoExportParameter largoExportParameter,
            int completeNumberOfProducts, IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            Check.NullCheck(largoExportParameter, nameof(largoExportParameter), nameof(this.TransformProductsAsync));
            Check.ArgumentNullCheck(largoLrpProducts, nameof(largoLrpProducts), nameof(this.TransformProductsAsync));
            Check.ArgumentNullCheck(recipes, nameof(recipes), nameof(this.TransformProductsAsync));
            Check.ArgumentNullCheck(allCans, nameof(allCans), nameof(this.TransformProductsAsync));

            var handledRecipes = 0;
            var numberOfRecipes = completeNumberOfProducts;
            var ingredientCache = new List<Tuple<string, string>>();
            var bases = new HashSet<string>();
            var productNameUsedBinderOidsDictionary = new Dictionary<string, HashSet<Guid>>();
            var oidIngredientDictionary = new Dictionary<Guid, string>();
            var productNameLargoProductIdentifierDictionary = new Dictionary<string, LargoProductIdentifier>();

            var binderOids = new HashSet<Guid>();
            // IsCompleted turns true only after the producer calls CompleteAdding and the queue is
            // empty. The 100 ms take timeout lets the loop check cancellation while idle.
            while (!recipes.IsCompleted)
            {
                Result recipe;
                var hasElement = recipes.TryTake(out recipe, 100);
                if (!hasElement)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                Tuple<string, string> productMapping;
                if (!largoExportParameter.RecipeProductSubProductDictionary.TryGetValue(recipe.Oid, out productMapping))
                {
                    this.logger.ErrorFormat("Could not find product-sub-product mapping for recipe '{0}' ({1}).", recipe.Name, recipe.Oid);
                    continue;
                }

                Tuple<int, string> productIdAndProductCode;
                if (!largoExportParameter.RecipeProductIdDictionary.TryGetValue(recipe.Oid, out productIdAndProductCode))
                {
                    this.logger.ErrorFormat("Could not find product ID mapping for recipe '{0}' ({1}).", recipe.Name, recipe.Oid);
                    continue;
                }

                Tuple<int, string> aliasIdAndProductCode;
                if (!largoExportParameter.RecipeAliasIdDictionary.TryGetValue(recipe.Oid, out aliasIdAndProductCode))
                {
                    this.logger.ErrorFormat("Could not find alias ID mapping for recipe '{0}' ({1}).", recipe.Name, recipe.Oid);
                    continue;
                }

                var productName = productMapping.Item1;

                // These are colorant set OIDs, used later to load the sets whose binder
                // ingredients supply product codes. A recipe without a colorant set contributes
                // Guid.Empty.
                binderOids.Add(recipe.ColorantSetOid ?? Guid.Empty);

                HashSet<Guid> usedBinderOids;
                if (!productNameUsedBinderOidsDictionary.TryGetValue(productName, out usedBinderOids))
                {
                    usedBinderOids = new HashSet<Guid>();
                    productNameUsedBinderOidsDictionary.Add(productName, usedBinderOids);
                }

                // Bases accumulate across recipes: if two recipes of the same product use binders
                // A,B and B,C, the product ends up with A, B and C.
                var recipeUsedBinderOids = GetUsedBinderOids(recipe);
                usedBinderOids.UnionWith(recipeUsedBinderOids);

                // The first recipe seen for a product name fixes its product and alias IDs, both
                // narrowed to short. Later recipes of the same product still add their binders but
                // keep the first IDs and log an error.
                if (!productNameLargoProductIdentifierDictionary.ContainsKey(productName))
                {
                    var productId = productIdAndProductCode.Item1;
                    var aliasId = aliasIdAndProductCode.Item1;
                    productNameLargoProductIdentifierDictionary.Add(productName, new LargoProductIdentifier(productName, (short)productId, (short)aliasId));
                }
                else
                {
                    this.logger.ErrorFormat("Could not find ID for product '{0}'.", productName);
                    continue;
                }
            }

            // get ingredient oids
            foreach (var binderOid in binderOids)
            {
                // Binder ingredients from all colorant sets share one dictionary. An ingredient
                // OID found in several sets is stored once.
                var colorantset = await this.colorantSetRepository.GetSingleRecipeAsync(binderOid, cancellationToken).ConfigureAwait(false);
                // The indexer assignment keeps one entry per ingredient OID, so a later set
                // overwrites the code stored for an OID seen earlier.
                foreach (var csi in colorantset.ColorantSetIngredient.Where(csi => csi.Ingredient.IngredientType == IngredientType.Binder))
                {
                    var ingredient = csi.Ingredient;
                    oidIngredientDictionary[ingredient.Oid] = ingredient.ProductCode;
                }
            }

            // create products
            foreach (var usedBindersPair in productNameUsedBinderOidsDictionary)
            {
                // Dictionary keys are unique, so one product record is built per product name. The
                // database name is the product name itself.
                var productName = usedBindersPair.Key;
                var usedBinderOids = usedBindersPair.Value;

                var largoLrpProduct = new LargoLrpProduct();
                var language = productName;
                var database = language;


                var c = new Tuple<string, string>(productName, database);
                if (!ingredientCache.Contains(c))
                {
                    var bs = new List<string>();
                    var binderSet = new HashSet<string>();
                    short numberOfBases = 0;
                    // Bases follow the enumeration order of the used binder OIDs. Each code's
                    // index in bs is also its column in every can's base mapping and in the
                    // prefilled list.
                    foreach (var oid in usedBinderOids)
                    {
                        string productCode;
                        if (!oidIngredientDictionary.TryGetValue(oid, out productCode))
                        {
                            throw new Exception($"Could not find binder product code for Ingredient OID '{oid}'.");
                        }

                        if (binderSet.Contains(productCode))
                        {
                            throw new Exception($"The list of bases for product '{productName}' already contains the binder product code '{productCode}'.");
                        }

                        bs.Add(productCode);
                        binderSet.Add(productCode);
                        numberOfBases++;
                    }

                    // The limit is checked after the loop because the record has exactly 10 base
                    // slots.
                    if (bs.Count > 10)
                    {
                        throw new Exception(".lrp file does not support more than 10 bases!");
                    }

                    largoLrpProduct.Bases = bs;

                    var aliasId = productNameLargoProductIdentifierDictionary[productName].AliasId;
                    var productId = productNameLargoProductIdentifierDictionary[productName].ProductId;

                    largoLrpProduct.Id = productId;
                    largoLrpProduct.Database = database;
                    largoLrpProduct.AliasIdForProductRecipeMapping = aliasId;
                    largoLrpProduct.ProductName = productName;
                    largoLrpProduct.NumberOfBases = numberOfBases;
                    largoLrpProduct.CanSizesNominal = new List<float>();
                    largoLrpProduct.CanSizesPrefilled = new List<float>();
                    largoLrpProduct.BaseCanMapping = new List<bool[]>();

                    // hardcoded for 5 cans
                    var ncsn = 0;
                    foreach (var can in allCans)
                    {
                        // Only cans offering at least one of the product's binders count toward
                        // its five can slots; other cans are skipped without using a slot.
                        var usedBinderForCan = can.CanDataBinder.Where(b => usedBinderOids.Contains(b.BinderOid ?? Guid.Empty)).ToArray();
                        if (usedBinderForCan.Length == 0)
                        {
                            continue;
                        }

                        // The record layout reserves room for 5 cans, so a sixth matching can throws.
                        if (ncsn >= 5)
                        {
                            throw new Exception("Maximum 5 cans supported!");
                        }

                        var comp = new bool[10];
                        // Amounts are converted to microlitres. A can without a minimum amount
                        // gets a nominal size of 0.
                        var conversionFactor = this.unitHelper.UnitConversionFactor((DOSAGE_UNIT)can.DosageUnit, DOSAGE_UNIT.UL);
                        largoLrpProduct.CanSizesNominal.Add((float)((can.MinimumAmount ?? 0d) * conversionFactor));
                        var i = 0;
                        foreach (var binderProductCode in bs)
                        {
                            // Matches the can's binders to the base at position i by product code,
                            // so comp[i] refers to the same base as bs[i].
                            var binder = usedBinderForCan.Where(cdb => cdb.Binder.ProductCode.Equals(binderProductCode)).ToArray();
                            if (binder.Length > 1)
                            {
                                throw new Exception(string.Format("More than one Can-Binder mapping found for product code '{0}'.", binderProductCode));
                            }

                            var can_binder = binder.SingleOrDefault(cdb => cdb.Binder.ProductCode.Equals(binderProductCode));
                            // A base counts as available in this can only when the can has a
                            // binder for it and that binder has a prefilled amount. Prefilled
                            // sizes are taken from the first matching can only (ncsn 0), one per
                            // base.
                            if (can_binder is not null && can_binder.PrefilledAmount is not null)
                            {
                                if (ncsn == 0)
                                {
                                    largoLrpProduct.CanSizesPrefilled.Add((float)((float)can_binder.PrefilledAmount.Value * conversionFactor));
                                }
                                comp[i] = true;
                            }
                            else
                            {
                                if (ncsn == 0)
                                {
                                    largoLrpProduct.CanSizesPrefilled.Add(0);
                                }
                                comp[i] = false;
                            }
                            i++;
                            if (i >= comp.Length)
                            {
                                break;
                            }
                        }
                        // Pads the first can's prefilled list to 10 entries: with 3 bases it holds
                        // 3 amounts plus 7 zeros. comp needs no padding, since a new bool array
                        // starts all false.
                        if (i < 10)
                        {
                            for (var j = 0; j < 10 - i; j++)
                            {
                                if (ncsn == 0)
                                {
                                    largoLrpProduct.CanSizesPrefilled.Add(0);
                                }
                                comp[i] = false;
                            }
                        }
                        largoLrpProduct.BaseCanMapping.Add(comp);
                        ncsn++;
                    }
                    // Fills BaseCanMapping to exactly five rows of ten flags, matching the fixed
                    // record layout. Nominal sizes are padded here only when no can matched,
                    // giving five zeros; otherwise the writer pads them.
                    for (var index = ncsn; index < 5; index++)
                    {
                        if (ncsn == 0)
                        {
                            largoLrpProduct.CanSizesNominal.Add(0);
                        }
                        largoLrpProduct.BaseCanMapping.Add(new bool[10]);
                    }

                    // Counts only the matching cans, not the padded slots.
                    largoLrpProduct.NumberOfCans = (short)ncsn;

                    ingredientCache.Add(c);
                }


                if (!bases.Contains(database))
                {
                    bases.Add(database);
                }

                // Retries every 100 ms, checking cancellation between attempts.
                while (!largoLrpProducts.TryAdd(largoLrpProduct, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                handledRecipes += 1;
                // Progress counts products emitted, measured against completeNumberOfProducts.
                progress?.Report(new ProgressInformation("Transform Product: " + largoLrpProduct.ProductName, null, 0, handledRecipes, numberOfRecipes));

                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Collects the ingredient OIDs of the binder-type solid recipes in the recipe's predicted
        /// sample. With no predicted sample it returns an empty set.
        /// </summary>
        private static HashSet<Guid> GetUsedBinderOids(Result recipe)
        {
            var usedBinderOids = new HashSet<Guid>((recipe.PredictedSample?.SolidRecipes ?? new ManualTrackingCollection<SolidRecipe>()).Where(i => i.IngredientType == IngredientType.Binder).Select(i => i.IngredientOid));

            return usedBinderOids;
        }

        /// <summary>
        /// Serializes each queued product as one fixed-layout record, in queue order, until the
        /// producer completes the queue and it drains. The field order and widths below define the
        /// record, and changing any of them shifts every later field.
        /// </summary>
        private static void WriteProductsToStream(BlockingCollection<LargoLrpProduct> products, Stream stream,
            int completeProductAmount, IProgress<ProgressInformation> progress = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var numberOfWritedProducts = 0;
            var countOfProducts = completeProductAmount;

            // Writes go straight into the caller's stream, following the header written earlier.
            var bw = new BinaryWriter(stream);

            while (!products.IsCompleted)
            {
                LargoLrpProduct product;
                var hasElement = products.TryTake(out product, 100);
                if (!hasElement)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // Record start: a width-10 field holding Unknown5 or an empty string, then the
                // width-20 product name, the product ID, and a width-2 field padded with '\0'.
                bw.WriteStringTrimmed((string.IsNullOrEmpty(product.Unknown5) ? string.Empty : product.Unknown5), 10);
                bw.WriteStringTrimmed(product.ProductName, 20);
                bw.Write(product.Id);
                bw.WriteStringTrimmed(string.Empty, 2, '\0');
                bw.Write(product.NumberOfBases);
                bw.Write(product.NumberOfCans);
                // Always writes five nominal can sizes, zero-filled beyond the list, followed by
                // one extra zero float.
                for (var i = 0; i < NumberOfCansEntry; i++)
                {
                    if (i < product.CanSizesNominal.Count)
                    {
                        bw.Write(product.CanSizesNominal[i]);
                    }
                    else
                    {
                        bw.Write(0f);
                    }
                }
                bw.Write(0f);

                // Ten base code slots of width 10; unused slots are empty fields padded with '\0'.
                for (var i = 0; i < 10; i++)
                {
                    if (i < product.Bases.Count)
                    {
                        bw.WriteStringTrimmed(product.Bases[i], 10);
                    }
                    else
                    {
                        bw.WriteStringTrimmed(string.Empty, 10, '\0');
                    }
                }
                // Each flag is written as a short, -1 for true and 0 for false.
                // TransformProductsAsync always supplies five rows of ten, giving 50 values.
                foreach (var comp in product.BaseCanMapping)
                {
                    foreach (var b in comp)
                    {
                        if (b)
                        {
                            bw.Write((short)-1);
                        }
                        else
                        {
                            bw.Write((short)0);
                        }
                    }
                }
                // Forty zero floats fill the previous-weights block.
                for (int i = 0; i < 40; i++)
                {
                    bw.Write(0f);
                }
                // previous weights

                for (var i = 0; i < 10; i++)
                {
                    // Prefilled amounts are stored as a fraction of the first nominal can size:
                    // 500 µL prefilled in a 1000 µL can gives 0.5. A product with no matching can
                    // has no prefilled entries and writes ten zeros.
                    if(i < product.CanSizesPrefilled.Count)
                    {
                        bw.Write(product.CanSizesPrefilled.ElementAt(i) / product.CanSizesNominal.ElementAt(0));

                    }
                    else
                    { 
                        bw.Write(0f); 
                    }
                }

                // Trailer: the width-8 database name, a run of fixed short constants, the alias ID
                // used for product-recipe mapping, and a final width-8 '\0'-padded field.
                bw.WriteStringTrimmed(product.Database, 8); 
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)8192);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)8224);
                bw.Write((short)8224);
                bw.Write((short)8224);
                bw.Write((short)8224);
                bw.Write((short)8224);
                bw.Write((short)0);
                bw.Write(product.AliasIdForProductRecipeMapping);
                bw.WriteStringTrimmed(string.Empty, 8, '\0');

                numberOfWritedProducts++;

                // Progress is reported once per record written, against the caller's total.
                progress?.Report(new ProgressInformation("Write Product: " + product.ProductName, null, 0, numberOfWritedProducts, countOfProducts));

                cancellationToken.ThrowIfCancellationRequested();
            }
        }
    }

    /// <summary>
    /// Immutable pairing of a product name with the product ID and alias ID taken from its first
    /// recipe.
    /// </summary>
    public class LargoProductIdentifier
    {
        public LargoProductIdentifier(string productName, short productId, short aliasId)
        {
            Check.ArgumentNullCheck(productName, nameof(productName), ".ctor");
            Check.ArgumentNullCheck(productId, nameof(productId), ".ctor");
            Check.ArgumentNullCheck(aliasId, nameof(aliasId), ".ctor");

            ProductName = productName;
            ProductId = productId;
            AliasId = aliasId;
        }

        public string ProductName { get; }
        public short ProductId { get; }
        public short AliasId { get; }
    }
}
