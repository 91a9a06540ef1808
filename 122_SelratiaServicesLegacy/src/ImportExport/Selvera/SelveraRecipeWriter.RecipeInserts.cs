/*
 * Produces rows for an export pipeline and writes them into tables of an Access file.
 * TransformStrengths and TransformIlluminants add rows to BlockingCollections, retrying every 100
 * ms, and call CompleteAdding only after every add succeeds. The recipe and product writers drain
 * such collections until they are completed and empty, while the folder-name and recipe-name
 * writers walk plain lists. Each writer runs one INSERT or UPDATE per row over a single OleDb
 * connection, and the Insert wrappers pass null existing rows, so everything is inserted.
 * CurrentTransformItem and CurrentWriteItem record the current step, and two helpers read sys
 * brand ids from '#'-separated status values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

public partial class SelveraRecipeWriter : ISelveraPaintExporter
{
    /// <summary>
    /// Builds the strength rows for every brand and hands them to the consumer through
    /// selveraStrengthCollection. For each brand it looks up the colorant set by ColorantSetOid,
    /// gathers the set's approved bases, and pairs each approved non-base ingredient with each
    /// base. Brands are handled in list order, so if a later brand fails, the rows for earlier
    /// brands are already in the collection.
    /// </summary>
    private void TransformStrengths(
        BlockingCollection<SelveraStrength> selveraStrengthCollection, 
        List<SelveraBrand> selveraBrands, List<ColorantSet> colorantSets,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        // For example, 4 brands and 3 colorant sets give a max of 12, and the reports then run
        // from 1 of 12 up to 4 of 12.
        var i = 0;
        // The progress maximum is derived from both list sizes, but i advances once per brand.
        var max = selveraBrands.Count * colorantSets.Count;

        // A missing colorant set for any brand stops the whole method at that brand. Brands after
        // it are never processed.
        foreach (var brand in selveraBrands)
        {
            var systemName = brand.SystemName;
            // This brand-level text is stored first and then extended for each strength. After a
            // failure it names the brand and, if a strength was being added, that strength as
            // well.
            var pegasusStep = $"TransformStrengths for brandname '{brand.BrandName}', " +
              $"systemname '{brand.SystemName}', sysbrandid '{brand.SysBrandId}'";
            CurrentTransformItem = pegasusStep;

            // SingleOrDefault returns null when no set has the brand's ColorantSetOid. It throws
            // InvalidOperationException when two sets share that Oid, and that exception bypasses
            // the cancellation below.
            var currentColorantSet = colorantSets.SingleOrDefault(c =>
                c.Oid == brand.ColorantSetOid);

            if (currentColorantSet == null)
            {
                // Cancelling the shared source first lets the other pipeline stages stop before
                // this exception reaches the caller.
                CancellationTokenSource?.Cancel();
                // The message is built from the brand's SystemName, not from its BrandName or
                // SysBrandId.
                throw new GeneralExportException(string.Format(LiteralsResx.CSNotFound, systemName));
            }
            
            // Bases are collected before the pairing loop, so every colorant is paired with the
            // full list of approved bases.
            IList<Ingredient> bases = new List<Ingredient>();
            // Each entry's Ingredient is dereferenced, so every ColorantSetIngredient entry must
            // carry an ingredient.
            foreach (var item in currentColorantSet.ColorantSetIngredient)
            {
                if (item.Ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Base)
                {
                    // A null Approved counts as not approved.
                    if (item.Ingredient.Approved.HasValue && item.Ingredient.Approved.Value)
                    {
                        bases.Add(item.Ingredient);
                    }
                }
            }

            // Writes one strength row for each pair of an approved non-base ingredient and an
            // approved base. For example, 3 approved colorants and 2 approved bases give 6 rows.
            // Base ingredients are skipped inside the inner loop, so they never become colorant
            // entries.
            foreach (var item in currentColorantSet.ColorantSetIngredient)
            {
                // The inner loop runs over the bases list, so its loop variable holds a base
                // ingredient. If the set has no approved bases, this brand produces no strength
                // rows at all.
                foreach (var colorant in bases)
                {
                    var ingredient = item.Ingredient;
                    // The type and approval checks are inside the base loop. A base ingredient or
                    // an unapproved ingredient therefore still walks the whole bases list, adding
                    // nothing but checking cancellation on each pass.
                    if (ingredient.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Base)
                    {
                        if (ingredient.Approved.HasValue && ingredient.Approved.Value)
                        {
                            // Each row takes the brand's SysBrandId, the ingredient's ProductCode,
                            // the base's ProductCode and the ingredient's Strength. The same
                            // Strength value is used for every base the ingredient is paired with.
                            var strength = SelveraStrength.CreateWithValuesInitialized(brand.SysBrandId,
                                ingredient.ProductCode, colorant.ProductCode, ingredient.Strength);
                            CurrentTransformItem = pegasusStep +
                                $" strength with sysbrandid='{strength.SysBrandId}', BaseId='{strength.BaseId}', ColorantId='{strength.ColorantId}'";
                            // TryAdd waits at most 100 ms, so a bounded collection that stays full
                            // never blocks this producer for good. Cancellation is checked on
                            // every retry.
                            while (!selveraStrengthCollection.TryAdd(strength, 100))
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                    }
                    // Checked once per base and again once per ingredient, even when nothing was
                    // added, so a long set with few approved entries still responds to
                    // cancellation.
                    cancellationToken.ThrowIfCancellationRequested();
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            i++;
            // One report per brand, labelled with its BrandName and sent only after all of that
            // brand's strengths have been added.
            progress?.Report(new ProgressInformation(LiteralsResx.Strength + ": " + brand.BrandName, null, 0, i, max));
            cancellationToken.ThrowIfCancellationRequested();
        }
        // The consumer's IsCompleted only turns true after this call and the collection is
        // drained. This line is reached only when every brand has been processed without an
        // exception.
        selveraStrengthCollection.CompleteAdding();
    }
    /// <summary>
    /// Adds three fixed illuminant rows in the order shown and then completes the collection so the
    /// consumer can finish. Each add waits up to 100 ms and is retried while the collection is
    /// full, with cancellation checked between tries. If cancellation stops the method partway,
    /// CompleteAdding is never called.
    /// </summary>
    private void TransformIlluminants(BlockingCollection<SelveraIllumTable> selveraIllumTables,
        CancellationToken cancellationToken)
    {
        // The first row uses D65 as both its primary and its secondary id. The other two rows
        // leave the secondary id as an empty string.
        while (!selveraIllumTables.TryAdd(new SelveraIllumTable()
        {
            Description = "1_Tageslicht",
            IllumId = "D65",
            IllumIdSecondary = "D65"
        }, 100))
        {
            cancellationToken.ThrowIfCancellationRequested();
        }

        while (!selveraIllumTables.TryAdd(new SelveraIllumTable()
        {
            Description = "2_Abendlicht",
            IllumId = "A",
            IllumIdSecondary = ""
        }, 100))
        {
            cancellationToken.ThrowIfCancellationRequested();
        }

        while (!selveraIllumTables.TryAdd(new SelveraIllumTable()
        {
            Description = "3_Kunstlicht",
            IllumId = "CWF",
            IllumIdSecondary = ""
        }, 100))
        {
            cancellationToken.ThrowIfCancellationRequested();
        }
        // Called only after all three adds have succeeded, so a consumer that finishes normally
        // has seen exactly these three rows.
        selveraIllumTables.CompleteAdding();
    }

    /// <summary>
    /// Returns true at the first status whose third '#' part equals sysBrandId, and false for an
    /// empty list or when nothing matches. For example, a StatusValue of "S#B#X" matches sysBrandId
    /// "X", while "S#B" and "S#B#X#Y" never match.
    /// </summary>
    private bool IsSysBrandIdAlreadyInStatusTable(IEnumerable<Status> statusList, string sysBrandId)
    {
        // Split is called on each StatusValue, so every status in the list must have a non-null
        // value.
        foreach (var status in statusList)
        {
            // A status value is taken to have three '#'-separated parts, with the third part
            // compared to the sys brand id. Values with any other part count are ignored. The
            // comparison is ordinal and case-sensitive.
            var statusParts = status.StatusValue.Split('#');
            if (statusParts.Length == 3)
            {
                if (statusParts[2].Equals(sysBrandId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the third part of the first status whose first two parts equal the two parts of
    /// systemAndBrandCombination. For example, "S#B" checked against a status value "S#B#X" returns
    /// "X". Against "S#C#X" there is no match, and the search moves on to the next status.
    /// </summary>
    private string GetSysBrandIdFromStatusTable(IEnumerable<Status> statusList, string systemAndBrandCombination)
    {
        // The combination must have exactly two '#'-separated parts. Any other shape never
        // matches, and the method returns an empty string.
        var combinationParts = systemAndBrandCombination.Split('#');

        foreach (var status in statusList)
        {
            var statusParts = status.StatusValue.Split('#');
            if (statusParts.Length == 3 && combinationParts.Length == 2)
            {
                // Only the first two status parts are compared, so the third part is the value
                // returned on a match.
                var systemBrand = statusParts[0] + "#" + statusParts[1];
                var comparable = combinationParts[0] + "#" + combinationParts[1];
                // Joining both sides with '#' gives the same result as comparing the two parts one
                // at a time. The comparison is ordinal and case-sensitive.
                if (systemBrand.Equals(comparable))
                {
                    // Only the first match in list order is returned. If two statuses share a
                    // system and brand, the later ones are never read.
                    return statusParts[2];
                }
            }
        }
        // An empty string means no match, so callers must treat it as "not found" rather than as
        // an id.
        return string.Empty;
    }

    /// <summary>
    /// Used for every text value in the recipe, product and name writers in this file. The
    /// BaseOther writer does the same quote doubling inline.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        // Doubling each single quote keeps the value inside a quoted SQL literal. A null input
        // returns null, which string concatenation then writes as nothing.
        return value?.Replace("'", "''");
    }

    private void InsertRecipeDataIntoAccessFile(
        BlockingCollection<SelveraMasterTable> recipes, string path, int maximum, int startCount,
        IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        // Passing null for the existing recipes makes every recipe take the INSERT branch.
        InsertOrUpdateRecipeDataIntoAccessFile(recipes, null, path, maximum, startCount, progress, cancellationToken);
    }

    /// <summary>
    /// Drains the recipe collection and writes each recipe into the Master table. A recipe becomes
    /// an UPDATE keyed on its trimmed ColorName, ColorNumber and MfgProductName when an existing
    /// recipe has all three; otherwise it is inserted. Progress runs from startCount + 1 upward
    /// against maximum.
    /// </summary>
    private void InsertOrUpdateRecipeDataIntoAccessFile(BlockingCollection<SelveraMasterTable> recipes,
        ICollection<SelveraMasterTable>? existingRecipes,
        string path, int maximum, int startCount, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        // Nullable and declared outside the try block so the catch block can close whatever was
        // created.
        OleDbConnection? oleDbConnection = null;
        try
        {
            // Fixed column text. Each recipe appends one parenthesised VALUES tuple whose items
            // follow exactly this column order. A column added here needs a value at the same
            // position and an assignment in the UPDATE text.
            const string sqlStatementBegin =
              "INSERT INTO Master (ColorName, ColorNumber,"
                + " DateStored, OldDateStored, MfgProductName, ProductID, ProductBaseCode, Rcolor, Gcolor, Bcolor,"
                + " BaseName, BaseAmt, Ingredient0Abbr, Ingredient0Amt, Ingredient1Abbr, Ingredient1Amt,"
                + " Ingredient2Abbr, Ingredient2Amt, Ingredient3Abbr, Ingredient3Amt, Ingredient4Abbr, Ingredient4Amt,"
                + " Ingredient5Abbr, Ingredient5Amt, CanSize,"
                + " Reflectance400, Reflectance420, Reflectance440, Reflectance460, Reflectance480, Reflectance500,"
                + " Reflectance520, Reflectance540, Reflectance560, Reflectance580, Reflectance600, Reflectance620,"
                + " Reflectance640, Reflectance660, Reflectance680, Reflectance700, GlossValue, GlossGeometry,"
                + " PaletteID, IsPalette, IsCorrectable, IsFBook, IsCCard, Region, BarCode, FormulaDetailsKey) "
                + "VALUES ";

            oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            oleDbConnection.Open();
            // Counts the recipes written in this call and is used only for progress.
            var i = 0;
            // The loop ends only when adding is complete and the collection is empty. The 100 ms
            // TryTake timeout lets cancellation be checked while the producer is still working.
            while (!recipes.IsCompleted)
            {
                // Returns false when the 100 ms wait runs out or when the collection was completed
                // and emptied during the wait. The loop condition then decides whether to stop.
                if (!recipes.TryTake(out var recipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                CurrentWriteItem = $"InsertOrUpdateRecipeDataIntoAccessFile for recipe with colorname '{recipe.ColorName}', colornumber '{recipe.ColorNumber}' and mfgProductName '{recipe.MfgProductName}'";
                string sqlStatement = "";
                // The lookup compares trimmed values, because the same trimmed values are written
                // to the columns. Comparing untrimmed values would miss long names and insert
                // duplicates.
                if (existingRecipes == null || !existingRecipes.Any(existingRecipe => 
                    existingRecipe.ColorName.Equals(TrimValueToSize(recipe.ColorName, 50)) 
                    && existingRecipe.ColorNumber.Equals(TrimValueToSize(recipe.ColorNumber, 50))
                    && existingRecipe.MfgProductName.Equals(TrimValueToSize(recipe.MfgProductName, 250))))
                {
                    // DateStored is formatted with "u", its trailing Z is removed and the result
                    // is wrapped in '#', giving a Jet date literal of the form #yyyy-MM-dd
                    // HH:mm:ss#. ProductId, the three colour values, FormulaDetailsKey and the
                    // four Is flags use plain ToString, while every fractional value uses the
                    // invariant culture. Region is cut to 1 character, PaletteID to 10 and BarCode
                    // to 255.
                    sqlStatement = sqlStatementBegin
                      + "('" + EscapeSqlText(TrimValueToSize(recipe.ColorName, 50)) + "', '" + EscapeSqlText(TrimValueToSize(recipe.ColorNumber, 50)) + "', #"
                      + recipe.DateStored.ToString("u").TrimEnd('Z')
                      + "#, '"
                      + EscapeSqlText(TrimValueToSize(recipe.OldDateStored, 50)) + "', '"
                      + EscapeSqlText(TrimValueToSize(recipe.MfgProductName, 250)) + "', "
                      + recipe.ProductId.ToString() + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.ProductBaseCode, 50)) + "', "
                      + recipe.Rcolor.ToString() + ", "
                      + recipe.Gcolor.ToString() + ", "
                      + recipe.Bcolor.ToString() + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.BaseName, 50)) + "', "
                      + recipe.BaseAmt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient0Abbr, 50)) + "', "
                      + recipe.Ingredient0Amt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient1Abbr, 50)) + "', "
                      + recipe.Ingredient1Amt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient2Abbr, 50)) + "', "
                      + recipe.Ingredient2Amt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient3Abbr, 50)) + "', "
                      + recipe.Ingredient3Amt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient4Abbr, 50)) + "', "
                      + recipe.Ingredient4Amt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient5Abbr, 50)) + "', "
                      + recipe.Ingredient5Amt.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.CanSize, 50)) + "', "
                      + recipe.Reflectance400.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance420.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance440.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance460.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance480.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance500.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance520.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance540.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance560.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance580.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance600.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance620.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance640.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance660.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance680.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.Reflectance700.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.GlossValue.ToString(CultureInfo.InvariantCulture) + ", "
                      + recipe.GlossGeometry.ToString(CultureInfo.InvariantCulture) + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.PaletteId, 10)) + "', "
                      + recipe.IsPalette.ToString() + ", "
                      + recipe.IsCorrectable.ToString() + ", "
                      + recipe.IsFBook.ToString() + ", "
                      + recipe.IsCcard.ToString() + ", '"
                      + EscapeSqlText(TrimValueToSize(recipe.Region, 1)) + "', '"
                      + EscapeSqlText(TrimValueToSize(recipe.BarCode, 255)) + "', "
                      + recipe.FormulaDetailsKey.ToString() + ")";
                } 
                else
                {
                    // The UPDATE identifies the row by the same three trimmed keys that the
                    // existence check uses. If the trimming sizes change in one place, they must
                    // change in the other as well.
                    sqlStatement = "UPDATE Master SET ColorName='" + EscapeSqlText(TrimValueToSize(recipe.ColorName, 50)) + "', ColorNumber='" + EscapeSqlText(TrimValueToSize(recipe.ColorNumber, 50)) + "', DateStored=#"
                      + recipe.DateStored.ToString("u").TrimEnd('Z')
                      + "#, OldDateStored='"
                      + EscapeSqlText(TrimValueToSize(recipe.OldDateStored, 50)) + "', MfgProductName='"
                      + EscapeSqlText(TrimValueToSize(recipe.MfgProductName, 250)) + "', ProductID="
                      + recipe.ProductId.ToString() + ", ProductBaseCode='"
                      + EscapeSqlText(TrimValueToSize(recipe.ProductBaseCode, 50)) + "', Rcolor="
                      + recipe.Rcolor.ToString() + ", Gcolor="
                      + recipe.Gcolor.ToString() + ", Bcolor="
                      + recipe.Bcolor.ToString() + ", BaseName='"
                      + EscapeSqlText(TrimValueToSize(recipe.BaseName, 50)) + "', BaseAmt="
                      + recipe.BaseAmt.ToString(CultureInfo.InvariantCulture) + ", Ingredient0Abbr='"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient0Abbr, 50)) + "', Ingredient0Amt="
                      + recipe.Ingredient0Amt.ToString(CultureInfo.InvariantCulture) + ", Ingredient1Abbr='"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient1Abbr, 50)) + "', Ingredient1Amt="
                      + recipe.Ingredient1Amt.ToString(CultureInfo.InvariantCulture) + ", Ingredient2Abbr='"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient2Abbr, 50)) + "', Ingredient2Amt="
                      + recipe.Ingredient2Amt.ToString(CultureInfo.InvariantCulture) + ", Ingredient3Abbr='"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient3Abbr, 50)) + "', Ingredient3Amt="
                      + recipe.Ingredient3Amt.ToString(CultureInfo.InvariantCulture) + ", Ingredient4Abbr='"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient4Abbr, 50)) + "', Ingredient4Amt="
                      + recipe.Ingredient4Amt.ToString(CultureInfo.InvariantCulture) + ", Ingredient5Abbr='"
                      + EscapeSqlText(TrimValueToSize(recipe.Ingredient5Abbr, 50)) + "', Ingredient5Amt="
                      + recipe.Ingredient5Amt.ToString(CultureInfo.InvariantCulture) + ", CanSize='"
                      + EscapeSqlText(TrimValueToSize(recipe.CanSize, 50)) + "', Reflectance400="
                      + recipe.Reflectance400.ToString(CultureInfo.InvariantCulture) + ", Reflectance420="
                      + recipe.Reflectance420.ToString(CultureInfo.InvariantCulture) + ", Reflectance440="
                      + recipe.Reflectance440.ToString(CultureInfo.InvariantCulture) + ", Reflectance460="
                      + recipe.Reflectance460.ToString(CultureInfo.InvariantCulture) + ", Reflectance480="
                      + recipe.Reflectance480.ToString(CultureInfo.InvariantCulture) + ", Reflectance500="
                      + recipe.Reflectance500.ToString(CultureInfo.InvariantCulture) + ", Reflectance520="
                      + recipe.Reflectance520.ToString(CultureInfo.InvariantCulture) + ", Reflectance540="
                      + recipe.Reflectance540.ToString(CultureInfo.InvariantCulture) + ", Reflectance560="
                      + recipe.Reflectance560.ToString(CultureInfo.InvariantCulture) + ", Reflectance580="
                      + recipe.Reflectance580.ToString(CultureInfo.InvariantCulture) + ", Reflectance600="
                      + recipe.Reflectance600.ToString(CultureInfo.InvariantCulture) + ", Reflectance620="
                      + recipe.Reflectance620.ToString(CultureInfo.InvariantCulture) + ", Reflectance640="
                      + recipe.Reflectance640.ToString(CultureInfo.InvariantCulture) + ", Reflectance660="
                      + recipe.Reflectance660.ToString(CultureInfo.InvariantCulture) + ", Reflectance680="
                      + recipe.Reflectance680.ToString(CultureInfo.InvariantCulture) + ", Reflectance700="
                      + recipe.Reflectance700.ToString(CultureInfo.InvariantCulture) + ", GlossValue="
                      + recipe.GlossValue.ToString(CultureInfo.InvariantCulture) + ", GlossGeometry="
                      + recipe.GlossGeometry.ToString(CultureInfo.InvariantCulture) + ", PaletteID='"
                      + EscapeSqlText(TrimValueToSize(recipe.PaletteId, 10)) + "', IsPalette="
                      + recipe.IsPalette.ToString() + ", IsCorrectable="
                      + recipe.IsCorrectable.ToString() + ", IsFBook="
                      + recipe.IsFBook.ToString() + ", IsCCard="
                      + recipe.IsCcard.ToString() + ", Region='"
                      + EscapeSqlText(TrimValueToSize(recipe.Region, 1)) + "', BarCode='"
                      + EscapeSqlText(TrimValueToSize(recipe.BarCode, 255)) + "', FormulaDetailsKey="
                      + recipe.FormulaDetailsKey.ToString() 
                      + " WHERE ColorName='" + EscapeSqlText(TrimValueToSize(recipe.ColorName, 50)) +
                      "' AND ColorNumber='" + EscapeSqlText(TrimValueToSize(recipe.ColorNumber, 50)) +
                      "' AND MfgProductName='" + EscapeSqlText(TrimValueToSize(recipe.MfgProductName, 250)) + "'";
                }
                // Each row is its own command, with no enclosing transaction, so rows written
                // before a failure stay in the file.
                SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, sqlStatement, 100);
                // Incremented only after the statement succeeds, so a recipe that fails is never
                // counted.
                i++;
                // Adding startCount lets several write phases share one progress range that runs
                // up to maximum.
                progress?.Report(new ProgressInformation(LiteralsResx.MdbunvWritingRecipe + ": " + recipe.ColorNumber, null, 0, startCount + i, maximum));
                // Checked after every write as well as on empty polls, so a collection that never
                // runs empty still stops within one statement.
                cancellationToken.ThrowIfCancellationRequested();
            }
            // Reached only after the collection has been completed and drained with no exception.
            oleDbConnection.Close();
        }
        catch (Exception ex)
        {
            // The connection is closed on failure too, and the bare throw keeps the original stack
            // trace.
            oleDbConnection?.Close();
            // CurrentWriteItem still names the recipe that was being written when the failure
            // happened.
            log.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Forwards with no existing products and leaves isDummyFromBelvatia at false, so progress
    /// counts up from startCount.
    /// </summary>
    private void InsertProductDataIntoAccessFile(
        BlockingCollection<SelveraProductTable> products, string path,
        int maximum, int startCount, IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default)
    {
        InsertOrUpdateProductDataIntoAccessFile(products, null, path, maximum, startCount,
            progress, cancellationToken);
    }

    /// <summary>
    /// Drains the product collection into the Product table. An item whose trimmed System and Brand
    /// both match an existing product becomes an UPDATE; every other item is inserted. System and
    /// Brand are cut to 100 characters and ValidSysBrands to 255.
    /// </summary>
    private void InsertOrUpdateProductDataIntoAccessFile(
        BlockingCollection<SelveraProductTable> products, ICollection<SelveraProductTable> existingProducts, string path,
        int maximum, int startCount, IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default,
        bool isDummyFromBelvatia = false)
    {
        OleDbConnection oleDbConnection = null;
        try
        {
            oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            oleDbConnection.Open();
            var i = 0;
            while (!products.IsCompleted)
            {
                if (!products.TryTake(out var product, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }
                CurrentWriteItem = $"InsertOrUpdateProductDataIntoAccessFile for product with system '{product.System}' and brand '{product.Brand}'";
                string sqlStatement = "";
                // The products' existence check uses the same trimmed System and Brand values as
                // the UPDATE's WHERE clause.
                if (existingProducts == null || !existingProducts.Any(existingProduct => 
                    existingProduct.System.Equals(TrimValueToSize(product.System, 100))
                    && existingProduct.Brand.Equals(TrimValueToSize(product.Brand, 100))))
                {
                    sqlStatement =
                    "INSERT INTO Product (System, Brand, ValidSysBrands) VALUES ('" +
                    EscapeSqlText(TrimValueToSize(product.System, 100)) + "', '" + EscapeSqlText(TrimValueToSize(product.Brand, 100)) +
                    "', '" + EscapeSqlText(TrimValueToSize(product.ValidSysBrands, 255)) + "')";
                } else
                {
                    // System and Brand are set to the same trimmed values that the WHERE clause
                    // selects on, so on the matched rows only ValidSysBrands actually changes.
                    sqlStatement =
                    "UPDATE Product SET System='" +
                    EscapeSqlText(TrimValueToSize(product.System, 100)) + "', Brand='" + EscapeSqlText(TrimValueToSize(product.Brand, 100)) +
                    "' , ValidSysBrands='" + EscapeSqlText(TrimValueToSize(product.ValidSysBrands, 255)) + "' WHERE System='" 
                    + EscapeSqlText(TrimValueToSize(product.System, 100)) + "' AND Brand='" + EscapeSqlText(TrimValueToSize(product.Brand, 100)) + "'";
                }
                SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, sqlStatement, 100);
                // Counts the products written. When isDummyFromBelvatia is set, this count does
                // not appear in the report.
                i++;
                // With the flag set, progress is pinned at maximum - 1 instead of counting up from
                // startCount.
                progress?.Report(isDummyFromBelvatia ? new ProgressInformation(LiteralsResx.MdbunvWritingProduct + ": " + product.System, null, 0, maximum - 1, maximum)
                    : new ProgressInformation("mdbunv -> Writing Product: " + product.System, null, 0, startCount + i, maximum));
                cancellationToken.ThrowIfCancellationRequested();
            }
            oleDbConnection.Close();
        }
        catch (Exception ex)
        {
            // Closes, logs and rethrows like the other writers, and CurrentWriteItem still names
            // the product's System and Brand.
            oleDbConnection?.Close();
            log.Error(ex);
            throw;
        }
    }

    private void InsertRecipeFolderNamesIntoAccessFile(
        List<string> recipeFolderNames, string path, int maximum, int startCount,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default)
    {
        // Passing null for the existing names inserts every folder name.
        InsertRecipeFolderNamesIntoAccessFile(recipeFolderNames, null, path, maximum, startCount, progress, cancellationToken);
    }

    /// <summary>
    /// Works from a complete list rather than a BlockingCollection, so it must be called after the
    /// list has been fully built. Each name is trimmed to 50 characters, compared with
    /// existingRecipeFolderNames, and inserted into FBColorName only if it is not already there.
    /// </summary>
    private void InsertRecipeFolderNamesIntoAccessFile(
        List<string> recipeFolderNames, ICollection<string> existingRecipeFolderNames, string path, int maximum, int startCount,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection oleDbConnection = null;
        try
        {
            var i = 0;
            oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            oleDbConnection.Open();
            foreach (var recipe in recipeFolderNames)
            {
                CurrentWriteItem = $"InsertRecipeFolderNamesIntoAccessFile for collection '" + recipe + "'";
                // Folder names are checked only against the existing names. A duplicate inside the
                // list itself is inserted again.
                if (existingRecipeFolderNames == null || !existingRecipeFolderNames.Contains(TrimValueToSize(recipe, 50)))
                {
                    var sqlstatement =
                  "INSERT INTO FBColorName (ColorName) VALUES ('" + EscapeSqlText(TrimValueToSize(recipe, 50)) + "')";
                    SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, sqlstatement, 100);
                }
                // The counter advances for skipped names as well, so progress covers every input
                // entry.
                i++;
                // For example, with startCount 10 and 5 folder names, the reports run from 11 to
                // 15 of maximum, whether or not each name was inserted.
                progress?.Report(new ProgressInformation("mdbunv -> Writing Recipe Folder: " + recipe, null, 0, startCount + i, maximum));
                cancellationToken.ThrowIfCancellationRequested();
            }
            oleDbConnection.Close();
        }
        catch (Exception ex)
        {
            oleDbConnection?.Close();
            log.Error(ex);
            throw;
        }
    }

    private void InsertRecipeNamesIntoAccessFile(
        List<string> recipeNames, string path, int maximum, int startCount,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default)
    {
        // Passing null for the existing names inserts each distinct trimmed name once.
        InsertRecipeNamesIntoAccessFile(recipeNames, null, path, maximum, startCount, progress, cancellationToken);
    }

    /// <summary>
    /// Inserts trimmed names into FBColorNumber, skipping any name already inserted in this call or
    /// already present in existingRecipeNames. For example, the input A, A, B with no existing
    /// names writes A and B once each and still reports three progress steps.
    /// </summary>
    private void InsertRecipeNamesIntoAccessFile(
        List<string> recipesNames, 
        ICollection<string> existingRecipeNames, string path, int maximum, int startCount,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection oleDbConnection = null;
        try
        {
            var i = 0;
            oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            oleDbConnection.Open();
            // This list holds the trimmed names inserted in this run, so later duplicates in the
            // input are skipped.
            var recipesInExport = new List<string>();
            foreach (var recipe in recipesNames)
            {
                CurrentWriteItem = $"InsertRecipeNamesIntoAccessFile recipe name '" + recipe + "'";

                //multiple recipes with same name, but different product names need to be unique!
                if (!recipesInExport.Contains(TrimValueToSize(recipe, 50)))
                {
                    // A name found in existingRecipeNames is never added to recipesInExport. A
                    // repeat of that name is therefore caught by this same check again.
                    if (existingRecipeNames == null || !existingRecipeNames.Contains(TrimValueToSize(recipe, 50)))
                    {
                        var sqlstatement =
                      "INSERT INTO FBColorNumber (ColorNumber) VALUES ('" + EscapeSqlText(TrimValueToSize(recipe, 50)) + "')";
                        SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, sqlstatement, 100);
                        // Only inserted names are recorded here. Names already in the file are
                        // skipped by the existing-names check instead.
                        recipesInExport.Add(TrimValueToSize(recipe, 50));
                    }
                }
                // Advances for every input name, whether it was inserted or skipped, so the last
                // report is startCount plus the length of the list.
                i++;
                progress?.Report(new ProgressInformation(LiteralsResx.MdbunvWritingRecipeName + ": " + recipe, null, 0, startCount + i, maximum));
                cancellationToken.ThrowIfCancellationRequested();
            }
            oleDbConnection.Close();
        }
        catch (Exception ex)
        {
            // Closes, logs and rethrows like the other writers, and CurrentWriteItem still holds
            // the name that was being written.
            oleDbConnection?.Close();
            log.Error(ex);
            throw;
        }
    }

    private void InsertMfgProductNamesIntoAccessFile(
        List<string> mfgProductList, string path, int maximum, int startCount,
        IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default)
    {
        InsertMfgProductNamesIntoAccessFile(mfgProductList, null, path, maximum, startCount,
            progress, cancellationToken, false);
    }
}
