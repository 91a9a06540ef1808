/*
 * Ensures that three fixed illuminant rows exist in IllumTable, using the cache's
 * ExistingIlluminants, keyed by IllumId, to skip ones already present. LoadAllAsync fills that
 * empty dictionary from the table. The parameterless InsertOrUpdateAsync then builds the fixed
 * list and passes each entry to the single-illuminant overload, which inserts and caches the entry
 * when its IllumId is absent.
 */
using System.Data.Common;
using System.Text;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

public static class MelvatiaIlluminantReaderWriter
{
    public static async Task LoadAllAsync(DbConnection connection, System.Collections.Concurrent.ConcurrentDictionary<string, MelvatiaPaintIllumTable> existingIlluminants, CancellationToken cT)
    {
        // Throws on a non-empty dictionary so a reload cannot merge with entries from an earlier
        // load.
        if (!existingIlluminants.IsEmpty)
        {
            throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
        }

        var rows = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM IllumTable;", cT).ConfigureAwait(false);

        foreach (var row in rows)
        {
            if (cT.IsCancellationRequested)
            {
                break;
            }

            // Columns come from SELECT * by position: the first is Description, the second IllumId
            // and the third IllumIdSecondary, so the table's column order must match.
            var i = new MelvatiaPaintIllumTable
            {
                Description = row[0].ToString()!,
                IllumId = row[1].ToString()!,
                IllumIdSecondary = row[2].ToString()!
            };

            // Rows sharing an IllumId keep only the first one read.
            existingIlluminants.TryAdd(i.IllumId, i);
        }
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, CancellationToken cT)
    {
        var illuminantsToProcess = TransformIlluminants();

        foreach (var i in illuminantsToProcess)
        {
            await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, i, cT).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Builds a fresh list on every call, and entries are processed in this order. Only IllumId
    /// decides whether an entry is present, so a stored row with the same IllumId but another
    /// Description is left alone.
    /// </summary>
    private static IEnumerable<MelvatiaPaintIllumTable> TransformIlluminants()
    {
        List<MelvatiaPaintIllumTable> illuminantsToProcess = new List<MelvatiaPaintIllumTable>();

        illuminantsToProcess.Add(new MelvatiaPaintIllumTable
        {
            Description = "1_Tageslicht",
            IllumId = "D65",
            IllumIdSecondary = "D65"
        });
        illuminantsToProcess.Add(new MelvatiaPaintIllumTable
        {
            Description = "2_Abendlicht",
            IllumId = "A",
            IllumIdSecondary = ""
        });
        illuminantsToProcess.Add(new MelvatiaPaintIllumTable
        {
            Description = "3_Kunstlicht",
            IllumId = "CWF",
            IllumIdSecondary = ""
        });

        return illuminantsToProcess;
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintIllumTable illuminant, CancellationToken cT)
    {
        // Inserts when the IllumId is not cached and also when ExistingIlluminants is null, since
        // a null lookup is not equal to true. In that case the row is written but nothing is
        // recorded.
        if (melvatiaDataCache.ExistingIlluminants?.ContainsKey(illuminant.IllumId) != true)
        {
            StringBuilder sb = new StringBuilder(200);
            sb.Append("INSERT INTO IllumTable (Description, IllumID, IllumIDSecondary) ");
            sb.Append("VALUES (");
            // Description goes through TrimValueToSize with 60 and both ids with 10, then each is
            // quote-escaped.
            sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(illuminant.Description, 60))}',");
            sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(illuminant.IllumId, 10))}',");
            sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(illuminant.IllumIdSecondary, 10))}'");
            sb.Append(")");

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sb.ToString(), cT);

            // Recorded after the insert completes, so a failing insert leaves the id absent and a
            // later call tries it again.
            melvatiaDataCache.ExistingIlluminants?.TryAdd(illuminant.IllumId, illuminant);
        }
    }

    private static string EscapeSql(string? value)
    {
        return (value ?? "").Replace("'", "''");
    }
}
