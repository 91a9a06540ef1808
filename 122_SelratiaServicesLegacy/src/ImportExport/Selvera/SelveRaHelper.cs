/*
 * Runs OLE DB command text on a connection the caller supplies, retrying on failure: each helper
 * builds one command, tries it up to maxRepetitions times and pauses 100 ms after a caught error
 * before trying again. The non-query pair lets the error of the final attempt reach the caller.
 * The reader pair catches every error and returns the rows, each copied into an object array. The
 * connection is never opened or closed here, so it must already be open.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

public class SelveRaHelper {
    /// <summary>
    /// With the defaults of 100 attempts and 100 ms pauses, a command that keeps failing blocks the
    /// caller for about ten seconds before its error surfaces.
    /// </summary>
    public static void ExecuteNonQueryCommand(OleDbConnection connection, string commandText, int maxRepetitions = 100) {
        OleDbCommand command = new OleDbCommand { Connection = connection, CommandText = commandText };
        bool success = false;
        // Errors are swallowed and the attempt repeats. If every attempt fails, the last error is
        // rethrown. With maxRepetitions at zero or below, the command never runs.
        for (int repetition = 0; !success && repetition < maxRepetitions; repetition++) {
            try {
                command.ExecuteNonQuery();
                success = true;
            } catch (Exception) when (repetition < maxRepetitions - 1) {
                success = false;
                Thread.Sleep(100);
            }
        }
    }

    public static async Task ExecuteNonQueryCommandAsync(
        OleDbConnection connection,
        string commandText,
        int maxRepetitions = 100,
        CancellationToken cancellationToken = default) {
        OleDbCommand command = new OleDbCommand { Connection = connection, CommandText = commandText };
        for (int repetition = 0; repetition < maxRepetitions; repetition++) {
            try {
                await command.ExecuteNonQueryAsync(cancellationToken);
                break;
            } catch (Exception) when (repetition < maxRepetitions - 1) {
                Thread.Sleep(100);
                // A cancellation that surfaced as an exception is caught like any other error, so
                // this check turns it back into an OperationCanceledException after the pause
                // instead of retrying.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
    }

    /// <summary>
    /// Unlike the non-query helpers, this lets no error escape. If every attempt fails, it returns
    /// the list as the last attempt left it, so an empty list can mean either no rows or failure.
    /// </summary>
    public static List<object[]> ExecuteCommandReader(OleDbConnection connection, string commandText, int maxRepetitions = 100) {
        OleDbCommand command = new OleDbCommand { Connection = connection, CommandText = commandText };
        List<object[]> data = new List<object[]>();
        bool success = false;
        for (int repetition = 0; !success && repetition < maxRepetitions; repetition++) {
            try {
                // Clearing first drops rows read by an earlier failed attempt, so a later success
                // returns no duplicates.
                data.Clear();
                using OleDbDataReader oleDataReader = command.ExecuteReader();
                while (oleDataReader != null && oleDataReader.Read()) {
                    // GetValues fills the array in column order, so a three-column row becomes a
                    // three-element array with database nulls as DBNull.Value.
                    object[] x = new object[oleDataReader.FieldCount];
                    oleDataReader.GetValues(x);
                    data.Add(x);
                }

                oleDataReader?.Close();
                success = true;
            } catch (Exception) {
                success = false;
                Thread.Sleep(100);
            }
        }

        return data;
    }

    /// <summary>
    /// Here the token comes before maxRepetitions, so callers must pass it explicitly.
    /// </summary>
    public static async Task<ICollection<object[]>> ExecuteCommandReaderAsync(
        OleDbConnection connection,
        string commandText,
        CancellationToken cancellationToken,
        int maxRepetitions = 100) {
        OleDbCommand command = new OleDbCommand { Connection = connection, CommandText = commandText };
        ICollection<object[]> data = new List<object[]>();
        bool success = false;
        int repetition = 0;
        while (!success && repetition < maxRepetitions) {
            try {
                using DbDataReader oleDataReader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
                if (oleDataReader == null)
                    continue;
                // Only rows from the attempt that completes are kept in the list.
                data.Clear();
                while (await oleDataReader.ReadAsync(cancellationToken).ConfigureAwait(false)) {
                    object[] x = new object[oleDataReader.FieldCount];
                    oleDataReader.GetValues(x);
                    data.Add(x);
                }

                success = true;
            } catch (Exception) {
                success = false;
                Thread.Sleep(100);
            }

            repetition++;
            // Checked after every attempt, including a successful one, so a token cancelled during
            // a completed read still throws and the rows are not returned.
            cancellationToken.ThrowIfCancellationRequested();
        }

        return data;
    }
}
