/*
 * Writes the ##6 collections table: a title line, a COLLECTION_NAME column header, one line per
 * collection name and an end marker. The table is built in memory and written in a single call.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401;

public static class Hash6CollectionsWriter
{
    public static async Task WriteAsync(StreamWriter prismaProStreamWriter, SelratiaDataCache selratiaDataCache)
    {
        var sb = new StringBuilder();
        sb.AppendLine("##6 - Collections");
        sb.AppendLine("COLLECTION_NAME");


        // Names are written unquoted and in cache order; the cache lists each collection once.
        foreach (var collectionName in selratiaDataCache.Collections)
        {
            sb.AppendLine(collectionName);
        }

        sb.AppendLine("##6 - END TABLE");
        // An empty Collections list still produces the three marker lines.
        await prismaProStreamWriter.WriteAsync(sb.ToString()).ConfigureAwait(false);
    }
}
