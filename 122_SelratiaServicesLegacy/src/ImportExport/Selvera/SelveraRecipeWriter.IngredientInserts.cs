/*
 * Drains blocking collections of ingredient data, ingredient extra data and illuminant table rows
 * into an Access database file over a Jet OLE DB connection, running one SQL statement per item.
 * Each consumer method opens its own connection to the file at path. It loops until its collection
 * is marked complete and empty, polling with a 100 ms timeout so cancellation is still checked
 * while no item arrives. For each item it chooses INSERT or UPDATE by searching a collection of
 * existing records, with keys trimmed to the column widths; the Insert-only wrappers pass null, so
 * every item becomes an INSERT. Text is trimmed and escaped and numbers use the invariant culture
 * before being placed in the statement, and any exception closes the connection, is logged and
 * rethrown.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

public partial class SelveraRecipeWriter : ISelveraPaintExporter
{
    /// <summary>
    /// Consumer loop for ingredient data rows. An item counts as existing when its SysBrandId
    /// trimmed to 10 and its IngredientId trimmed to 17 both equal an entry in
    /// existingIngredientDataCollection. Such items are updated through that entry's
    /// PrimaryKeyValidator, and all others are inserted. A null existing collection makes the
    /// lookup yield null through the ?. operator, so every item is inserted. isDummyBelvatia
    /// changes only the stage number in the progress report.
    /// </summary>
    private void InsertOrUpdateIngredientDataIntoAccessFile(BlockingCollection<SelveraIngredientData> ingredientDataCollection, ICollection<SelveraIngredientData> existingIngredientDataCollection, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, bool isDummyBelvatia = false)
    {
        // Declared outside the try so the catch block can still close a connection that was opened
        // before the failure.
        OleDbConnection? oleDbConnection = null;

        try
        {
            // The file path is interpolated directly into the Jet 4.0 connection string. Each call
            // of this method therefore holds its own connection to the same file.
            oleDbConnection = new OleDbConnection(@$"Provider=Microsoft.Jet.OLEDB.4.0; Data Source ={path}");
            oleDbConnection.Open();

            // IsCompleted becomes true only after the producer has called CompleteAdding and every
            // item has been taken. Without that call the loop ends only through a cancellation
            // exception.
            while (!ingredientDataCollection.IsCompleted)
            {
                // TryTake waits at most 100 ms and returns false when nothing arrived, including
                // when adding completes during the wait. The cancellation check and the re-test of
                // IsCompleted then happen without a busy spin.
                if (!ingredientDataCollection.TryTake(out SelveraIngredientData? ingredientData, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // Assigned before the statement runs, so after a failure the property still
                // describes the item whose write failed.
                CurrentWriteItem = $"InsertOrUpdateIngredientDataIntoAccessFile for ingredientData with sysbrandid='{ingredientData.SysBrandId}' and IngredientId='{ingredientData.IngredientId}'";

                string commandString;
                bool isUpdate = false;
                // The incoming keys are trimmed to the same widths used in the INSERT, so they
                // compare equal to values that were stored already cut to size. SingleOrDefault
                // throws InvalidOperationException when two existing entries match the same pair,
                // and the catch below logs and rethrows it.
                SelveraIngredientData? existingSelveraIngredientData = existingIngredientDataCollection?.SingleOrDefault(existingData => existingData.SysBrandId.Equals(TrimValueToSize(ingredientData.SysBrandId, 10)) && existingData.IngredientId.Equals(TrimValueToSize(ingredientData.IngredientId, 17)));
                // The value -1 is only a placeholder. It reaches a statement only on the UPDATE
                // path, and that path always overwrites it with the existing record's key first.
                long pk = -1;
                if (existingSelveraIngredientData is not null)
                {
                    // The existing record's PrimaryKeyValidator becomes the WHERE condition of the
                    // UPDATE, so exactly the matched row is rewritten.
                    pk = existingSelveraIngredientData.PrimaryKeyValidator;
                    isUpdate = true;
                }

                if (isUpdate == false)
                {
                    // Column list and VALUES list must stay in the same order, 42 entries each.
                    // Text columns are trimmed to 10, 17 and 2 characters and escaped inside
                    // quotes, and the DisplayOder property feeds the DisplayOrder column. Numbers
                    // use the invariant culture so a value such as 0.5 is written "0.5". Under a
                    // comma-decimal culture it would become "0,5", which SQL reads as two values
                    // and which shifts every later column.
                    commandString = $@"INSERT INTO IngredientData (SysBrandID, IngredientID, [Type], DryPasteFactor, DensityFactor, PerformanceFactor, MinAmount, MaxAmount, DisplayOrder, PaletteIndex,
                                                                    RefWhite400, RefWhite420, RefWhite440, RefWhite460, RefWhite480, RefWhite500, RefWhite520, RefWhite540, RefWhite560, RefWhite580, RefWhite600, RefWhite620, RefWhite640, RefWhite660, RefWhite680, RefWhite700,
                                                                    RefBlack400, RefBlack420, RefBlack440, RefBlack460, RefBlack480, RefBlack500, RefBlack520, RefBlack540, RefBlack560, RefBlack580, RefBlack600, RefBlack620, RefBlack640, RefBlack660, RefBlack680, RefBlack700)
                                                 VALUES ('{EscapeSqlText(TrimValueToSize(ingredientData.SysBrandId, 10))}',
                                                         '{EscapeSqlText(TrimValueToSize(ingredientData.IngredientId, 17))}',
                                                         '{EscapeSqlText(TrimValueToSize(ingredientData.Type, 2))}',
                                                         {ingredientData.DryPasteFactor.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.DensityFactor.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.PerformanceFactor.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.MinAmount.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.MaxAmount.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.DisplayOder.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.PaletteIndex.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite400.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite420.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite440.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite460.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite480.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite500.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite520.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite540.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite560.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite580.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite600.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite620.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite640.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite660.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite680.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefWhite700.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack400.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack420.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack440.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack460.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack480.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack500.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack520.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack540.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack560.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack580.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack600.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack620.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack640.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack660.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack680.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientData.RefBlack700.ToString(CultureInfo.InvariantCulture)})";
                }
                else
                {
                    // Rewrites every column, including the two key columns, with the same trimmed
                    // values they were matched on. The row is addressed by pk rather than by those
                    // keys, so only the single matched row changes.
                    commandString = $@"UPDATE IngredientData SET SysBrandID='{EscapeSqlText(TrimValueToSize(ingredientData.SysBrandId, 10))}',
                                                 IngredientID='{EscapeSqlText(TrimValueToSize(ingredientData.IngredientId, 17))}',
                                                 [Type]='{EscapeSqlText(TrimValueToSize(ingredientData.Type, 2))}',
                                                 DryPasteFactor={ingredientData.DryPasteFactor.ToString(CultureInfo.InvariantCulture)},
                                                 DensityFactor={ingredientData.DensityFactor.ToString(CultureInfo.InvariantCulture)},
                                                 PerformanceFactor={ingredientData.PerformanceFactor.ToString(CultureInfo.InvariantCulture)},
                                                 MinAmount= {ingredientData.MinAmount.ToString(CultureInfo.InvariantCulture)},
                                                 MaxAmount={ingredientData.MaxAmount.ToString(CultureInfo.InvariantCulture)},
                                                 DisplayOrder={ingredientData.DisplayOder.ToString(CultureInfo.InvariantCulture)},
                                                 PaletteIndex={ingredientData.PaletteIndex.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite400={ingredientData.RefWhite400.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite420={ingredientData.RefWhite420.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite440={ingredientData.RefWhite440.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite460={ingredientData.RefWhite460.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite480={ingredientData.RefWhite480.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite500={ingredientData.RefWhite500.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite520={ingredientData.RefWhite520.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite540={ingredientData.RefWhite540.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite560={ingredientData.RefWhite560.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite580={ingredientData.RefWhite580.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite600={ingredientData.RefWhite600.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite620={ingredientData.RefWhite620.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite640={ingredientData.RefWhite640.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite660={ingredientData.RefWhite660.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite680={ingredientData.RefWhite680.ToString(CultureInfo.InvariantCulture)},
                                                 RefWhite700={ingredientData.RefWhite700.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack400={ingredientData.RefBlack400.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack420={ingredientData.RefBlack420.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack440={ingredientData.RefBlack440.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack460={ingredientData.RefBlack460.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack480={ingredientData.RefBlack480.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack500={ingredientData.RefBlack500.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack520={ingredientData.RefBlack520.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack540={ingredientData.RefBlack540.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack560={ingredientData.RefBlack560.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack580={ingredientData.RefBlack580.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack600={ingredientData.RefBlack600.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack620={ingredientData.RefBlack620.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack640={ingredientData.RefBlack640.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack660={ingredientData.RefBlack660.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack680={ingredientData.RefBlack680.ToString(CultureInfo.InvariantCulture)},
                                                 RefBlack700={ingredientData.RefBlack700.ToString(CultureInfo.InvariantCulture)}
                                                 WHERE PrimaryKeyValidator={pk}";
                }
                // Runs the built statement on the connection opened above. A failure propagates to
                // the catch, so this method stops consuming and any items still in the collection
                // are left untaken.
                SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, commandString, 100);
                if (progress is not null)
                {
                    // Only the stage argument of the progress report changes: 9 when
                    // isDummyBelvatia is set, otherwise 5. The message is the same.
                    if (isDummyBelvatia)
                        progress.Report(new ProgressInformation(@$"{LiteralsResx.MdbfdtWritingIngredientData}: {ingredientData.IngredientId}", null, 0, 9, mdbfdtTableCnt));
                    else
                        progress.Report(new ProgressInformation(@$"{LiteralsResx.MdbfdtWritingIngredientData}: {ingredientData.IngredientId}", null, 0, 5, mdbfdtTableCnt));
                }

                // Checked after each written item, so a cancellation takes effect between
                // statements. Rows already written stay in the file.
                cancellationToken.ThrowIfCancellationRequested();
            }

            // There is no using block, so the connection is closed explicitly on the normal path
            // once the collection is drained.
            oleDbConnection.Close();
        }
        catch (Exception e)
        {
            // The connection is null here when the constructor itself threw; when Open or a later
            // statement failed it is non-null and gets closed.
            oleDbConnection?.Close();
            log.Error(e);
            // A bare throw keeps the original stack trace. OperationCanceledException from a
            // cancellation also passes through here and is logged before it is rethrown.
            throw;
        }
    }
    /// <summary>
    /// Insert-only entry point: passing null as the existing collection sends every item to the
    /// INSERT branch. isDummyBelvatia keeps its default of false, so progress reports use stage 6.
    /// </summary>
    private void InsertIngredientExtraDataIntoAccessFile(BlockingCollection<SelveraIngredientExtra> ingredientExtraCollection, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
    {
        InsertOrUpdateIngredientExtraDataIntoAccessFile(ingredientExtraCollection, null, path, progress, cancellationToken);
    }

    /// <summary>
    /// Consumer loop for IngredientExtra rows, matched on IngredientId alone, trimmed to 17. Any()
    /// is used, so several existing entries with the same ID do not throw. The UPDATE's WHERE on
    /// IngredientID then rewrites every row carrying that ID.
    /// </summary>
    private void InsertOrUpdateIngredientExtraDataIntoAccessFile(BlockingCollection<SelveraIngredientExtra> ingredientExtraCollection, ICollection<SelveraIngredientExtra>? existingIngredientExtraCollection, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, bool isDummyBelvatia = false)
    {
        OleDbConnection? oleDbConnection = null;

        try
        {
            oleDbConnection = new OleDbConnection(@$"Provider=Microsoft.Jet.OLEDB.4.0; Data Source ={path}");
            oleDbConnection.Open();

            while (!ingredientExtraCollection.IsCompleted)
            {
                if (!ingredientExtraCollection.TryTake(out SelveraIngredientExtra? ingredientExtra, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // Set before the statement runs, so it names the failing item if execution throws.
                CurrentWriteItem = $"InsertOrUpdateIngredientExtraDataIntoAccessFile for ingredientExtra with ingredientId='{ingredientExtra.IngredientId}'";

                string commandString;

                // The explicit null check makes a null existing collection mean insert every item.
                if (existingIngredientExtraCollection is not null && existingIngredientExtraCollection.Any(existingIngredientExtras => existingIngredientExtras.IngredientId.Equals(TrimValueToSize(ingredientExtra.IngredientId, 17))))
                {
                    // Name, Abbreviation and Type are cut to 20, 7 and 2 characters before
                    // escaping. The fractional values Cost, Weight, BaseWeight and Priority use
                    // the invariant culture, while Red, Green and Blue are interpolated with their
                    // default formatting.
                    commandString = $@"UPDATE IngredientExtra SET IngredientID='{EscapeSqlText(TrimValueToSize(ingredientExtra.IngredientId, 17))}',
                                                         Name='{EscapeSqlText(TrimValueToSize(ingredientExtra.Name, 20))}',
                                                         Abbreviation='{EscapeSqlText(TrimValueToSize(ingredientExtra.Abbreviation, 7))}',
                                                         [Type]='{EscapeSqlText(TrimValueToSize(ingredientExtra.Type, 2))}',
                                                         Cost={ingredientExtra.Cost.ToString(CultureInfo.InvariantCulture)},
                                                         Red={ingredientExtra.Red},
                                                         Green={ingredientExtra.Green},
                                                         Blue={ingredientExtra.Blue},
                                                         Weight={ingredientExtra.Weight.ToString(CultureInfo.InvariantCulture)},
                                                         BaseWeight={ingredientExtra.BaseWeight.ToString(CultureInfo.InvariantCulture)},
                                                         Priority={ingredientExtra.Priority.ToString(CultureInfo.InvariantCulture)}
                                                 WHERE IngredientID='{EscapeSqlText(TrimValueToSize(ingredientExtra.IngredientId, 17))}'";
                }
                else
                {
                    // Same column widths and formatting as the UPDATE branch. The column list and
                    // VALUES order must stay aligned, with 11 entries each.
                    commandString = $@"INSERT INTO IngredientExtra (IngredientID, Name, Abbreviation, [Type], Cost, Red, Green, Blue, Weight, BaseWeight, Priority)
                                                 VALUES ('{EscapeSqlText(TrimValueToSize(ingredientExtra.IngredientId, 17))}',
                                                         '{EscapeSqlText(TrimValueToSize(ingredientExtra.Name, 20))}',
                                                         '{EscapeSqlText(TrimValueToSize(ingredientExtra.Abbreviation, 7))}',
                                                         '{EscapeSqlText(TrimValueToSize(ingredientExtra.Type, 2))}',
                                                         {ingredientExtra.Cost.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientExtra.Red},
                                                         {ingredientExtra.Green},
                                                         {ingredientExtra.Blue},
                                                         {ingredientExtra.Weight.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientExtra.BaseWeight.ToString(CultureInfo.InvariantCulture)},
                                                         {ingredientExtra.Priority.ToString(CultureInfo.InvariantCulture)})";
                }

                // Statement execution; an exception here ends the loop through the catch, which
                // closes the connection, logs and rethrows.
                SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, commandString, 100);
                if (progress is not null)
                {
                    // The stage argument is 9 when isDummyBelvatia is set, otherwise 6.
                    if (isDummyBelvatia)
                        progress.Report(new ProgressInformation(@$"{LiteralsResx.MdbfdtWritingIngredientExtra}: {ingredientExtra.Name}", null, 0, 9, mdbfdtTableCnt));
                    else
                        progress.Report(new ProgressInformation(@$"{LiteralsResx.MdbfdtWritingIngredientExtra}: {ingredientExtra.Name}", null, 0, 6, mdbfdtTableCnt));
                }

                // Cancellation is checked after every written row, so at most one statement runs
                // after a cancel request before the loop stops.
                cancellationToken.ThrowIfCancellationRequested();
            }

            oleDbConnection.Close();
        }
        catch (Exception e)
        {
            oleDbConnection?.Close();
            log.Error(e);
            throw;
        }
    }
    /// <summary>
    /// Insert-only entry point: with a null existing collection the INSERT branch is taken for
    /// every illuminant row.
    /// </summary>
    private void InsertIllumTableDataIntoAccessFile(BlockingCollection<SelveraIllumTable> illumTables, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
    {
        InsertOrUpdateIllumTableDataIntoAccessFile(illumTables, null, path, progress, cancellationToken);
    }

    /// <summary>
    /// Consumer loop for IllumTable rows, keyed on IllumId trimmed to 10. This method has no dummy
    /// flag and does not assign CurrentWriteItem. Its progress stage is always 4.
    /// </summary>
    private void InsertOrUpdateIllumTableDataIntoAccessFile(BlockingCollection<SelveraIllumTable> illumTables, ICollection<SelveraIllumTable>? existingIllumTables, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
    {
        OleDbConnection? oleDbConnection = null;

        try
        {
            oleDbConnection = new OleDbConnection(@$"Provider=Microsoft.Jet.OLEDB.4.0; Data Source ={path}");
            oleDbConnection.Open();

            while (!illumTables.IsCompleted)
            {
                if (!illumTables.TryTake(out SelveraIllumTable? illumTable, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                string commandString;

                // Matching uses the trimmed IllumId so it agrees with the value the INSERT stores.
                // The existing entries must therefore hold IllumId already cut to 10 characters.
                if (existingIllumTables is not null && existingIllumTables.Any(existingIllumTable => existingIllumTable.IllumId.Equals(TrimValueToSize(illumTable.IllumId, 10))))
                {
                    // Description is cut to 60 characters, and both illuminant IDs to 10. The
                    // WHERE uses the same trimmed IllumID, so the SET of IllumID leaves the key
                    // unchanged.
                    commandString = $@"UPDATE IllumTable SET Description='{EscapeSqlText(TrimValueToSize(illumTable.Description, 60))}',
                                                         IllumID='{EscapeSqlText(TrimValueToSize(illumTable.IllumId, 10))}',
                                                         IllumIDSecondary='{EscapeSqlText(TrimValueToSize(illumTable.IllumIdSecondary, 10))}'
                                                 WHERE IllumID='{EscapeSqlText(TrimValueToSize(illumTable.IllumId, 10))}'";
                }
                else
                {
                    // New row with the same three trimmed and escaped text values as the UPDATE
                    // branch.
                    commandString = $@"INSERT INTO IllumTable (Description, IllumID, IllumIDSecondary)
                                                 VALUES ('{EscapeSqlText(TrimValueToSize(illumTable.Description, 60))}',
                                                         '{EscapeSqlText(TrimValueToSize(illumTable.IllumId, 10))}',
                                                         '{EscapeSqlText(TrimValueToSize(illumTable.IllumIdSecondary, 10))}')";
                }

                SelveRaHelper.ExecuteNonQueryCommand(oleDbConnection, commandString, 100);
                // Reported only when a progress sink was supplied; the message names the
                // illuminant ID just written.
                if (progress is not null)
                    progress.Report(new ProgressInformation(@$"{LiteralsResx.MdbfdtWritingIllumTable}: {illumTable.IllumId}", null, 0, 4, mdbfdtTableCnt));
                // Cancellation is checked between rows, after the current statement has completed.
                cancellationToken.ThrowIfCancellationRequested();
            }

            oleDbConnection.Close();
        }
        catch (Exception e)
        {
            oleDbConnection?.Close();
            log.Error(e);
            throw;
        }
    }
    /// <summary>
    /// Insert-only entry point: it passes null as the existing collection and false explicitly for
    /// the final flag, so no existing K and S records are consulted.
    /// </summary>
    private void InsertIngredientKandSDataIntoAccessFile(BlockingCollection<SelveraIngredientKandS> ingredientKandSCollection, string path, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
    {
        InsertOrUpdateIngredientKandSDataIntoAccessFile(ingredientKandSCollection, null, path, progress, cancellationToken, false);
    }

}
