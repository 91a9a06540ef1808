using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;

namespace Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;

/// <summary>
/// Used to create a dictionary of ResultIncludes with all values set to false.
/// </summary>
public static class ResultIncludesDictFactory
{
    /// <summary>
    /// Create a dictionary of ResultIncludes with all values set to false.
    /// </summary>
    public static Dictionary<ResultIncludes, bool> Create() =>
        Enum
            .GetValues(typeof(ResultIncludes))
            .Cast<ResultIncludes>()
            .ToDictionary(e => e, _ => false);

    /// <summary>
    /// Create a dictionary of ResultIncludes with some values overwritten.
    /// </summary>
    public static Dictionary<ResultIncludes, bool> Create(
        params (ResultIncludes, bool)[] overwriteValues
    )
    {
        // Start from the all-false map so every enum member is present as a key and lookups never
        // miss.
        var dict = Create();
        foreach (var (instruction, value) in overwriteValues)
        {
            // Indexer assignment means a repeated member is allowed and the last pair given wins;
            // an empty argument list returns the all-false map.
            dict[instruction] = value;
        }

        // A new dictionary is built on every call, so callers may change it without affecting
        // others.
        return dict;
    }
}
