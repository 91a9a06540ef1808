/*
 * Writes ingredient K and S rows and colorant strength factors into an Access-style database file
 * over OLE DB, and creates those files from schema templates embedded in the assembly. Each writer
 * opens its own connection to the file at path and drains a BlockingCollection filled elsewhere
 * until that collection is marked complete and empty. For each item it looks for a matching row in
 * an optional in-memory snapshot of existing rows: a match becomes an UPDATE keyed by
 * PrimaryKeyValidator, no match becomes an INSERT. Text values pass through TrimValueToSize and
 * then EscapeSqlValue, and numbers are written with the invariant culture. Both writers update the
 * shared CurrentWriteItem and report progress against mdbfdtTableCnt.
 */
using System.Collections.Concurrent;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;
using System.Security.AccessControl;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

public partial class SelveraRecipeWriter : ISelveraPaintExporter
{
    /// <summary>
    /// Consumes ingredientKandSCollection until it is completed, upserting each item into the
    /// IngredientKandS table of the file at path. existingIngredientKandSCollection may be null,
    /// and then every item is inserted. isDummyBelvatia only changes the progress position that is
    /// reported. Any exception, including cancellation, is logged and rethrown after the connection
    /// is closed.
    /// </summary>
    private void InsertOrUpdateIngredientKandSDataIntoAccessFile(
        BlockingCollection<SelveraIngredientKandS> ingredientKandSCollection,
        ICollection<SelveraIngredientKandS>? existingIngredientKandSCollection,
        string path,
        IProgress<ProgressInformation>? progress,
        CancellationToken cancellationToken,
        bool isDummyBelvatia = false)
    {
        // Declared outside the try so the catch block can close a connection that opened before
        // the failure.
        OleDbConnection? connection = null;
        try
        {
            // The connection string is built from path with no quoting, so path is taken as it
            // stands. The file is expected to exist already, for example as a copy made by
            // CopyColorantsSchema.
            connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            connection.Open();

            // IsCompleted turns true only after the producer calls CompleteAdding and the last
            // item has been taken. Until then the loop keeps polling, even while the collection is
            // empty.
            while (!ingredientKandSCollection.IsCompleted)
            {
                // TryTake waits up to 100 milliseconds. A timeout is not an error: it only gives
                // the loop a chance to notice cancellation while no items arrive.
                if (!ingredientKandSCollection.TryTake(out var ingredientKandS, 100)) cancellationToken.ThrowIfCancellationRequested();
                else
                {
                    // Overwritten for each item before the lookup and the command run, so if
                    // either one throws, CurrentWriteItem still names the item that was being
                    // written.
                    CurrentWriteItem =
                        $"InsertOrUpdateIngredientKandSDataIntoAccessFile for ingredientkands with sysbrandid='{ingredientKandS.SysBrandId}' and ingredientid='{ingredientKandS.IngredientId}'";
                    var found = false;
                    // -1 is only a placeholder. It reaches the UPDATE's WHERE clause only when
                    // found is true, and by then it has been replaced by the matched row's key.
                    var primaryKeyValidator = -1L;
                    // The incoming keys are trimmed to the sizes used when writing (10 and 17), so
                    // a value that was cut on an earlier write still matches. SingleOrDefault
                    // throws if two snapshot rows share the same key pair, and that exception goes
                    // to the catch block and stops the whole loop.
                    var existingIngredientKandS = existingIngredientKandSCollection?.SingleOrDefault(
                        existingIngredientKandSs => existingIngredientKandSs.SysBrandId.Equals(TrimValueToSize(ingredientKandS.SysBrandId, 10)) &&
                                                    existingIngredientKandSs.IngredientId.Equals(TrimValueToSize(ingredientKandS.IngredientId, 17)));
                    if (existingIngredientKandS != null)
                    {
                        primaryKeyValidator = existingIngredientKandS.PrimaryKeyValidator;
                        found = true;
                    }

                    string query;
                    // found is the only thing that chooses between INSERT and UPDATE. Without a
                    // snapshot, found stays false, so a row whose keys are already in the table is
                    // still inserted again.
                    if (!found)
                    {
                        // The column list and the value list must stay in the same order:
                        // SysBrandID, IngredientID, BaseID, Type, KSLevel, Concentration, then
                        // K400 to K700 and S400 to S700 in steps of 20, then the three import
                        // columns. The u format yields a universal date-time text ending in Z.
                        // TrimEnd removes the Z, and the # delimiters turn the rest into a date
                        // literal.
                        query =
                            "INSERT INTO IngredientKandS (SysBrandID, IngredientID, BaseID, [Type], KSLevel, Concentration, K400, K420, K440, K460, K480, K500, K520, K540, K560, K580, K600, K620, K640, K660, K680, K700, S400, S420, S440, S460, S480, S500, S520, S540, S560, S580, S600, S620, S640, S660, S680, S700, ImportName, ImportDate, ImportColorantSet) VALUES ('" +
                            EscapeSqlValue(TrimValueToSize(ingredientKandS.SysBrandId, 10)) + "', '" +
                            EscapeSqlValue(TrimValueToSize(ingredientKandS.IngredientId, 17)) + "', '" + EscapeSqlValue(TrimValueToSize(ingredientKandS.BaseId, 17)) + "', '" +
                            EscapeSqlValue(TrimValueToSize(ingredientKandS.Type, 2)) + "', " + ingredientKandS.KsLevel.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.Concentration.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.K400.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.K420.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.K440.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.K460.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.K480.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.K500.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.K520.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.K540.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.K560.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.K580.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.K600.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.K620.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.K640.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.K660.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.K680.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.K700.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.S400.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.S420.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.S440.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.S460.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.S480.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.S500.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.S520.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.S540.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.S560.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.S580.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.S600.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.S620.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.S640.ToString(CultureInfo.InvariantCulture) +
                            ", " + ingredientKandS.S660.ToString(CultureInfo.InvariantCulture) + ", " +
                            ingredientKandS.S680.ToString(CultureInfo.InvariantCulture) + ", " + ingredientKandS.S700.ToString(CultureInfo.InvariantCulture) +
                            ", '" + EscapeSqlValue(TrimValueToSize(ingredientKandS.ImportName, 50)) + "', #" +
                            $"{ingredientKandS.ImportDate:u}".TrimEnd('Z') +
                            "#, '" + EscapeSqlValue(TrimValueToSize(ingredientKandS.ImportColorantSet, 50)) + "')";
                    }
                    else
                    {
                        // Rewrites every column, including the two key columns it was matched on,
                        // and targets only the single row whose PrimaryKeyValidator was taken from
                        // the snapshot.
                        query =
                            "UPDATE IngredientKandS SET " +
                            "SysBrandID='" + EscapeSqlValue(TrimValueToSize(ingredientKandS.SysBrandId, 10)) +
                            "', IngredientID='" + EscapeSqlValue(TrimValueToSize(ingredientKandS.IngredientId, 17)) +
                            "', BaseID='" + EscapeSqlValue(TrimValueToSize(ingredientKandS.BaseId, 17)) +
                            "', [Type]='" + EscapeSqlValue(TrimValueToSize(ingredientKandS.Type, 2)) +
                            "', KSLevel=" + ingredientKandS.KsLevel.ToString(CultureInfo.InvariantCulture) +
                            ", Concentration=" + ingredientKandS.Concentration.ToString(CultureInfo.InvariantCulture) +
                            ", K400=" + ingredientKandS.K400.ToString(CultureInfo.InvariantCulture) +
                            ", K420=" + ingredientKandS.K420.ToString(CultureInfo.InvariantCulture) +
                            ", K440=" + ingredientKandS.K440.ToString(CultureInfo.InvariantCulture) +
                            ", K460=" + ingredientKandS.K460.ToString(CultureInfo.InvariantCulture) +
                            ", K480=" + ingredientKandS.K480.ToString(CultureInfo.InvariantCulture) +
                            ", K500=" + ingredientKandS.K500.ToString(CultureInfo.InvariantCulture) +
                            ", K520=" + ingredientKandS.K520.ToString(CultureInfo.InvariantCulture) +
                            ", K540=" + ingredientKandS.K540.ToString(CultureInfo.InvariantCulture) +
                            ", K560=" + ingredientKandS.K560.ToString(CultureInfo.InvariantCulture) +
                            ", K580=" + ingredientKandS.K580.ToString(CultureInfo.InvariantCulture) +
                            ", K600=" + ingredientKandS.K600.ToString(CultureInfo.InvariantCulture) +
                            ", K620=" + ingredientKandS.K620.ToString(CultureInfo.InvariantCulture) +
                            ", K640=" + ingredientKandS.K640.ToString(CultureInfo.InvariantCulture) +
                            ", K660=" + ingredientKandS.K660.ToString(CultureInfo.InvariantCulture) +
                            ", K680=" + ingredientKandS.K680.ToString(CultureInfo.InvariantCulture) +
                            ", K700=" + ingredientKandS.K700.ToString(CultureInfo.InvariantCulture) +
                            ", S400=" + ingredientKandS.S400.ToString(CultureInfo.InvariantCulture) +
                            ", S420=" + ingredientKandS.S420.ToString(CultureInfo.InvariantCulture) +
                            ", S440=" + ingredientKandS.S440.ToString(CultureInfo.InvariantCulture) +
                            ", S460=" + ingredientKandS.S460.ToString(CultureInfo.InvariantCulture) +
                            ", S480=" + ingredientKandS.S480.ToString(CultureInfo.InvariantCulture) +
                            ", S500=" + ingredientKandS.S500.ToString(CultureInfo.InvariantCulture) +
                            ", S520=" + ingredientKandS.S520.ToString(CultureInfo.InvariantCulture) +
                            ", S540=" + ingredientKandS.S540.ToString(CultureInfo.InvariantCulture) +
                            ", S560=" + ingredientKandS.S560.ToString(CultureInfo.InvariantCulture) +
                            ", S580=" + ingredientKandS.S580.ToString(CultureInfo.InvariantCulture) +
                            ", S600=" + ingredientKandS.S600.ToString(CultureInfo.InvariantCulture) +
                            ", S620=" + ingredientKandS.S620.ToString(CultureInfo.InvariantCulture) +
                            ", S640=" + ingredientKandS.S640.ToString(CultureInfo.InvariantCulture) +
                            ", S660=" + ingredientKandS.S660.ToString(CultureInfo.InvariantCulture) +
                            ", S680=" + ingredientKandS.S680.ToString(CultureInfo.InvariantCulture) +
                            ", S700=" + ingredientKandS.S700.ToString(CultureInfo.InvariantCulture) +
                            ", ImportName='" + EscapeSqlValue(TrimValueToSize(ingredientKandS.ImportName, 50)) + "', ImportDate=#" +
                            $"{ingredientKandS.ImportDate:u}".TrimEnd('Z') +
                            "#, ImportColorantSet='" + EscapeSqlValue(TrimValueToSize(ingredientKandS.ImportColorantSet, 50)) +
                            "'" +
                            $" WHERE PrimaryKeyValidator={primaryKeyValidator}";
                    }

                    // The 100 passed here goes to SelveRaHelper together with the query. Any
                    // failure from the command propagates to the catch block below, which ends the
                    // whole loop.
                    SelveRaHelper.ExecuteNonQueryCommand(connection, query, 100);

                    // The progress position depends on isDummyBelvatia. Both variants report
                    // against mdbfdtTableCnt, so the position stays within the same overall table
                    // count as the other writers.
                    progress?.Report(isDummyBelvatia
                        ? new ProgressInformation(LiteralsResx.MdbfdtWritingIngredientKandS + ": " + ingredientKandS.IngredientId, null, 0, 9,
                            mdbfdtTableCnt)
                        : new ProgressInformation(LiteralsResx.MdbfdtWritingIngredientKandS + ": " + ingredientKandS.IngredientId, null, 0, 7,
                            mdbfdtTableCnt));

                    // Checked after each write as well as on timeouts, so a steady stream of items
                    // cannot hold off cancellation.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            // Reached only when the loop ends normally; every failure path closes the connection
            // in the catch block.
            connection.Close();
        }
        catch (Exception ex)
        {
            // connection is null only if the OleDbConnection constructor itself threw.
            connection?.Close();
            log.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Insert-only entry point. Passing a null snapshot makes every strength item an INSERT, and
    /// isDummyBelvatia keeps its default of false.
    /// </summary>
    private void InsertStrengthDataIntoAccessFile(BlockingCollection<SelveraStrength> strengthCollection, string path,
        IProgress<ProgressInformation>? progress,
        CancellationToken cancellationToken)
    {
        InsertOrUpdateStrengthDataIntoAccessFile(strengthCollection, null, path, progress, cancellationToken);
    }

    /// <summary>
    /// Follows the same consume, look up, build and execute loop as the IngredientKandS writer, but
    /// for the Strength table. Here the match uses three keys: SysBrandID, ColorantID and BaseID.
    /// The column list is shorter, and the progress position differs.
    /// </summary>
    private void InsertOrUpdateStrengthDataIntoAccessFile(
        BlockingCollection<SelveraStrength> strengthCollection,
        ICollection<SelveraStrength>? existingStrengthCollection,
        string path,
        IProgress<ProgressInformation>? progress,
        CancellationToken cancellationToken,
        bool isDummyBelvatia = false)
    {
        OleDbConnection? connection = null;
        try
        {
            connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            connection.Open();

            while (!strengthCollection.IsCompleted)
            {
                if (!strengthCollection.TryTake(out var strength, 100)) cancellationToken.ThrowIfCancellationRequested();
                else
                {
                    CurrentWriteItem =
                        $"InsertOrUpdateStrengthDataIntoAccessFile for strength with sysbrandid='{strength.SysBrandId}', baseid='{strength.BaseId}', colorantid='{strength.ColorantId}'";
                    // Nullable instead of a sentinel: HasValue alone decides between INSERT and
                    // UPDATE, so no separate flag is needed.
                    long? primaryKeyValidator = null;
                    // As with IngredientKandS, the incoming values are trimmed before they are
                    // compared with the stored ones. A duplicate triple in the snapshot makes
                    // SingleOrDefault throw, which ends the loop.
                    var existingStrengthRecord = existingStrengthCollection?.SingleOrDefault(existingStength =>
                        existingStength.SysBrandId.Equals(TrimValueToSize(strength.SysBrandId, 10)) &&
                        existingStength.ColorantId.Equals(TrimValueToSize(strength.ColorantId, 17)) &&
                        existingStength.BaseId.Equals(TrimValueToSize(strength.BaseId, 17)));
                    if (existingStrengthRecord != null) primaryKeyValidator = existingStrengthRecord.PrimaryKeyValidator;

                    string query;
                    // With no snapshot, or no match, the Factor row is inserted. Otherwise all
                    // four columns are overwritten on the matched row.
                    if (!primaryKeyValidator.HasValue)
                        query =
                            "INSERT INTO Strength (SysBrandID, ColorantID, BaseID, Factor) VALUES ('" +
                            EscapeSqlValue(TrimValueToSize(strength.SysBrandId, 10)) + "', '" + EscapeSqlValue(TrimValueToSize(strength.ColorantId, 17)) + "', '" +
                            EscapeSqlValue(TrimValueToSize(strength.BaseId, 17)) + "', " + strength.Factor.ToString(CultureInfo.InvariantCulture) + ")";
                    else
                        query =
                            "UPDATE Strength SET " +
                            "SysBrandID='" + EscapeSqlValue(TrimValueToSize(strength.SysBrandId, 10)) +
                            "', ColorantID='" + EscapeSqlValue(TrimValueToSize(strength.ColorantId, 17)) +
                            "', BaseID='" + EscapeSqlValue(TrimValueToSize(strength.BaseId, 17)) +
                            "', Factor=" + strength.Factor.ToString(CultureInfo.InvariantCulture) +
                            $" WHERE PrimaryKeyValidator={primaryKeyValidator}";

                    // Runs the command the same way as the IngredientKandS writer, including the
                    // value 100.
                    SelveRaHelper.ExecuteNonQueryCommand(connection, query, 100);
                    // Uses the same total, mdbfdtTableCnt, as the IngredientKandS writer. The
                    // dummy variant reports 9 in both writers, while the normal variant reports 8
                    // here and 7 there.
                    progress?.Report(isDummyBelvatia
                        ? new ProgressInformation(LiteralsResx.MdbfdtWritingStrength + ": " + strength.ColorantId, null, 0, 9, mdbfdtTableCnt)
                        : new ProgressInformation(LiteralsResx.MdbfdtWritingStrength + ": " + strength.ColorantId, null, 0, 8, mdbfdtTableCnt));

                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            connection.Close();
        }
        catch (Exception ex)
        {
            connection?.Close();
            log.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Creates the file at path from the embedded template whose name ends in .schema.mdbunv.
    /// File.Create replaces any file already at path.
    /// </summary>
    private void CopyRecipesSchema(string path)
    {
        // The resource name is built from this class's namespace, so the template must be embedded
        // under that same namespace prefix. Moving the class to another namespace would make this
        // lookup return null.
        Stream? inputStream =
            Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(SelveraRecipeWriter).Namespace + ".schema.mdbunv");

        if (inputStream != null)
        {
            // The buffer size and the byte array are both taken from the resource stream's Length,
            // and the whole template is copied in a single read and a single write.
            var outputStream = File.Create(path, (int)inputStream.Length);
            var buffer = new byte[inputStream.Length];
            inputStream.Read(buffer, 0, buffer.Length);
            outputStream.Write(buffer, 0, buffer.Length);
            outputStream.Close();
            inputStream.Close();
        }
        else
        {
            // A missing template cancels the shared CancellationTokenSource, if there is one,
            // before throwing. Other writers watching that token can then stop as well, not only
            // this caller.
            CancellationTokenSource?.Cancel();
            throw new GeneralExportException(LiteralsResx.CopyMdbunvFailed);
        }
    }

    /// <summary>
    /// Same as CopyRecipesSchema, but takes the .schema.mdbfdt template and throws CopyMdbfdtFailed
    /// when it is missing. The Jet connections in the writers above open the file this method
    /// creates.
    /// </summary>
    private void CopyColorantsSchema(string path)
    {
        Stream? inputStream =
            Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(SelveraRecipeWriter).Namespace + ".schema.mdbfdt");

        if (inputStream != null)
        {
            var outputStream = File.Create(path, (int)inputStream.Length);
            var buffer = new byte[inputStream.Length];
            inputStream.Read(buffer, 0, buffer.Length);
            outputStream.Write(buffer, 0, buffer.Length);
            outputStream.Close();
            inputStream.Close();
        }
        else
        {
            CancellationTokenSource?.Cancel();
            throw new GeneralExportException(LiteralsResx.CopyMdbfdtFailed);
        }
    }

    /// <summary>
    /// Returns "" for null or empty input, cuts longer text to its first size characters, and
    /// returns shorter text as it is. For example, a 12-character value with size 10 keeps only its
    /// first 10 characters. Because null becomes "", the later EscapeSqlValue call always gets a
    /// string.
    /// </summary>
    private string TrimValueToSize(string value, int size)
    {
        return string.IsNullOrEmpty(value) ? "" : value.Length > size ? value.Remove(size) : value;
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
    /// O'Neil becomes O''Neil. Callers trim first and escape second, so the doubled quotes do not
    /// count against the size limit, and the stored value, read back as O'Neil, stays within it.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        return value.Replace("'", "''");
    }
}
