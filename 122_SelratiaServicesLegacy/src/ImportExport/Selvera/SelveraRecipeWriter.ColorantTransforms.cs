/*
 * Turns exported recipes and their colorant sets into Selvera records, each kind pushed into its
 * own BlockingCollection for a consumer to read. TransformBrands drains the recipe collection and
 * emits one brand per system/product pair. It adds each brand to brandList and appends any
 * colorant set it loads to colorantSets. The other transforms walk that brand list and each
 * brand's colorant set to emit ingredient data, ingredient extras, K and S rows, base-other rows
 * and base-can rows, so they depend on TransformBrands having filled both lists. Every producer
 * retries TryAdd with a 100 ms timeout while polling cancellation, and calls CompleteAdding when
 * its loop ends normally so the consumer can finish.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Localization;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Localization.Abstractions;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;
using CanData_Binder = Selratia.Domain.DbEntities.TintingAggregate.CanData_Binder;
using CanData = Selratia.Domain.DbEntities.TintingAggregate.CanData;

namespace Selratia.Services.Legacy.ImportExport.Selvera
{
	public partial class SelveraRecipeWriter : ISelveraPaintExporter

	{
        #region Transform
        /// <summary>
        /// Consumes recipes until the input is marked complete and empty, and emits a brand the
        /// first time a system/product pair is seen. A completeRecipeAmount of -1 means the
        /// progress total is taken from the recipes currently queued.
        /// </summary>
        private void TransformBrands(BlockingCollection<SelveraBrand> selveraBrands, List<ColorantSet> colorantSets, List<SelveraBrand> brandList, BlockingCollection<Result> recipes, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, int completeRecipeAmount)
		{
            int counter = 0;
            // For example, -1 with 40 recipes queued at this moment gives a total of 40, while a
            // caller-supplied 120 is used as given.
            int totalRecipeAmount = completeRecipeAmount == -1 ? recipes.Count : completeRecipeAmount;
            // Tuple equality compares its items by value, so Contains finds an earlier pair built
            // from equal strings even though it is a different object.
            List<Tuple<string, string>> createdFolders = new List<Tuple<string, string>>();
            // Loaded once per run. GetOrCreateSysBrandId appends every status it saves, so later
            // brands see ids created earlier in the same run.
            var statusList = statusRepository.GetAll(cancellationToken);
            // IsCompleted only becomes true after the producer has called CompleteAdding and every
            // item has been taken. Until then the timed TryTake below keeps the loop responsive to
            // cancellation while the queue is empty.
            while (!recipes.IsCompleted)
            {
                if (!recipes.TryTake(out Result recipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                CurrentTransformItem = $"TransformBrands for recipe '{recipe.Name}' with oid '{recipe.Oid}'";
                ColorantSet colorantSet = null;
                if (recipe.ColorantSetOid.HasValue)
                {
                    // Acts as a cache. SingleOrDefault throws if two cached sets share an Oid, and
                    // a set found in the repository is appended so later recipes and the later
                    // transforms can find it.
                    colorantSet = colorantSets.SingleOrDefault(cs => cs.Oid == recipe.ColorantSetOid.Value);
                    if (colorantSet == null)
                    {
                        colorantSet = colorantSetRepository.GetSingleForCan(recipe.ColorantSetOid.Value, cancellationToken);
                        if (colorantSet != null)
                            colorantSets.Add(colorantSet);
                    }
                }
                // Skipped recipes are not counted in the progress counter, so the reported count
                // can end below the total.
                if (colorantSet == null)
                {
                    // A recipe without a usable colorant set is skipped; the remaining recipes
                    // are still processed.
                    continue;
                }

                // Both dictionaries are indexed directly, so they must already hold an entry for
                // every recipe Oid that reaches this point, or a KeyNotFoundException ends the
                // transform.
                var systemName = RecipeOidSystemNameDict[recipe.Oid];
                var product = RecipeProductSubProductDictionary[recipe.Oid];
                var productName = product.Item1;
                CurrentTransformItem += $" in folder '{systemName}'/'{productName}'/'{product.Item2}'";


                // The brand key leaves out the sub-product (Item2). Recipes that differ only in
                // sub-product share one brand, and that brand keeps the colorant set of the first
                // recipe seen for the pair.
                Tuple<string, string> tuple = new Tuple<string, string>(systemName, productName);
                if (!createdFolders.Contains(tuple))
                {
                    // The id is created or looked up only once per pair, because the
                    // createdFolders check above prevents repeats within this run.
                    var sysBrandId = GetOrCreateSysBrandId(systemName, productName, statusList, cancellationToken);
                    SelveraBrand selveraBrand = SelveraBrand.CreateDefaultInitialized(systemName, productName, sysBrandId, PaletteFile, colorantSet.Oid);


                    // A bounded collection makes TryAdd return false when it is full. The loop
                    // waits in 100 ms steps until the consumer makes room, and throws if
                    // cancellation is requested meanwhile.
                    while (!selveraBrands.TryAdd(selveraBrand, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    createdFolders.Add(tuple);
                    brandList.Add(selveraBrand);
                }

                counter++;
                if (progress != null)
                    progress.Report(new ProgressInformation(string.Format(LiteralsResx.Transforming0ForRecipe, CustomizedLiterals.Brands) + ": " + recipe.Name, ProgressInfoType.Out_Of_Completion, 0, counter, totalRecipeAmount));

                cancellationToken.ThrowIfCancellationRequested();
            }

            // Reached only when the loop ends without an exception. Consumers of selveraBrands
            // stop waiting once this is called.
            selveraBrands.CompleteAdding();
        }

        /// <summary>
        /// Builds a candidate id from the space-free system name trimmed to size 4 and the
        /// space-free product name trimmed to size 6. Known ids live in status entries of the form
        /// system#product#id. A known candidate is reused when it already belongs to this exact
        /// pair; otherwise a numbered variant is created. Each new id is saved to the repository
        /// and added to statusList.
        /// </summary>
        private string GetOrCreateSysBrandId(string systemName, string productName, IList<Status> statusList, CancellationToken cancellationToken)
        {
            string shortenedSystemName = TrimValueToSize(systemName.Replace(" ", ""), 4);

            string sysBrandId = shortenedSystemName + TrimValueToSize(productName.Replace(" ", ""), 6);
            if (IsSysBrandIdAlreadyInStatusTable(statusList, sysBrandId))
            {
                // ID exists, check if it is the same combination

                var combinedValue = systemName + "#" + productName;
                // Looks the pair up by its "system#product" prefix, so a pair registered earlier
                // returns its stored id even if that id carries a numeric suffix.
                var existingId = GetSysBrandIdFromStatusTable(statusList, combinedValue);
                if (!string.IsNullOrEmpty(existingId))
                {
                    sysBrandId = existingId;
                }
                else
                {
                    // exists but for another combination.. append increasing numbers to create a new id
                    int i = 1;
                    // Each attempt trims the previous candidate to size 8 and appends the counter,
                    // which starts at 1. The loop runs until statusList holds no entry with that
                    // id.
                    while (IsSysBrandIdAlreadyInStatusTable(statusList, sysBrandId))
                    {
                        sysBrandId = TrimValueToSize(sysBrandId, 8) + i.ToString();
                        i++;
                    }

                    // save status
                    Status sysBrandIdStatus = new Status()
                    {
                        StatusValue = $"{systemName}#{productName}#{sysBrandId}"
                    };
                    // The new status is persisted and also appended to the in-memory list, so
                    // calls later in the same run detect the id without reloading the table.
                    statusRepository.Save(sysBrandIdStatus, cancellationToken);
                    statusList.Add(sysBrandIdStatus);
                }
            }
            else
            {
                // save status
                Status sysBrandIdStatus = new Status()
                {
                    StatusValue = $"{systemName}#{productName}#{sysBrandId}"
                };
                statusRepository.Save(sysBrandIdStatus, cancellationToken);
                statusList.Add(sysBrandIdStatus);
            }

            return sysBrandId;
        }

        /// <summary>
        /// Emits one ingredient-data record per approved ingredient per brand, with no
        /// de-duplication across brands. The progress total is brands times colorant sets while the
        /// counter advances once per brand, so 3 brands and 2 sets report a total of 6 against a
        /// final count of 3.
        /// </summary>
        private void TransformIngredientData(BlockingCollection<SelveraIngredientData> selveraIngredientDataCollection, List<SelveraBrand> selveraBrands, List<ColorantSet> colorantSets, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
		{
            var counter = 0;
            var totalAmount = selveraBrands.Count * colorantSets.Count;
            foreach (SelveraBrand brand in selveraBrands)
            {
                var systemName = brand.SystemName;
                var debugString = $"TransformIngredientData for brandname '{brand.BrandName}', systemname '{brand.SystemName}', sysbrandid '{brand.SysBrandId}'";
                CurrentTransformItem = debugString;
                ColorantSet colorantSet = colorantSets.SingleOrDefault(c => c.Oid == brand.ColorantSetOid);
                // Unlike TransformBrands, a brand whose colorant set is missing aborts the whole
                // export. The shared token source is cancelled first so the other stages stop,
                // then the exception is thrown and CompleteAdding is never reached.
                if (colorantSet == null)
                {
                    CancellationTokenSource?.Cancel();
                    throw new GeneralExportException(String.Format(LiteralsResx.CSNotFound, systemName));
                }
                foreach (ColorantSet_Ingredient css in colorantSet.ColorantSetIngredient)
                {
                    // Comparing with == true means only ingredients explicitly approved are
                    // exported.
                    if (css.Ingredient.Approved == true)
                    {
                        Ingredient ingredient = css.Ingredient;
                        SelveraIngredientData selveraIngredientData = SelveraIngredientData.CreateWithValuesInitialized(
                            brand.SysBrandId, 
                            ingredient.ProductCode, 
                            ingredient.Density, 
                            ingredient.IngredientType);
                        CurrentTransformItem = debugString + " ingredientdata with sysbrandId='" + selveraIngredientData.SysBrandId + "', IngredientId='" + selveraIngredientData.IngredientId + "'";
                        while (!selveraIngredientDataCollection.TryAdd(selveraIngredientData, 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                counter++;

                if (progress != null)
                    progress.Report(new ProgressInformation(string.Format(LiteralsResx.TransformingIngredientDataFor0, CustomizedLiterals.Brand) + ": " + brand.BrandName, ProgressInfoType.Out_Of_Completion, 0, counter, totalAmount));

                cancellationToken.ThrowIfCancellationRequested();
            }
            selveraIngredientDataCollection.CompleteAdding();
        }

        /// <summary>
        /// Unlike the other per-brand transforms, extras are de-duplicated by product code across
        /// all brands, so each code yields at most one record in the whole export. Null or empty
        /// product codes are never exported here.
        /// </summary>
        private void TransformIngredientExtras(BlockingCollection<SelveraIngredientExtra> selveraIngredientExtraCollection, List<SelveraBrand> selveraBrands, List<ColorantSet> colorantSets, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
		{
            var counter = 0;
            var totalAmount = selveraBrands.Count * colorantSets.Count;
            List<string> createdProductCodes = new List<string>();
            foreach (SelveraBrand brand in selveraBrands)
            {
                var systemName = brand.SystemName;
                string debugString = $"TransformIngredientExtras for brandname '{brand.BrandName}', systemname '{brand.SystemName}', sysbrandid '{brand.SysBrandId}'";
                CurrentTransformItem = debugString;
                ColorantSet colorantSet = colorantSets.SingleOrDefault(c => c.Oid == brand.ColorantSetOid);
                if (colorantSet == null)
                {
                    CancellationTokenSource?.Cancel();
                    throw new GeneralExportException(String.Format(LiteralsResx.CSNotFound, systemName));
                }
                foreach (ColorantSet_Ingredient css in colorantSet.ColorantSetIngredient)
                {
                    var ingredient = css.Ingredient;
                    var productCode = ingredient.ProductCode ?? "";
                    // A product code is recorded only after an approved ingredient produced a
                    // record. An unapproved ingredient therefore does not block a later approved
                    // ingredient with the same code.
                    if (!string.IsNullOrEmpty(productCode) && !createdProductCodes.Contains(productCode))
                    {
                        if (ingredient.Approved == true)
                        {
                            CurrentTransformItem = debugString + " ingredient with IngredientId(ProductCode) = '" + productCode + "'";
                            SelveraIngredientExtra selveraIngredientExtra = selveraIngredientExtraFactory.CreateWithValuesInitialized(
                                ingredient.ProductCode, 
                                ingredient.Name,
                                ingredient.TradeName,
                                ingredient.GlobalPrice,
                                ingredient.DisplayColorOverWhiteBlack,
                                ingredient.IngredientType);
                            while (!selveraIngredientExtraCollection.TryAdd(selveraIngredientExtra, 100))
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                            createdProductCodes.Add(productCode);
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                counter++;
                if (progress != null)
                    progress.Report(new ProgressInformation(string.Format(LiteralsResx.TransformingIngredientExtraFor0, CustomizedLiterals.Brand) + ": " + brand.BrandName, ProgressInfoType.Out_Of_Completion, 0, counter, totalAmount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            selveraIngredientExtraCollection.CompleteAdding();
		}

        /// <summary>
        /// Same walk as TransformIngredientData: one record per approved ingredient per brand,
        /// without de-duplication. Each record also carries the colorant set's name.
        /// </summary>
        private void TransformIngredientKandS(BlockingCollection<SelveraIngredientKandS> selveraIngredientKandSCollection, List<SelveraBrand> selveraBrands, List<ColorantSet> colorantSets, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
		{
            var counter = 0;
            var totalAmount = selveraBrands.Count * colorantSets.Count;
            foreach (SelveraBrand brand in selveraBrands)
            {
                var systemName = brand.SystemName;
                string debugString = $"TransformIngredientKandS for brandname '{brand.BrandName}', systemname '{brand.SystemName}', sysbrandid '{brand.SysBrandId}'";
                CurrentTransformItem = debugString;
                ColorantSet colorantSet = colorantSets.SingleOrDefault(c => c.Oid == brand.ColorantSetOid);
                if (colorantSet == null)
                {
                    CancellationTokenSource?.Cancel();
                    throw new GeneralExportException(String.Format(LiteralsResx.CSNotFound, systemName));
                }
                foreach (ColorantSet_Ingredient css in colorantSet.ColorantSetIngredient)
                {
                    if (css.Ingredient.Approved == true)
                    {
                        Ingredient ingredient = css.Ingredient;
                        SelveraIngredientKandS selveraIngredientKandS = SelveraIngredientKandS.CreateWithValuesInitialized(
                            brand.SysBrandId, 
                            ingredient.ProductCode, 
                            ingredient.Name, 
                            ingredient.IngredientType, 
                            colorantSet.Name);
                        CurrentTransformItem = debugString + " ingredientKandS with sysbrandid='" + selveraIngredientKandS.SysBrandId + "', IngredientId='" + selveraIngredientKandS.IngredientId + "'";
                        while (!selveraIngredientKandSCollection.TryAdd(selveraIngredientKandS, 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                counter++;

                if (progress != null)
                    progress.Report(new ProgressInformation(string.Format(LiteralsResx.TransformingIngredientKandSFor0, CustomizedLiterals.Brand) + ": " + brand.BrandName, ProgressInfoType.Out_Of_Completion, 0, counter, totalAmount));

                cancellationToken.ThrowIfCancellationRequested();
            }
            selveraIngredientKandSCollection.CompleteAdding();
		}

        /// <summary>
        /// Emits one default-valued row for each approved ingredient of type Base in each brand's
        /// colorant set. Ingredients of every other type are skipped.
        /// </summary>
        private void TransformBaseOthers(BlockingCollection<SelveraBaseOther> selveraBaseOthers, List<SelveraBrand> selveraBrands, List<ColorantSet> colorantSets, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
		{
            var counter = 0;
            var totalAmount = selveraBrands.Count * colorantSets.Count;
            foreach (SelveraBrand brand in selveraBrands)
            {
                var systemName = brand.SystemName;
                string debugString = $"TransformBaseOthers for brandname '{brand.BrandName}', systemname '{brand.SystemName}', sysbrandid '{brand.SysBrandId}'";
                CurrentTransformItem = debugString;
                ColorantSet colorantSet = colorantSets.SingleOrDefault(c => c.Oid == brand.ColorantSetOid);
                if (colorantSet == null)
                {
                    CancellationTokenSource?.Cancel();
                    throw new GeneralExportException(String.Format(LiteralsResx.CSNotFound, systemName));
                }
                foreach (ColorantSet_Ingredient css in colorantSet.ColorantSetIngredient)
                {
                    Ingredient ingredient = css.Ingredient;
                    if (ingredient.IngredientType == IngredientType.Base)
                    {
                        if (ingredient.Approved == true)
                        {
                            // A null product code is passed as an empty string, so the record
                            // never receives null for it.
                            SelveraBaseOther selveraBaseOther = SelveraBaseOther.CreateSelveraBaseOtherWithDefaultValues(brand.SysBrandId, ingredient.ProductCode ?? "");
                            CurrentTransformItem = debugString + " sysbrandid= '" + selveraBaseOther.SysBrandId + "', ingredientid='" + selveraBaseOther.IngredientId + "'";
                            while (!selveraBaseOthers.TryAdd(selveraBaseOther, 100))
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                counter++;

                if (progress != null)
                    progress.Report(new ProgressInformation(string.Format(LiteralsResx.TransformingBaseOtherFor0, CustomizedLiterals.Brand) + ": " + brand.BrandName, ProgressInfoType.Out_Of_Completion, 0, counter, totalAmount));

                cancellationToken.ThrowIfCancellationRequested();
            }

            selveraBaseOthers.CompleteAdding();
		}

        /// <summary>
        /// For each brand, pairs every Base ingredient with every can and emits a row when the can
        /// has a binder entry for that ingredient and the entry's binder is approved. Unlike the
        /// other transforms, approval is read from the binder, not from the ingredient. With 2
        /// brands, 3 base ingredients and 4 cans, up to 24 rows result.
        /// </summary>
        private void TransformBaseCans(BlockingCollection<SelveraBaseCan> selveraBaseCans, List<SelveraBrand> selveraBrands, IList<ColorantSet> colorantSets, ICollection<CanData> cans, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
		{
            var counter = 0;
            var totalAmount = selveraBrands.Count * colorantSets.Count;
            // With null or empty cans, no rows and no progress are produced, yet CompleteAdding
            // below still runs so the consumer does not wait forever.
            if (cans != null && cans.Count > 0)
            {
                foreach (SelveraBrand brand in selveraBrands)
                {
                    var systemName = brand.SystemName;
                    string debugString = $"TransformBaseCans for brandname '{brand.BrandName}', systemname '{brand.SystemName}', sysbrandid '{brand.SysBrandId}'";
                    CurrentTransformItem = debugString;
                    ColorantSet colorantSet = colorantSets.SingleOrDefault(c => c.Oid == brand.ColorantSetOid);
                    if (colorantSet == null)
                    {
                        CancellationTokenSource?.Cancel();
                        throw new GeneralExportException(String.Format(LiteralsResx.CSNotFound, systemName));
                    }
                    foreach (ColorantSet_Ingredient css in colorantSet.ColorantSetIngredient)
                    {
                        var ingredient = css.Ingredient;
                        if (ingredient.IngredientType == IngredientType.Base)
                        {
                            foreach (CanData canData in cans)
                            {
                                CurrentTransformItem = debugString + " can = '" + canData.Name + "'";
                                // A can with a null binder collection yields no match. When
                                // several entries match, only the first is used.
                                CanData_Binder canDataBinder = canData.CanDataBinder?.FirstOrDefault(cdb => cdb.CanData.Oid == canData.Oid && cdb.Binder.Oid == ingredient.Oid);
                                if (canDataBinder != null)
                                {
                                    if (canDataBinder.Binder.Approved == true)
                                    {
                                        SelveraBaseCan selveraBaseCan = SelveraBaseCan.CreateWithValuesInitialized(
                                            brand.SysBrandId, 
                                            ingredient.ProductCode, 
                                            canData.Name, 
                                            canDataBinder, 
                                            hasBelvatiaPermission);
                                        // Same bounded-add retry as the other transforms: wait in
                                        // 100 ms steps and throw on cancellation.
                                        while (!selveraBaseCans.TryAdd(selveraBaseCan, 100))
                                        {
                                            cancellationToken.ThrowIfCancellationRequested();
                                        }
                                    }
                                }
                            }
                        }
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    counter++;
                    if (progress != null)
                        progress.Report(new ProgressInformation(string.Format(LiteralsResx.TransformingBaseCanFor0, CustomizedLiterals.Brand) + ": " + brand.BrandName, ProgressInfoType.Out_Of_Completion, 0, counter, totalAmount));

                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            // Runs whether or not any cans were supplied, as long as no exception ended the loop
            // early.
            selveraBaseCans.CompleteAdding();
        }
        #endregion
    }
}
