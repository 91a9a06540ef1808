/*
 * Drains a producer-fed blocking collection of brands into the Brand table of an Access database
 * through one Jet OLE DB connection, emitting one SQL statement per brand. For each brand it picks
 * UPDATE or INSERT by matching three key fields against a supplied collection. It builds the
 * statement text with quote-doubled strings, invariant-culture numbers and #-delimited dates, then
 * reports progress and checks cancellation. It shares CurrentWriteItem, log and mdbfdtTableCnt
 * with the rest of the partial class. The loop ends normally only after the producer marks the
 * collection complete and every queued brand has been taken. A small wrapper forwards ingredient
 * data to the ingredient writer with no existing-item collection.
 */
using Selratia.Domain;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ImportExport.Selvera;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Selratia.Services.Legacy.ImportExport.Selvera
{
    public partial class SelveraRecipeWriter : ISelveraPaintExporter
    {
        #region user data

        /// <summary>
        /// Consumes brands from a producer until the collection is marked complete and drained,
        /// writing each one over a single OLE DB connection to the Access file at path.
        /// existingBrands decides per brand between UPDATE and INSERT. isDummyBelvatia changes only
        /// the step value sent with each progress report. Any failure closes the connection, is
        /// logged and rethrown, so the caller sees the original exception.
        /// </summary>
        private void InsertOrUpdateBrandDataIntoAccessFile(BlockingCollection<SelveraBrand> brands, ICollection<SelveraBrand> existingBrands, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, bool isDummyBelvatia = false)
        {
            // Declared outside the try so the catch block can close it. It stays null if building
            // the connection throws, which is why the catch uses a null-conditional close.
            OleDbConnection connection = null;

            // Opening the connection and the whole consume loop share this single try, so any
            // failure at any stage goes through the same close, log and rethrow path.
            try
            {
                // Jet 4.0 is the OLE DB provider for .mdb files, and it is only available to
                // 32-bit processes. The path is appended as the Data Source with nothing wrapped
                // around it.
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path;

                connection = new OleDbConnection(connectionString);

                // Opened once and reused for every brand, so the per-brand cost is only statement
                // execution, not connection setup.
                connection.Open();

                // IsCompleted becomes true only after CompleteAdding has been called and the
                // collection is empty. If the producer never completes, the loop keeps polling
                // until the token is cancelled.
                while (!brands.IsCompleted)
                {
                    SelveraBrand brand;

                    // A 100 ms timeout is used instead of a blocking take so an idle wait still
                    // gets to check cancellation about ten times a second rather than hanging
                    // until the next item arrives.
                    if (!brands.TryTake(out brand, 100))
                    {
                        // Cancellation while idle throws OperationCanceledException, which the
                        // catch below logs and rethrows like any other failure.
                        cancellationToken.ThrowIfCancellationRequested();
                        continue;
                    }

                    // Set before the statement is built and run, so if anything below throws, the
                    // value still names this brand.
                    CurrentWriteItem = $"InsertOrUpdateBrandDataIntoAccessFile for brand with system '{brand.SystemName}' and brandname '{brand.BrandName}'";

                    string insertOrUpdateSqlString;

                    // A brand counts as existing only when all three of SystemName, BrandName and
                    // SysBrandId are equal, after passing through TrimValueToSize with the same
                    // sizes (50, 100, 10) the SQL uses. String Equals here is ordinal and
                    // case-sensitive, so "Acme" and "ACME" are different brands. A null
                    // existingBrands sends every brand to INSERT. Each brand scans the whole
                    // collection.
                    if (existingBrands != null && existingBrands.Any(existingBrand => existingBrand.SystemName.Equals(TrimValueToSize(brand.SystemName, 50)) && existingBrand.BrandName.Equals(TrimValueToSize(brand.BrandName, 100)) && existingBrand.SysBrandId.Equals(TrimValueToSize(brand.SysBrandId, 10))))
                    {
                        // The WHERE clause uses the same three trimmed, escaped key values that
                        // decided the UPDATE branch. It also writes them back unchanged, so the
                        // matching row keeps its key. Numbers use InvariantCulture so a value like
                        // 0.5 is written as 0.5 and not 0,5, which would otherwise be read as an
                        // extra list separator. The "u" format gives yyyy-MM-dd HH:mm:ss followed
                        // by Z, and TrimEnd drops the Z so the text fits inside the # delimiters
                        // of an Access date literal.
                        insertOrUpdateSqlString =
                            "UPDATE Brand SET SystemName='" + TrimAndEscapeValue(brand.SystemName, 50) 
                            + "', BrandName='" + TrimAndEscapeValue(brand.BrandName, 100)
                            + "', SysBrandID='" + TrimAndEscapeValue(brand.SysBrandId, 10)
                            + "', TopoffType=" + brand.TopoffType.ToString(CultureInfo.InvariantCulture)
                            + ", GlossValBrand=" + brand.GlossValBrand.ToString(CultureInfo.InvariantCulture)
                            + ", GlossGeoBrand=" + brand.GlossGeoBrand.ToString(CultureInfo.InvariantCulture)
                            + ", FrontSurfaceRefCoef=" + brand.FrontSurfaceRefCoef.ToString(CultureInfo.InvariantCulture)
                            + ", InternalRefCoef=" + brand.InternalRefCoef.ToString(CultureInfo.InvariantCulture)
                            + ", SpecialSpecularCoef=" + brand.SpecialSpecularCoef.ToString(CultureInfo.InvariantCulture)
                            + ", DefaultIlluminant='" + TrimAndEscapeValue(brand.DefaultIlluminant, 60)
                            + "', PaletteFile='" + TrimAndEscapeValue(brand.PaletteFile, 255)
                            + "', PaletteName='" + TrimAndEscapeValue(brand.PaletteName, 15)
                            + "', DisplayOrder=" + brand.DisplayOrder.ToString(CultureInfo.InvariantCulture)
                            + ", Region='" + TrimAndEscapeValue(brand.Region, 1)
                            + "', FilmThickness=" + brand.FilmThickness.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS400=" + brand.AbsoluteS400.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS420=" + brand.AbsoluteS420.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS440=" + brand.AbsoluteS440.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS460=" + brand.AbsoluteS460.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS480=" + brand.AbsoluteS480.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS500=" + brand.AbsoluteS500.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS520=" + brand.AbsoluteS520.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS540=" + brand.AbsoluteS540.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS560=" + brand.AbsoluteS560.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS580=" + brand.AbsoluteS580.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS600=" + brand.AbsoluteS600.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS620=" + brand.AbsoluteS620.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS640=" + brand.AbsoluteS640.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS660=" + brand.AbsoluteS660.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS680=" + brand.AbsoluteS680.ToString(CultureInfo.InvariantCulture)
                            + ", AbsoluteS700=" + brand.AbsoluteS700.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr400=" + brand.RefWhiteBkgr400.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr420=" + brand.RefWhiteBkgr420.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr440=" + brand.RefWhiteBkgr440.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr460=" + brand.RefWhiteBkgr460.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr480=" + brand.RefWhiteBkgr480.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr500=" + brand.RefWhiteBkgr500.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr520=" + brand.RefWhiteBkgr520.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr540=" + brand.RefWhiteBkgr540.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr560=" + brand.RefWhiteBkgr560.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr580=" + brand.RefWhiteBkgr580.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr600=" + brand.RefWhiteBkgr600.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr620=" + brand.RefWhiteBkgr620.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr640=" + brand.RefWhiteBkgr640.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr660=" + brand.RefWhiteBkgr660.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr680=" + brand.RefWhiteBkgr680.ToString(CultureInfo.InvariantCulture)
                            + ", RefWhiteBkgr700=" + brand.RefWhiteBkgr700.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr400=" + brand.RefBlackBkgr400.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr420=" + brand.RefBlackBkgr420.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr440=" + brand.RefBlackBkgr440.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr460=" + brand.RefBlackBkgr460.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr480=" + brand.RefBlackBkgr480.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr500=" + brand.RefBlackBkgr500.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr520=" + brand.RefBlackBkgr520.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr540=" + brand.RefBlackBkgr540.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr560=" + brand.RefBlackBkgr560.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr580=" + brand.RefBlackBkgr580.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr600=" + brand.RefBlackBkgr600.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr620=" + brand.RefBlackBkgr620.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr640=" + brand.RefBlackBkgr640.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr660=" + brand.RefBlackBkgr660.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr680=" + brand.RefBlackBkgr680.ToString(CultureInfo.InvariantCulture)
                            + ", RefBlackBkgr700=" + brand.RefBlackBkgr700.ToString(CultureInfo.InvariantCulture)
                            + ", BrandOpacityTolerance=" + brand.BrandOpacityTolerance.ToString(CultureInfo.InvariantCulture)
                            + ", FormulaDetailsKey=" + brand.FormulaDetailsKey.ToString(CultureInfo.InvariantCulture)
                            + ", 3ColUseType=" + brand.ColUseType3.ToString(CultureInfo.InvariantCulture)
                            + ", 4ColUseType=" + brand.ColUseType4.ToString(CultureInfo.InvariantCulture)
                            + ", 5ColUseType=" + brand.ColUseType5.ToString(CultureInfo.InvariantCulture)
                            + ", UseMinMaxPercent=" + brand.UseMinMaxPercent.ToString(CultureInfo.InvariantCulture)
                            + ", UseMinMaxAmount=" + brand.UseMinMaxAmount.ToString(CultureInfo.InvariantCulture)
                            + ", OnFailMinPercent=" + brand.OnFailMinPercent.ToString(CultureInfo.InvariantCulture)
                            + ", OnFailMaxPercent=" + brand.OnFailMaxPercent.ToString(CultureInfo.InvariantCulture)
                            + ", OnFailMinAmount=" + brand.OnFailMinAmount.ToString(CultureInfo.InvariantCulture)
                            + ", OnFailMaxAmount=" + brand.OnFailMaxAmount.ToString(CultureInfo.InvariantCulture)
                            + ", SpecialText='" + TrimAndEscapeValue(brand.SpecialText, 200)
                            + "', SpecialStartDate=#" + $"{brand.SpecialStartDate:u}".TrimEnd('Z')
                            + "#, SpecialCloseDate=#" + $"{brand.SpecialCloseDate:u}".TrimEnd('Z')
                            + "# WHERE SystemName='" + TrimAndEscapeValue(brand.SystemName, 50)
                            + "' AND BrandName='" + TrimAndEscapeValue(brand.BrandName, 100)
                            + "' AND SysBrandID='" + TrimAndEscapeValue(brand.SysBrandId, 10) + "'";
                    }
                    else
                    {
                        // Column list and VALUES list are matched by position only. Adding,
                        // removing or reordering a field means changing both lists in the same
                        // way, and also the UPDATE above. Text fields use the same size limits as
                        // the UPDATE, so a brand that is inserted once will match the existence
                        // check on a later run given the same key values.
                        insertOrUpdateSqlString =
                           "INSERT INTO Brand (SystemName, BrandName, SysBrandID, TopoffType, GlossValBrand, GlossGeoBrand, FrontSurfaceRefCoef, InternalRefCoef, SpecialSpecularCoef, DefaultIlluminant, PaletteFile, PaletteName, DisplayOrder, Region, FilmThickness, AbsoluteS400, AbsoluteS420, AbsoluteS440, AbsoluteS460, AbsoluteS480, AbsoluteS500, AbsoluteS520, AbsoluteS540, AbsoluteS560, AbsoluteS580, AbsoluteS600, AbsoluteS620, AbsoluteS640, AbsoluteS660, AbsoluteS680, AbsoluteS700, RefWhiteBkgr400, RefWhiteBkgr420, RefWhiteBkgr440, RefWhiteBkgr460, RefWhiteBkgr480, RefWhiteBkgr500, RefWhiteBkgr520, RefWhiteBkgr540, RefWhiteBkgr560, RefWhiteBkgr580, RefWhiteBkgr600, RefWhiteBkgr620, RefWhiteBkgr640, RefWhiteBkgr660, RefWhiteBkgr680, RefWhiteBkgr700, RefBlackBkgr400, RefBlackBkgr420, RefBlackBkgr440, RefBlackBkgr460, RefBlackBkgr480, RefBlackBkgr500, RefBlackBkgr520, RefBlackBkgr540, RefBlackBkgr560, RefBlackBkgr580, RefBlackBkgr600, RefBlackBkgr620, RefBlackBkgr640, RefBlackBkgr660, RefBlackBkgr680, RefBlackBkgr700, BrandOpacityTolerance, FormulaDetailsKey, 3ColUseType, 4ColUseType, 5ColUseType, UseMinMaxPercent, UseMinMaxAmount, OnFailMinPercent, OnFailMaxPercent, OnFailMinAmount, OnFailMaxAmount, SpecialText, SpecialStartDate, SpecialCloseDate) VALUES ('" + TrimAndEscapeValue(brand.SystemName, 50) + "', '" + TrimAndEscapeValue(brand.BrandName, 100) + "', '" + TrimAndEscapeValue(brand.SysBrandId, 10) + "', " + brand.TopoffType.ToString() + ", " + brand.GlossValBrand.ToString(CultureInfo.InvariantCulture) + ", " + brand.GlossGeoBrand + ", " + brand.FrontSurfaceRefCoef.ToString(CultureInfo.InvariantCulture) + ", " + brand.InternalRefCoef.ToString(CultureInfo.InvariantCulture) + ", " + brand.SpecialSpecularCoef.ToString(CultureInfo.InvariantCulture) + ", '" + TrimAndEscapeValue(brand.DefaultIlluminant, 60) + "', '" + TrimAndEscapeValue(brand.PaletteFile, 255) + "', '" + TrimAndEscapeValue(brand.PaletteName, 15) + "', " + brand.DisplayOrder.ToString(CultureInfo.InvariantCulture) + ", '" + TrimAndEscapeValue(brand.Region, 1) + "', " + brand.FilmThickness.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS400.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS420.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS440.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS460.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS480.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS500.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS520.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS540.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS560.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS580.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS600.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS620.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS640.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS660.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS680.ToString(CultureInfo.InvariantCulture) + ", " + brand.AbsoluteS700.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr400.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr420.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr440.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr460.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr480.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr500.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr520.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr540.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr560.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr580.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr600.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr620.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr640.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr660.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr680.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefWhiteBkgr700.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr400.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr420.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr440.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr460.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr480.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr500.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr520.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr540.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr560.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr580.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr600.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr620.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr640.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr660.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr680.ToString(CultureInfo.InvariantCulture) + ", " + brand.RefBlackBkgr700.ToString(CultureInfo.InvariantCulture) + ", " + brand.BrandOpacityTolerance.ToString(CultureInfo.InvariantCulture) + ", " + brand.FormulaDetailsKey.ToString(CultureInfo.InvariantCulture) + ", " + brand.ColUseType3.ToString(CultureInfo.InvariantCulture) + ", " + brand.ColUseType4.ToString(CultureInfo.InvariantCulture) + ", " + brand.ColUseType5.ToString(CultureInfo.InvariantCulture) + ", " + brand.UseMinMaxPercent.ToString(CultureInfo.InvariantCulture) + ", " + brand.UseMinMaxAmount.ToString(CultureInfo.InvariantCulture) + ", " + brand.OnFailMinPercent.ToString(CultureInfo.InvariantCulture) + ", " + brand.OnFailMaxPercent.ToString(CultureInfo.InvariantCulture) + ", " + brand.OnFailMinAmount.ToString(CultureInfo.InvariantCulture) + ", " + brand.OnFailMaxAmount.ToString(CultureInfo.InvariantCulture) + ", '" + TrimAndEscapeValue(brand.SpecialText, 200) + "', #" + $"{brand.SpecialStartDate:u}".TrimEnd('Z') + "#, #" + $"{brand.SpecialCloseDate:u}".TrimEnd('Z') + "#)";

                    }
                    // Each statement is executed on the shared open connection as soon as it is
                    // built, one brand at a time, before the next brand is taken from the
                    // collection.
                    SelveRaHelper.ExecuteNonQueryCommand(connection, insertOrUpdateSqlString, 100);

                    // Progress is optional. Without it the brands are still written, and only the
                    // reporting is skipped.
                    if (progress != null)
                    {
                        // Each brand reports one step; the isDummyBelvatia path reports 9 instead,
                        // while the table count mdbfdtTableCnt stays the same in both.
                        progress.Report(isDummyBelvatia ? new ProgressInformation(string.Format(LiteralsResx.MdbfdtWriting0, CustomizedLiterals.Brand) + ": " + brand.BrandName, null, 0, 9, mdbfdtTableCnt) : new ProgressInformation(string.Format(LiteralsResx.MdbfdtWriting0, CustomizedLiterals.Brand) + ": " + brand.BrandName, null, 0, 1, mdbfdtTableCnt));
                    }

                    // Checked after each write, so a cancellation that arrives mid-brand still
                    // lets the current statement finish before the loop stops.
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Reached only on normal completion, once the producer has finished and all brands
                // are drained.
                connection.Close();
            }
            catch (Exception ie)
            {
                // The null check covers failures before the constructor returned. Closing a
                // connection that never opened is harmless, so a failed Open still lands here
                // safely.
                connection?.Close();
                log.Error(ie);
                // A bare throw keeps the original exception and stack trace, so callers and the
                // log see the same error.
                throw;
            }
        }

        /// <summary>
        /// Quotes are doubled after TrimValueToSize runs, so that step works on the raw text and
        /// never sees or splits a doubled pair. For example, it's becomes it''s inside the literal,
        /// which Jet reads back as it's. A null input stays null because of the null-conditional
        /// call, and null then concatenates into the SQL as nothing between the quotes.
        /// </summary>
        private string TrimAndEscapeValue(string value, int size)
        {
            return TrimValueToSize(value, size)?.Replace("'", "''");
        }



        #region Selvera Ingredient Data

        /// <summary>
        /// Thin entry point for ingredient data. It gives the callee null where an existing-item
        /// collection would go and false for the final flag, and passes the collection, path,
        /// progress and token through unchanged.
        /// </summary>
        private void InsertIngredientDataIntoAccessFile(BlockingCollection<SelveraIngredientData> 
                ingredientDataCollection, 
                string path, 
                IProgress<ProgressInformation> progress, 
                CancellationToken cancellationToken)
        {
            InsertOrUpdateIngredientDataIntoAccessFile(ingredientDataCollection, null, path, progress, cancellationToken, false);
        }

        #endregion Selvera Ingredient Data


        #endregion user data
    }
}
