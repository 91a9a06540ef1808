/*
 * Tracks FBColorNumber values in a dictionary used as a set, filled from the table's first column.
 * A color number is written only when its form trimmed via TrimValueToSize to 100 is absent, and
 * that trimmed form is added after the insert.
 */
using System.Data.Common;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

public static class MelvatiaFbColorNumberReaderWriter
{
    public static async Task LoadAllAsync(DbConnection connection, System.Collections.Concurrent.ConcurrentDictionary<string, string> fbColorNumbers, CancellationToken cT)
    {
        var rows = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM FBColorNumber;", cT).ConfigureAwait(false);

        foreach (var row in rows)
        {
            // Cancellation ends the loop quietly and leaves a partial set.
            if (cT.IsCancellationRequested)
            {
                break;
            }

            // TryAdd ignores repeats, so duplicate rows do not fail the load.
            fbColorNumbers.TryAdd(row[0].ToString()!, "");
        }
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, string fbColorNumber, CancellationToken cT)
    {
        // The lookup, the insert and the cache entry all use the same trimmed value, so two
        // numbers that are equal after trimming give one row.
        if (melvatiaDataCache.FbColorNumbers.ContainsKey(MelvatiaHelper.TrimValueToSize(fbColorNumber, 100)))
        {
            return;
        }

        string sql = "INSERT INTO FBColorNumber (ColorNumber) VALUES ('" + EscapeSql(MelvatiaHelper.TrimValueToSize(fbColorNumber, 100)) + "')";
        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sql, cT).ConfigureAwait(false);

        melvatiaDataCache.FbColorNumbers.TryAdd(MelvatiaHelper.TrimValueToSize(fbColorNumber, 100), "");
    }

    private static string EscapeSql(string? value)
    {
        return (value ?? "").Replace("'", "''");
    }
}
