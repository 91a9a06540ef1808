/*
 * Loads manufacturer product names into a dictionary used as a set and writes new ones to
 * FBMfgProductName, either one name at a time or for each can's Product in a list. Each insert
 * comes after a lookup on the name trimmed via TrimValueToSize to 100 and is followed by adding
 * that trimmed name, so the cache and the table grow together.
 */
using System.Data.Common;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

/// <summary>
/// Keeps product names in the FbMfgProductNames cache. It loads from and inserts into
/// FBMfgProductName, so the MfgProductName column is what decides whether a name counts as
/// present.
/// </summary>
public static class MelvatiaFbMfgProductNameReaderWriter
{
    /// <summary>
    /// Selects MfgProductName by name, so the table's column order does not matter here.
    /// Cancellation stops the loop and leaves a partial set.
    /// </summary>
    public static async Task LoadAllAsync(DbConnection connection, System.Collections.Concurrent.ConcurrentDictionary<string, string> fbMfgProductNames, CancellationToken cT)
    {
        var rows = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT MfgProductName FROM FBMfgProductName;", cT).ConfigureAwait(false);

        foreach (var row in rows)
        {
            if (cT.IsCancellationRequested)
            {
                break;
            }

            fbMfgProductNames.TryAdd(row[0].ToString()!, "");
        }
    }

    /// <summary>
    /// Cans are handled one after another, and each insert is awaited before the next lookup, so a
    /// product repeated in the list is written once. An empty list writes nothing.
    /// </summary>
    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, IEnumerable<ColorHubCan> canList, CancellationToken cT)
    {
        foreach (ColorHubCan can in canList)
        {
            await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, can.Product, cT).ConfigureAwait(false);
        }
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, string mfgProductName, CancellationToken cT)
    {
        if (melvatiaDataCache.FbMfgProductNames.ContainsKey(MelvatiaHelper.TrimValueToSize(mfgProductName, 100)))
        {
            return;
        }

        string sql = "INSERT INTO FBMfgProductName (MfgProductName) VALUES ('" + EscapeSql(MelvatiaHelper.TrimValueToSize(mfgProductName, 100)) + "')";
        // The cache is updated only after this completes, so a failed insert leaves the name
        // absent for a later retry.
        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sql, cT).ConfigureAwait(false);

        melvatiaDataCache.FbMfgProductNames.TryAdd(MelvatiaHelper.TrimValueToSize(mfgProductName, 100), "");
    }

    private static string EscapeSql(string? value)
    {
        return (value ?? "").Replace("'", "''");
    }
}
