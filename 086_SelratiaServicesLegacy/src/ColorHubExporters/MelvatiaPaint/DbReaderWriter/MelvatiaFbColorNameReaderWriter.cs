/*
 * Keeps the FBColorName values in a dictionary used as a set, with unused empty-string values, and
 * writes a folder name to that table only when its trimmed form is not yet in the set.
 */
using System.Data.Common;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

public static class MelvatiaFbColorNameReaderWriter
{
    public static async Task LoadAllAsync(DbConnection connection, System.Collections.Concurrent.ConcurrentDictionary<string, string> fbColorNames, CancellationToken cT)
    {
        var rows = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM FBColorName;", cT).ConfigureAwait(false);

        foreach (var row in rows)
        {
            // On cancellation the loop stops without throwing and leaves the dictionary partly
            // filled.
            if (cT.IsCancellationRequested)
            {
                break;
            }

            // Only the first column of SELECT * is read, so the table's column order decides what
            // is cached.
            fbColorNames.TryAdd(row[0].ToString()!, "");
        }
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, string? folderName, CancellationToken cT)
    {
        // Returns both when the trimmed name is cached and when FbColorNames is null, because a
        // null lookup compares unequal to false; nothing is written without a cache.
        if (melvatiaDataCache.FbColorNames?.ContainsKey(MelvatiaHelper.TrimValueToSize(folderName, 50)) != false)
        {
            return;
        }

        string sql = "INSERT INTO FBColorName (ColorName) VALUES ('" + EscapeSql(MelvatiaHelper.TrimValueToSize(folderName, 50)) + "')";
        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sql, cT).ConfigureAwait(false);

        // Recorded only after the insert completes, so a failed insert leaves the name absent.
        melvatiaDataCache.FbColorNames?.TryAdd(MelvatiaHelper.TrimValueToSize(folderName, 50), "");
    }

    private static string EscapeSql(string? value)
    {
        return (value ?? "").Replace("'", "''");
    }
}
