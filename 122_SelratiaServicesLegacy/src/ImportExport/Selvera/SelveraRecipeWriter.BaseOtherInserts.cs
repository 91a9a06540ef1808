/*
 * Consumes BaseOther items that another pipeline stage adds to a BlockingCollection and writes
 * each one into the BaseOther table of an Access file over one OleDb connection. Each item becomes
 * an INSERT or an UPDATE, depending on whether it matches a row that was already read from the
 * file. The loop ends only when the producer has called CompleteAdding and the collection is
 * empty, so the producer must complete the collection for this method to return normally. For each
 * item the method sets CurrentWriteItem, runs one SQL statement and then reports progress against
 * mdbfdtTableCnt. The brand method at the end forwards to the brand writer with no existing rows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Threading;

using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Legacy.ImportExport.Selvera {
    public partial class SelveraRecipeWriter : ISelveraPaintExporter {

        /// <summary>
        /// Writes BaseOther rows into the Access file at path, inserting items with no matching
        /// SysBrandId and IngredientId in existingBaseOthers and updating those that match.
        /// isDummySchulz only changes the recipe system reported in progress.
        /// </summary>
        private void InsertOrUpdateBaseOtherDataIntoAccessFile(BlockingCollection<SelveraBaseOther> baseOthers, ICollection<SelveraBaseOther> existingBaseOthers, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, bool isDummySchulz = false) {
            // Declared before the try block and started at null so the catch block can reach it.
            // If the constructor throws, it stays null. If Open throws, it holds an unopened
            // connection. The null-conditional Close in the catch block copes with both cases
            // before the exception is rethrown.
            OleDbConnection selectConnection = null;

            // Everything from building the connection to the final Close is inside this one try
            // block. A failure at any point, whether opening the file, building or running a
            // statement, reporting progress or a cancellation, therefore goes through the same
            // close, log and rethrow path.
            try {
                // The Jet 4.0 provider is used, so the path must point to a file that provider can
                // open.
                string connString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path;

                // One connection is created for the whole call and reused for every item, rather
                // than one connection per row. The path is appended to the connection string as it
                // is, so it must be the file path alone.
                selectConnection = new OleDbConnection(connString);
                // The file is opened before the first TryTake. If opening fails, no item has been
                // removed from the collection yet, so all of them are still there when the
                // exception reaches the caller.
                selectConnection.Open();

                // Consumes items until the producer marks the collection complete and it has
                // drained. A 100 ms TryTake timeout keeps the loop from blocking forever, so
                // cancellation is checked even while the queue is empty.
                while ( !baseOthers.IsCompleted) {
                    // TryTake returns false in two cases: the 100 ms wait ran out with nothing to
                    // take, or the collection was completed and emptied during the wait. In the
                    // second case the while condition ends the loop on its next check. When the
                    // producer is idle the loop wakes about ten times a second, which limits how
                    // long a cancellation can go unnoticed while the queue is empty.
                    bool item = baseOthers.TryTake(out SelveraBaseOther baseOther, millisecondsTimeout: 100);

                    // An empty poll is not an error; it only gives the loop a point to honour
                    // cancellation before polling again.
                    if ( !item) {
                        // Throws OperationCanceledException. The catch block below closes the
                        // connection, logs the exception and rethrows it, and any items still in
                        // the collection stay there.
                        cancellationToken.ThrowIfCancellationRequested();
                        // Goes straight back to the IsCompleted check, so an empty poll builds no
                        // SQL, leaves CurrentWriteItem unchanged and reports no progress.
                        continue;
                    }

                    // Records which item is being written so that it can be identified if a later
                    // step fails.
                    CurrentWriteItem = $"InsertOrUpdateBaseOtherDataIntoAccessFile for baseOther with sysbrandId='{baseOther.SysBrandId}' and ingredientId='{baseOther.IngredientId}'";

                    // These two start in the insert state and change together only when a match is
                    // found. Each pass of the loop decides afresh, and nothing carries over from
                    // the previous item.
                    bool isExisting = false;
                    // -1 is only a starting value. The UPDATE branch is the only place that reads
                    // existing, and it runs only after a match has replaced -1 with the matched
                    // row's PrimaryKeyValidator.
                    long existing = -1;

                    // The lookup compares against the trimmed keys (10 and 17 characters) because
                    // that is the form in which they are written, so an id longer than the column
                    // still matches the row it produced earlier. SingleOrDefault throws if two
                    // existing rows share the same trimmed pair, and a null existingBaseOthers
                    // means every item is inserted.
                    SelveraBaseOther existingRow = existingBaseOthers?.SingleOrDefault(existingBaseOther => existingBaseOther.SysBrandId.Equals(TrimValueToSize(baseOther.SysBrandId, 10))
                    && existingBaseOther.IngredientId.Equals(TrimValueToSize(baseOther.IngredientId, 17)));

                    // The lookup calls Equals on each existing row's SysBrandId and IngredientId,
                    // so every row in existingBaseOthers must have both set. string.Equals
                    // compares ordinally and is case-sensitive, so two ids that differ only in
                    // letter case count as different rows, and the item is inserted rather than
                    // updated.
                    if (existingRow != null) {
                        // The matched row's PrimaryKeyValidator is written as a number straight
                        // into the UPDATE's WHERE clause. The row rewritten is therefore the one
                        // found here, even though the SET list also overwrites its key columns.
                        existing = existingRow.PrimaryKeyValidator;
                        isExisting = true;
                    }

                    // Assigned in exactly one of the two branches below and run once. Every value
                    // is written into the SQL text itself; the statement has no command
                    // parameters.
                    string strSQL;

                    // Numeric values are formatted with the invariant culture so a decimal comma
                    // from the current culture cannot split one value into two in the SQL text.
                    // Text values have single quotes doubled so they stay inside their literal.
                    // TopoffParam, AutoSelectable, MaterialType and BaseOpacityFillType use plain
                    // ToString and so depend on how those types render.
                    if ( !isExisting) {
                        // The column list and the VALUES list are matched by position across 64
                        // columns. A new column must go in at the same position in both lists and
                        // also be added to the UPDATE text, or values end up in the wrong columns.
                        // TopoffId is cut to 17 characters and Barcode to 50, with the same quote
                        // doubling as the keys. If trimming gives null, the ?. makes the whole
                        // expression null, which concatenation writes as nothing, so the column
                        // receives an empty quoted string rather than NULL.
                        strSQL = "INSERT INTO BaseOther (SysBrandID, " +
                            "IngredientID, " +
                            "TopoffParam, " +
                            "AutoSelectable, " +
                            "GlossVal, " +
                            "TopoffID, " +
                            "TopoffStren, " +
                            "PercentPaste, " +
                            "InputFilmThickness, " +
                            "OutputFilmThickness, " +
                            "AbsoluteS400, " +
                            "AbsoluteS420, " +
                            "AbsoluteS440, " +
                            "AbsoluteS460, " +
                            "AbsoluteS480, " +
                            "AbsoluteS500, " +
                            "AbsoluteS520, " +
                            "AbsoluteS540, " +
                            "AbsoluteS560, " +
                            "AbsoluteS580, " +
                            "AbsoluteS600, " +
                            "AbsoluteS620, " +
                            "AbsoluteS640, " +
                            "AbsoluteS660, " +
                            "AbsoluteS680, " +
                            "AbsoluteS700, " +
                            "RefWhiteBkgr400, " +
                            "RefWhiteBkgr420, " +
                            "RefWhiteBkgr440, " +
                            "RefWhiteBkgr460, " +
                            "RefWhiteBkgr480, " +
                            "RefWhiteBkgr500, " +
                            "RefWhiteBkgr520, " +
                            "RefWhiteBkgr540, " +
                            "RefWhiteBkgr560, " +
                            "RefWhiteBkgr580, " +
                            "RefWhiteBkgr600, " +
                            "RefWhiteBkgr620, " +
                            "RefWhiteBkgr640, " +
                            "RefWhiteBkgr660, " +
                            "RefWhiteBkgr680, " +
                            "RefWhiteBkgr700, " +
                            "RefBlackBkgr400, " +
                            "RefBlackBkgr420, " +
                            "RefBlackBkgr440, " +
                            "RefBlackBkgr460, " +
                            "RefBlackBkgr480, " +
                            "RefBlackBkgr500, " +
                            "RefBlackBkgr520, " +
                            "RefBlackBkgr540, " +
                            "RefBlackBkgr560, " +
                            "RefBlackBkgr580, " +
                            "RefBlackBkgr600, " +
                            "RefBlackBkgr620, " +
                            "RefBlackBkgr640, " +
                            "RefBlackBkgr660, " +
                            "RefBlackBkgr680, " +
                            "RefBlackBkgr700, " +
                            "BaseOpacityTolerance, " +
                            "MaterialType, " +
                            "Barcode, " +
                            "BaseOpacityFillType, " +
                            "MaxColorantPercent, " +
                            "MinColorantPercent) " +
                        "VALUES ('" + TrimValueToSize(baseOther.SysBrandId, 10)?.Replace("'", "''") + "', " +
                        "'" + TrimValueToSize(baseOther.IngredientId, 17)?.Replace("'", "''") + "', " +
                        "" + baseOther.TopoffParam.ToString() + ", " +
                        "" + baseOther.AutoSelectable.ToString() + ", " +
                        "" + baseOther.GlossVal.ToString(CultureInfo.InvariantCulture) + ", " +
                        " '" + TrimValueToSize(baseOther.TopoffId, 17)?.Replace("'", "''") + "', " +
                        "" + baseOther.TopoffStren.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.PercentPaste.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.InputFilmThickness.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.OutputFilmThickness.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS400.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS420.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS440.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS460.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS480.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS500.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS520.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS540.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS560.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS580.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS600.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS620.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS640.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS660.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS680.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.AbsoluteS700.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr400.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr420.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr440.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr460.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr480.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr500.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr520.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr540.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr560.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr580.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr600.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr620.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr640.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr660.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr680.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefWhiteBkgr700.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr400.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr420.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr440.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr460.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr480.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr500.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr520.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr540.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr560.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr580.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr600.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr620.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr640.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr660.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr680.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.RefBlackBkgr700.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.BaseOpacityTolerance.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.MaterialType.ToString() + ", " +
                        "'" + TrimValueToSize(baseOther.Barcode, 50)?.Replace("'", "''") + "', " +
                        "" + baseOther.BaseOpacityFillType.ToString() + ", " +
                        "" + baseOther.MaxColorantPercent.ToString(CultureInfo.InvariantCulture) + ", " +
                        "" + baseOther.MinColorantPercent.ToString(CultureInfo.InvariantCulture) + ")";
                    } else {
                        // The update rewrites every column, including the two key columns, and
                        // targets the row by PrimaryKeyValidator taken from the matched existing
                        // row, not by SysBrandID and IngredientID.
                        strSQL = "UPDATE BaseOther SET " +
                            "SysBrandID='" + TrimValueToSize(baseOther.SysBrandId, 10)?.Replace("'", "''") + "', " +
                            "IngredientID='" + TrimValueToSize(baseOther.IngredientId, 17)?.Replace("'", "''") + "', " +
                            "TopoffParam=" + baseOther.TopoffParam.ToString() + ", " +
                            "AutoSelectable=" + baseOther.AutoSelectable.ToString() + ", " +
                            "GlossVal=" + baseOther.GlossVal.ToString(CultureInfo.InvariantCulture) + ", " +
                            "TopoffID='" + TrimValueToSize(baseOther.TopoffId, 17)?.Replace("'", "''") + "', " +
                            "TopoffStren=" + baseOther.TopoffStren.ToString(CultureInfo.InvariantCulture) + ", " +
                            "PercentPaste=" + baseOther.PercentPaste.ToString(CultureInfo.InvariantCulture) + ", " +
                            "InputFilmThickness=" + baseOther.InputFilmThickness.ToString(CultureInfo.InvariantCulture) + ", " +
                            "OutputFilmThickness=" + baseOther.OutputFilmThickness.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS400=" + baseOther.AbsoluteS400.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS420=" + baseOther.AbsoluteS420.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS440=" + baseOther.AbsoluteS440.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS460=" + baseOther.AbsoluteS460.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS480=" + baseOther.AbsoluteS480.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS500=" + baseOther.AbsoluteS500.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS520=" + baseOther.AbsoluteS520.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS540=" + baseOther.AbsoluteS540.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS560=" + baseOther.AbsoluteS560.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS580=" + baseOther.AbsoluteS580.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS600=" + baseOther.AbsoluteS600.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS620=" + baseOther.AbsoluteS620.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS640=" + baseOther.AbsoluteS640.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS660=" + baseOther.AbsoluteS660.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS680=" + baseOther.AbsoluteS680.ToString(CultureInfo.InvariantCulture) + ", " +
                            "AbsoluteS700=" + baseOther.AbsoluteS700.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr400=" + baseOther.RefWhiteBkgr400.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr420=" + baseOther.RefWhiteBkgr420.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr440=" + baseOther.RefWhiteBkgr440.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr460=" + baseOther.RefWhiteBkgr460.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr480=" + baseOther.RefWhiteBkgr480.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr500=" + baseOther.RefWhiteBkgr500.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr520=" + baseOther.RefWhiteBkgr520.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr540=" + baseOther.RefWhiteBkgr540.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr560=" + baseOther.RefWhiteBkgr560.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr580=" + baseOther.RefWhiteBkgr580.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr600=" + baseOther.RefWhiteBkgr600.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr620=" + baseOther.RefWhiteBkgr620.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr640=" + baseOther.RefWhiteBkgr640.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr660=" + baseOther.RefWhiteBkgr660.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr680=" + baseOther.RefWhiteBkgr680.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefWhiteBkgr700=" + baseOther.RefWhiteBkgr700.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr400=" + baseOther.RefBlackBkgr400.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr420=" + baseOther.RefBlackBkgr420.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr440=" + baseOther.RefBlackBkgr440.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr460=" + baseOther.RefBlackBkgr460.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr480=" + baseOther.RefBlackBkgr480.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr500=" + baseOther.RefBlackBkgr500.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr520=" + baseOther.RefBlackBkgr520.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr540=" + baseOther.RefBlackBkgr540.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr560=" + baseOther.RefBlackBkgr560.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr580=" + baseOther.RefBlackBkgr580.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr600=" + baseOther.RefBlackBkgr600.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr620=" + baseOther.RefBlackBkgr620.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr640=" + baseOther.RefBlackBkgr640.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr660=" + baseOther.RefBlackBkgr660.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr680=" + baseOther.RefBlackBkgr680.ToString(CultureInfo.InvariantCulture) + ", " +
                            "RefBlackBkgr700=" + baseOther.RefBlackBkgr700.ToString(CultureInfo.InvariantCulture) + ", " +
                            "BaseOpacityTolerance=" + baseOther.BaseOpacityTolerance.ToString(CultureInfo.InvariantCulture) + ", " +
                            "MaterialType=" + baseOther.MaterialType.ToString() + ", " +
                            "Barcode='" + TrimValueToSize(baseOther.Barcode, 50)?.Replace("'", "''") + "', " +
                            "BaseOpacityFillType=" + baseOther.BaseOpacityFillType.ToString() + ", " +
                            "MaxColorantPercent=" + baseOther.MaxColorantPercent.ToString(CultureInfo.InvariantCulture) + ", " +
                            "MinColorantPercent=" + baseOther.MinColorantPercent.ToString(CultureInfo.InvariantCulture) +
                            $" WHERE PrimaryKeyValidator={existing}";
                    }

                    // Each item runs as its own statement on the one open connection; no
                    // transaction is shown, so rows written before a failure stay in the file.
                    SelveRaHelper.ExecuteNonQueryCommand(selectConnection, strSQL, 100);

                    // The same message is reported either way; only the recipe system id differs,
                    // Schulz when isDummySchulz is set and MaxVest otherwise.
                    progress?.Report(isDummySchulz ? new ProgressInformation($"{LiteralsResx.MdbfdtWritingBaseOther}: {baseOther.IngredientId}", default, 0, (int)Selratia.Domain.Constants.RecipeSystem.Schulz, mdbfdtTableCnt) : new ProgressInformation($"{LiteralsResx.MdbfdtWritingBaseOther}: {baseOther.IngredientId}", default, 0, (int)Selratia.Domain.Constants.RecipeSystem.MaxVest, mdbfdtTableCnt));
                    // Checked after every write as well, so a busy queue that never times out
                    // still stops on cancellation.
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Reached only after the collection has been completed and drained with no
                // exception. A normal return therefore means every item the producer added was
                // taken and written.
                selectConnection.Close();
            } catch (Exception e) {
                // The connection may still be null if the constructor or Open failed, hence the
                // null-conditional close. The exception is logged and rethrown so the caller still
                // sees the failure, including OperationCanceledException from cancellation.
                selectConnection?.Close();
                // Logs the exception itself. CurrentWriteItem still describes the item being
                // written when the failure happened, or the previous item if the failure came
                // during an empty poll.
                log.Error(e);

                // The bare throw keeps the original stack trace and exception type, so callers can
                // still tell a cancellation apart from a database error.
                throw;
            }
        }

        /// <summary>
        /// Brands are always inserted here, because passing null as the existing collection means
        /// no item can match an existing row.
        /// </summary>
        private void InsertBrandDataIntoAccessFile(BlockingCollection<SelveraBrand> brands, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken) {
            // Progress and the cancellation token are passed on unchanged, so the brand write
            // reports through the caller's IProgress and stops on the caller's token.
            InsertOrUpdateBrandDataIntoAccessFile(brands, null, path, progress, cancellationToken);
        }

    }
}
