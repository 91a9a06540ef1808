/*
 * Joins two names in indexer syntax, e.g. "Colors" and "Red" give "Colors[Red]".
 */
namespace Selratia.Domain.Extensions;

public static class IndexerPropertyName
{
    public static string CreateIndexerPropertyName(string dictionaryName, string keyName)
    {
        return dictionaryName + "[" + keyName + "]";
    }
}
