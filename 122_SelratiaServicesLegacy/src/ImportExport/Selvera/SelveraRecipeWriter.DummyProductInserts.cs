/*
 * Writes placeholder product, brand, base and ingredient rows into two Jet databases found by
 * path, driven by the can folder tree: each top-level folder is a system and each of its child
 * folders is a brand. Folders whose names start with "x" (case-insensitively) are skipped at both
 * levels. The mdbunv pass reads the existing manufacturer product names and product rows, then
 * inserts what is missing. The mdbfdt pass reads the existing rows of seven tables once, up front,
 * and hands them to per-table insert-or-update methods. New rows are queued in BlockingCollection
 * instances that are marked complete before they are drained. PreText and CurrentWriteItem are
 * shared properties, rewritten along the way to name the current step.
 */
using System.Collections.Concurrent;
using System.Data.OleDb;
using System.Globalization;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;
using Selratia.Services.Legacy.Windows.ImportExport.Selvera;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

public partial class SelveraRecipeWriter : ISelveraPaintExporter
{
    /// <summary>
    /// Opens one connection for the whole list and inserts each name into FBMfgProductName unless
    /// existingMfgProducts already holds it; a null existingMfgProducts means every name is
    /// inserted. The loop never adds to existingMfgProducts, so the list itself should hold
    /// distinct names, as the mdbunv dummy pass ensures.
    /// </summary>
    private void InsertMfgProductNamesIntoAccessFile(List<string> mfgProductList, ICollection<string> existingMfgProducts, string path,
        int maximum, int startCount, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, bool isDummyFromBelvatia = false)
    {
        // Starts as null so the catch block can close the connection only if one was created.
        OleDbConnection objConn = null;
        try
        {
            var count = 0;
            objConn =
                new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            objConn.Open();
            foreach (var mfgProduct in mfgProductList)
            {
                CurrentWriteItem = $"InsertMfgProductNamesIntoAccessFile for product '{mfgProduct}'";
                // The lookup uses the same TrimValueToSize(…, 250) value that is inserted, so an
                // existing row matches what this insert would write.
                if (existingMfgProducts == null || !existingMfgProducts.Contains(MelvatiaHelper.TrimValueToSize(mfgProduct, 250)))
                {
                    // Single quotes are doubled to stay inside the SQL literal, e.g. O'Neil
                    // becomes 'O''Neil'.
                    var cmd =
                        $"INSERT INTO FBMfgProductName (MfgProductName) VALUES ('{MelvatiaHelper.TrimValueToSize(mfgProduct, 250)?.Replace("'", "''")}')";
                    SelveRaHelper.ExecuteNonQueryCommand(objConn, cmd, 100);
                }

                // Counts every name, inserted or skipped, so progress moves through the whole
                // list.
                count++;
                // In dummy mode the position is fixed at maximum - 1 of maximum. Otherwise it
                // advances from startCount: with startCount 10, the third name reports 13 of
                // maximum.
                progress?.Report(isDummyFromBelvatia
                    ? new ProgressInformation(LiteralsResx.MdbunvWritingMfgProductName + ": " + mfgProduct, null, 0, maximum - 1, maximum)
                    : new ProgressInformation("mdbunv -> Writing MfgProductName: " + mfgProduct, null, 0, startCount + count,
                        maximum));
                // Cancellation is checked after each row, so rows written before it stay in the
                // file.
                cancellationToken.ThrowIfCancellationRequested();
            }

            objConn.Close();
        }
        catch (Exception ex)
        {
            // The connection is closed on failure too; the exception is logged and then rethrown
            // unchanged.
            objConn?.Close();
            this.log.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Builds one product row per system/brand folder pair and a list of distinct brand names.
    /// Names go into FBMfgProductName before the product rows are written, and both writers get
    /// maximum 1, start 0 and the dummy flag.
    /// </summary>
    private async Task InsertOrUpdateDummyProductsIntoMdbunvAsync(SelveRaRecipeReader selveRaRecipeReader, string path, int maximum, IProgress<ProgressInformation>? writeProgress, CancellationToken cancellationToken)
    {
        // PreText is cleared at the end of this method.
        PreText = "Belvatia Dummy mdbunv ";
        // Filled completely and then marked complete before the product writer takes from it.
        var newProducts = new BlockingCollection<SelveraProductTable>();
        var allProductNamesFromCanDefinitions = new List<string>();
        writeProgress?.Report(new ProgressInformation(LiteralsResx.MdbunvWritingDummy, null, 0, maximum - 1, maximum));
        foreach (var folder in await this.folderRepository.GetAllFoldersByTypeAsync(FolderType.Can, cancellationToken))
        {
            CurrentWriteItem = $"InsertOrUpdateDummyProductsIntoMdbunvAsync for folder '{folder.Name}'";
            // Only top-level folders are systems; their child folders are the brands.
            if (folder.ParentFolder == null)
            {
                var system = folder.Name;
                // For example, "XTest" lowercases to "xtest" and is skipped, along with all its
                // brands.
                if (system != null && !system.ToLowerInvariant().StartsWith("x"))
                {
                    foreach (var brand in folder.AbstractChildFolders)
                    {
                        var brandName = brand.Name;
                        if (brandName != null && !brandName.ToLowerInvariant().StartsWith("x"))
                        {
                            // One product row per pair: brand "A" under systems "S1" and "S2"
                            // gives two rows but only one name below.
                            newProducts.Add(
                                new SelveraProductTable { Brand = brandName, System = system, ValidSysBrands = "" },
                                cancellationToken);
                            // A brand name used under several systems is one manufacturer product
                            // name, so it is listed once.
                            if (!allProductNamesFromCanDefinitions.Contains(brandName))
                            {
                                allProductNamesFromCanDefinitions.Add(brandName);
                            }
                        }
                    }
                }
            }
        }

        // Without this call a consumer that waits for IsCompleted would never see the end of the
        // queue.
        newProducts.CompleteAdding();

        //Insert dummies for product of belvatia manufacturer to mfg product name table
        var existingMfgProductNames = selveRaRecipeReader.SelectFbMfgProductNamesFromAccessFile(path, null, cancellationToken);
        InsertMfgProductNamesIntoAccessFile(allProductNamesFromCanDefinitions, existingMfgProductNames, path, 1, 0, writeProgress, cancellationToken, true);

        // Existing product rows let the writer choose between inserting and updating each queued
        // row.
        var existingProducts = selveRaRecipeReader.SelectProductDataFromAccessFile(path, null, cancellationToken);
        InsertOrUpdateProductDataIntoAccessFile(newProducts, existingProducts, path, 1, 0, writeProgress, cancellationToken, true);
        PreText = "";
    }
    /// <summary>
    /// For every system, each brand folder with cans gets a brand row and base-can and base-other
    /// rows, plus ingredient, K and S, and strength rows for its single colorant set. Extra rows
    /// are written once per colorant set. Brand rows for a system are written after all its brand
    /// folders have been handled.
    /// </summary>
    private async Task InsertOrUpdateDummyProductsWithCansIntoMdbfdtAsync(SelveRaRecipeReader selveRaRecipeReader, string path, IProgress<ProgressInformation>? writeProgress, CancellationToken cancellationToken)
    {
        PreText = "Belvatia Dummy mdbfdt ";
        // Reports position 9 of mdbfdtTableCnt, the same position the base-can writer uses in
        // dummy mode.
        writeProgress?.Report(new ProgressInformation(LiteralsResx.MdbfdtWritingDummy, null, 0, 9, mdbfdtTableCnt));
        var statusList = this.statusRepository.GetAll(cancellationToken);
        var folders = await this.folderRepository.GetAllFoldersByTypeAsync(FolderType.Can, cancellationToken);
        // Records colorant sets whose extra rows are already written, so brands that share a set
        // do not repeat that work.
        var alreadyExportedColorantSets = new List<Guid>();
        // The existing rows are read once, before the loop, and reused for every system and brand.
        var existingBrands = selveRaRecipeReader.SelectBrandDataFromAccessFile(path, null, cancellationToken);
        var existingBaseCans = selveRaRecipeReader.SelectBaseCanDataFromAccessFile(path, null, cancellationToken);
        var existingBaseOthers = selveRaRecipeReader.SelectBaseOtherDataFromAccessFile(path, null, cancellationToken);
        var existingIngredientDataCollection = selveRaRecipeReader.SelectIngredientDataFromAccessFile(path, null, cancellationToken);
        var existingIngredientExtra = selveRaRecipeReader.SelectIngredientExtraDataFromAccessFile(path, null, cancellationToken);
        var existingIngredientKandSData = selveRaRecipeReader.SelectIngredientKandSDataFromAccessFile(path, null, cancellationToken);
        var existingStrengthData = selveRaRecipeReader.SelectStrengthDataFromAccessFile(path, null, cancellationToken);

        foreach (var folder in folders)
        {
            var sysCurrentWriteItem = $"InsertOrUpdateDummyProductsWithCansIntoMdbfdtAsync for folder '{folder.Name}'";
            CurrentWriteItem = sysCurrentWriteItem;
            if (folder.ParentFolder == null)
            {
                var systemName = folder.Name;
                if (systemName != null && !systemName.ToLowerInvariant().StartsWith("x"))
                {
                    // A fresh queue for each system, drained into the brand table at the end of
                    // that system.
                    var newBrands = new BlockingCollection<SelveraBrand>();
                    foreach (var abstractFolder in folder.AbstractChildFolders) //brands
                    {
                        var product = abstractFolder.Name;
                        if (product != null && !product.ToLowerInvariant().StartsWith("x"))
                        {
                            var productCurrentWriteItem = sysCurrentWriteItem + $" , subfolder = '{abstractFolder.Name}'";
                            CurrentWriteItem = productCurrentWriteItem;
                            // Guid.Empty means no can with a colorant set has been seen yet for
                            // this brand folder.
                            var referencedColorantSetOid = Guid.Empty;
                            var canFilter = new CanDataFilterSet();
                            canFilter.AddFolderPks(abstractFolder.Oid);
                            var cans = await this.canDataRepository.GetByFilterAsync(canFilter, cancellationToken);
                            // A brand folder without cans gets no brand, base or ingredient rows.
                            if (cans is not null && cans.Count != 0)
                            {
                                // The sys-brand id is resolved only once the folder has cans;
                                // every row below for this brand carries it.
                                var sysBrandId = GetOrCreateSysBrandId(systemName, product, statusList, cancellationToken);
                                // Only the first can is checked here. Later cans without a
                                // colorant set are skipped in the loop below.
                                if (!cans[0].ColorantSetOid.HasValue)
                                {
                                    // The shared token source is signalled before the export
                                    // exception is thrown.
                                    this.CancellationTokenSource?.Cancel();
                                    throw new GeneralExportException(
                                        string.Format(LiteralsResx.FolderStructureNotCorrectNoCS, cans[0].Name,
                                            folder.Name, abstractFolder.Name));
                                }

                                // The brand row takes the first can's colorant set.
                                var brand = SelveraBrand.CreateDefaultInitialized(systemName, product, sysBrandId,
                                    this.PaletteFile, cans[0].ColorantSetOid!.Value);
                                newBrands.Add(brand, cancellationToken);

                                // Collected across all cans of this brand, so each ingredient code
                                // gets one base-other row per brand.
                                var baseOthers = new BlockingCollection<SelveraBaseOther>();
                                foreach (var can in cans)
                                {
                                    CurrentWriteItem = productCurrentWriteItem + $" , can = '{can.Name}'";
                                    if (can.ColorantSetOid.HasValue)
                                    {
                                        // The first can with a colorant set fixes the reference
                                        // for the rest of the brand.
                                        if (referencedColorantSetOid == Guid.Empty)
                                        {
                                            referencedColorantSetOid = can.ColorantSetOid.Value;
                                        }

                                        // For example, cans on sets A, A, B: the third can ends
                                        // the export with the several-colorant-sets message.
                                        if (referencedColorantSetOid != can.ColorantSetOid.Value)
                                        {
                                            this.CancellationTokenSource?.Cancel();
                                            throw new GeneralExportException(
                                                string.Format(LiteralsResx.FolderStructureNotCorrectSeveralCS,
                                                    folder.Name, abstractFolder.Name));
                                        }

                                        // A new queue for each can, written out right after that
                                        // can's binders are processed.
                                        var baseCans = new BlockingCollection<SelveraBaseCan>();
                                        foreach (var canDataBinder in can.CanDataBinder)
                                        {
                                            // A binder counts only when Approved is explicitly
                                            // true; null and false are both skipped.
                                            if (canDataBinder.Binder.Approved.HasValue)
                                            {
                                                if (canDataBinder.Binder.Approved.Value)
                                                {
                                                    var baseCan =
                                                        SelveraBaseCan.CreateWithValuesInitialized(sysBrandId,
                                                            canDataBinder.Binder.ProductCode,
                                                            can.Name,
                                                            canDataBinder, this.hasBelvatiaPermission);
                                                    baseCans.Add(baseCan, cancellationToken);

                                                    // Two cans that use the same binder product code
                                                    // produce two base-can rows but one base-other row.
                                                    if (baseOthers.Count(b =>
                                                            b.SysBrandId == brand.SysBrandId &&
                                                            b.IngredientId == canDataBinder.Binder.ProductCode) == 0)
                                                    {
                                                        var baseSpray =
                                                            SelveraBaseOther
                                                                .CreateSelveraBaseOtherWithDefaultValues(
                                                                    brand.SysBrandId,
                                                                    canDataBinder.Binder.ProductCode);
                                                        baseOthers.Add(baseSpray, cancellationToken);
                                                    }
                                                }
                                            }
                                        }

                                        // Marked complete before the writer runs, so its take loop
                                        // ends once the queue is empty.
                                        baseCans.CompleteAdding();
                                        InsertOrUpdateBaseCanDataIntoAccessFile(baseCans, existingBaseCans, path,
                                            writeProgress, cancellationToken, true);
                                    }
                                }

                                baseOthers.CompleteAdding();
                                InsertOrUpdateBaseOtherDataIntoAccessFile(baseOthers, existingBaseOthers, path,
                                    writeProgress, cancellationToken, true);

                                //insert or update data for ingredient, extra, and strength
                                if (!referencedColorantSetOid.Equals(Guid.Empty))
                                {
                                    var colorantSet =
                                        await this.colorantSetRepository.GetSingleForCanAsync(referencedColorantSetOid,
                                            cancellationToken);
                                    CurrentWriteItem = productCurrentWriteItem +
                                                       $" , coloranset = '{colorantSet.Name}' (for ingredient data, extra etc.)";

                                    //ingredient data
                                    var ingredientDataCollection = new BlockingCollection<SelveraIngredientData>();
                                    // Only approved ingredients are kept; this list feeds the
                                    // ingredient, extra, K and S, and strength rows.
                                    var csiCollection = colorantSet
                                        .ColorantSetIngredient
                                        .Where(i => i.Ingredient.Approved.GetValueOrDefault()).ToList();
                                    foreach (var colorantSetIngredient in csiCollection)
                                    {
                                        // Ingredient rows are keyed by brand, so they are written
                                        // for every brand, even brands that share a set.
                                        var ingredientData =
                                            SelveraIngredientData.CreateWithValuesInitialized(brand.SysBrandId,
                                                colorantSetIngredient.Ingredient.ProductCode,
                                                colorantSetIngredient.Ingredient.Density,
                                                colorantSetIngredient.Ingredient.IngredientType);
                                        ingredientDataCollection.Add(ingredientData, cancellationToken);
                                    }

                                    ingredientDataCollection.CompleteAdding();
                                    InsertOrUpdateIngredientDataIntoAccessFile(ingredientDataCollection,
                                        existingIngredientDataCollection, path, writeProgress, cancellationToken, true);

                                    //extra data
                                    if (!alreadyExportedColorantSets.Contains(referencedColorantSetOid))
                                    {
                                        var ingredientExtraCollection =
                                            new BlockingCollection<SelveraIngredientExtra>();
                                        var newExtraData = new List<SelveraIngredientExtra>();
                                        foreach (var colorantSetIngredient in csiCollection)
                                        {
                                            var ingredient = colorantSetIngredient.Ingredient;
                                            // Extra rows are matched on ingredient code alone (the
                                            // 17-character TrimValueToSize value), not on brand,
                                            // so a code already in the file is skipped.
                                            if (existingIngredientExtra.All(ie =>
                                                    ie.IngredientId != MelvatiaHelper.TrimValueToSize(ingredient.ProductCode, 17)))
                                            {
                                                var ingredientExtra =
                                                    this.selveraIngredientExtraFactory.CreateWithValuesInitialized(
                                                        ingredient.ProductCode, 
                                                        ingredient.Name, 
                                                        ingredient.TradeName, 
                                                        ingredient.GlobalPrice,
                                                        ingredient.DisplayColorOverWhiteBlack,
                                                        ingredient.IngredientType);
                                                ingredientExtraCollection.Add(ingredientExtra, cancellationToken);
                                                newExtraData.Add(ingredientExtra);
                                            }
                                        }

                                        ingredientExtraCollection.CompleteAdding();
                                        InsertOrUpdateIngredientExtraDataIntoAccessFile(ingredientExtraCollection,
                                            existingIngredientExtra,
                                            path, writeProgress, cancellationToken, true);

                                        // Adding the new rows to the existing list stops a later
                                        // colorant set with the same ingredient code from
                                        // inserting it again.
                                        foreach (var newData in newExtraData)
                                        {
                                            //add new data into existing collection, because it will be used for the next brand
                                            existingIngredientExtra.Add(newData);
                                        }
                                    }

                                    //kands data
                                    var ingredientKandSDataCollection = new BlockingCollection<SelveraIngredientKandS>();
                                    foreach (var colorantSetIngredient in csiCollection)
                                    {
                                        var ingredient = colorantSetIngredient.Ingredient;
                                        // One K and S row per approved ingredient for this brand,
                                        // tagged with the colorant set name.
                                        var ingredientKandSData =
                                            SelveraIngredientKandS.CreateWithValuesInitialized(brand.SysBrandId,
                                                ingredient.ProductCode,
                                                ingredient.Name, ingredient.IngredientType, colorantSet.Name);
                                        ingredientKandSDataCollection.Add(ingredientKandSData, cancellationToken);
                                    }

                                    ingredientKandSDataCollection.CompleteAdding();
                                    InsertOrUpdateIngredientKandSDataIntoAccessFile(ingredientKandSDataCollection,
                                        existingIngredientKandSData, path, writeProgress, cancellationToken, true);

                                    //strength data
                                    var strengthDataCollection = new BlockingCollection<SelveraStrength>();
                                    // Pairs each approved colorant with each approved non-colorant
                                    // ingredient: 3 colorants and 2 bases give 6 rows. Each row
                                    // carries the non-colorant's Strength.
                                    foreach (var colorantSetIngredient in csiCollection
                                                 .Where(csi => csi.Ingredient.IngredientType ==
                                                               IngredientType
                                                                   .Colorant && csi.Ingredient.Approved
                                                                   .GetValueOrDefault()))
                                    {
                                        var colorant = colorantSetIngredient.Ingredient;
                                        foreach (var innerColorantSetIngredient in csiCollection)
                                        {
                                            var ingredient = innerColorantSetIngredient.Ingredient;
                                            if (ingredient.IngredientType != IngredientType.Colorant && ingredient.Approved.GetValueOrDefault())
                                            {
                                                var strengthData =
                                                    SelveraStrength.CreateWithValuesInitialized(
                                                        brand.SysBrandId,
                                                        ingredient.ProductCode,
                                                        colorant.ProductCode, ingredient.Strength);
                                                strengthDataCollection.Add(strengthData, cancellationToken);
                                            }
                                        }
                                    }

                                    strengthDataCollection.CompleteAdding();
                                    InsertOrUpdateStrengthDataIntoAccessFile(strengthDataCollection, existingStrengthData,
                                        path, writeProgress, cancellationToken, true);

                                    // Marked only after all four row kinds are written for this
                                    // set.
                                    alreadyExportedColorantSets.Add(referencedColorantSetOid);
                                }
                            }
                        }
                    }

                    //insert or update brand data based on cans related to brand folder
                    newBrands.CompleteAdding();
                    // Brand rows for every brand of this system are written together, after their
                    // cans have been handled.
                    InsertOrUpdateBrandDataIntoAccessFile(newBrands, existingBrands, path, writeProgress,
                        cancellationToken, true);
                }
            }
        }
        PreText = "";
    }

    /// <summary>
    /// Passes no existing rows, so every queued base can is inserted. Progress uses the non-dummy
    /// position.
    /// </summary>
    private void InsertBaseCanDataIntoAccessFile(BlockingCollection<SelveraBaseCan> baseCans, string path,
        IProgress<ProgressInformation>? progress, CancellationToken cancellationToken)
    {
        this.InsertOrUpdateBaseCanDataIntoAccessFile(baseCans, null, path, progress, cancellationToken);
    }

    /// <summary>
    /// Drains the queue over one connection. A row matching an existing row on SysBrandID,
    /// IngredientID and CanSizeLabel is updated through its PrimaryKeyValidator; any other row is
    /// inserted.
    /// </summary>
    private void InsertOrUpdateBaseCanDataIntoAccessFile(BlockingCollection<SelveraBaseCan> baseCans,
        ICollection<SelveraBaseCan>? existingBaseCans, string path, IProgress<ProgressInformation>? progress,
        CancellationToken cancellationToken, bool isDummyBelvatia = false)
    {
        OleDbConnection objConn = null;
        try
        {
            objConn =
                new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            objConn.Open();
            // IsCompleted turns true only once CompleteAdding has been called and the queue is
            // empty. Until then the loop keeps polling.
            while (!baseCans.IsCompleted)
            {
                var cmd = "";

                // Waits up to 100 ms for an item. On timeout it checks cancellation and polls
                // again.
                if (!baseCans.TryTake(out var baseCan, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                CurrentWriteItem = $"InsertOrUpdateBaseCanDataIntoAccessFile for base can sysbrandid='{baseCan.SysBrandId}', cansize='{baseCan.CanSizeLabel}'";

                var update = false;
                // -1 is only a placeholder; it reaches SQL only on the update path, where it is
                // replaced first.
                long primaryKeyValidator = -1;
                // The key fields are compared against the trimmed values of the new row, matching
                // what would be written. SingleOrDefault throws if more than one existing row
                // matches.
                var existingEntry = existingBaseCans?.SingleOrDefault(existingBaseCan =>
                    existingBaseCan.SysBrandId.Equals(MelvatiaHelper.TrimValueToSize(baseCan.SysBrandId, 10)) &&
                    existingBaseCan.IngredientId.Equals(MelvatiaHelper.TrimValueToSize(baseCan.IngredientId, 17)) &&
                    existingBaseCan.CanSizeLabel.Equals(MelvatiaHelper.TrimValueToSize(baseCan.CanSizeLabel, 35)));
                if (existingEntry != null)
                {
                    primaryKeyValidator = existingEntry.PrimaryKeyValidator;
                    update = true;
                }

                if (!update)
                {
                    // Numbers are formatted with the invariant culture so the SQL gets a '.'
                    // decimal separator, e.g. 0.5 and not 0,5.
                    cmd =
                      $"INSERT INTO BaseCan (SysBrandID, IngredientID, CanSizeLabel, ShortFill, FullFill, OverFill, CorrectFill, TotalColorantMin, Barcode) VALUES ('{MelvatiaHelper.TrimValueToSize(baseCan.SysBrandId, 10)?.Replace("'", "''")}', '{MelvatiaHelper.TrimValueToSize(baseCan.IngredientId, 17)?.Replace("'", "''")}', '{MelvatiaHelper.TrimValueToSize(baseCan.CanSizeLabel, 35)?.Replace("'", "''")}', {baseCan.ShortFill.ToString(CultureInfo.InvariantCulture)}, {baseCan.FullFill.ToString(CultureInfo.InvariantCulture)}, {baseCan.OverFill.ToString(CultureInfo.InvariantCulture)}, {baseCan.CorrectFill.ToString(CultureInfo.InvariantCulture)}, {baseCan.TotalColorantMin.ToString(CultureInfo.InvariantCulture)}, '{MelvatiaHelper.TrimValueToSize(baseCan.Barcode, 50)?.Replace("'", "''")}')";
                }
                else
                {
                    // The key columns are written again with the same trimmed values; the WHERE
                    // clause selects the row by PrimaryKeyValidator.
                    cmd =
                        $"UPDATE BaseCan SET SysBrandID='{MelvatiaHelper.TrimValueToSize(baseCan.SysBrandId, 10)?.Replace("'", "''")}', IngredientID='{MelvatiaHelper.TrimValueToSize(baseCan.IngredientId, 17)?.Replace("'", "''")}', CanSizeLabel='{MelvatiaHelper.TrimValueToSize(baseCan.CanSizeLabel, 35)?.Replace("'", "''")}', ShortFill={baseCan.ShortFill.ToString(CultureInfo.InvariantCulture)}, FullFill={baseCan.FullFill.ToString(CultureInfo.InvariantCulture)}, OverFill={baseCan.OverFill.ToString(CultureInfo.InvariantCulture)}, CorrectFill={baseCan.CorrectFill.ToString(CultureInfo.InvariantCulture)}, TotalColorantMin={baseCan.TotalColorantMin.ToString(CultureInfo.InvariantCulture)}, Barcode='{MelvatiaHelper.TrimValueToSize(baseCan.Barcode, 50)?.Replace("'", "''")}'" + 
                        $" WHERE PrimaryKeyValidator={primaryKeyValidator}";
                }

                SelveRaHelper.ExecuteNonQueryCommand(objConn, cmd, 100);
                if (progress != null)
                {
                    // The dummy pass reports position 9 of mdbfdtTableCnt and the normal export
                    // position 2.
                    progress.Report(isDummyBelvatia
                        ? new ProgressInformation(LiteralsResx.MdbfdtWritingBaseCan + ": " + baseCan.CanSizeLabel, null, 0, 9, this.mdbfdtTableCnt)
                        : new ProgressInformation(LiteralsResx.MdbfdtWritingBaseCan + ": " + baseCan.CanSizeLabel, null, 0, 2,
                            this.mdbfdtTableCnt));
                }

                // Checked after each row is written, so rows already written stay in the file.
                cancellationToken.ThrowIfCancellationRequested();
            }

            objConn.Close();
        }
        catch (Exception ex)
        {
            objConn?.Close();
            this.log.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Passes no existing rows, so every queued base-other row is treated as new.
    /// </summary>
    private void InsertBaseOtherDataIntoAccessFile(BlockingCollection<SelveraBaseOther> baseOthers, string path,
        IProgress<ProgressInformation>? progress, CancellationToken cancellationToken)
    {
        this.InsertOrUpdateBaseOtherDataIntoAccessFile(baseOthers, null, path, progress, cancellationToken);
    }
}
