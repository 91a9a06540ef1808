/*
 * Converts ExportTypeEnum values to the backend EXPORT_TYPE values and back, through one
 * three-entry table.
 */
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Domain.Constants;

public static class ExportTypeMap
{
    private static readonly IReadOnlyDictionary<ExportTypeEnum, EXPORT_TYPE> Dictionary =
        new Dictionary<ExportTypeEnum, EXPORT_TYPE>
        {
            { ExportTypeEnum.Database, EXPORT_TYPE.DATABASE },
            { ExportTypeEnum.File, EXPORT_TYPE.FILE },
            { ExportTypeEnum.WebService, EXPORT_TYPE.WEB_SERVICE }
        };

    public static EXPORT_TYPE Get(ExportTypeEnum exportType)
    {
        // An unmapped value throws InvalidOperationException named after the value.
        if (!Dictionary.TryGetValue(exportType, out var value))
            throw new InvalidOperationException(exportType.ToString());

        return value;
    }

    public static ExportTypeEnum Reverse(EXPORT_TYPE exportType)
    {
        Check.ArgumentNullCheck(exportType, nameof(exportType), nameof(Reverse));

        // Linear scan over the pairs; no match returns default(ExportTypeEnum) from the empty pair
        // instead of throwing.
        return Dictionary.FirstOrDefault(i => i.Value == exportType).Key;
    }
}
