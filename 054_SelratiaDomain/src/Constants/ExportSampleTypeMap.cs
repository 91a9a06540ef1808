/*
 * Converts ExportSampleTypeEnum values to the backend library's EXPORT_SAMPLE_TYPE values and
 * back, through one three-entry table.
 */
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Domain.Constants;

public static class ExportSampleTypeMap
{
    private static readonly IReadOnlyDictionary<ExportSampleTypeEnum, EXPORT_SAMPLE_TYPE> Dictionary =
        new Dictionary<ExportSampleTypeEnum, EXPORT_SAMPLE_TYPE>
        {
            { ExportSampleTypeEnum.Master, EXPORT_SAMPLE_TYPE.MASTER },
            { ExportSampleTypeEnum.Dependant, EXPORT_SAMPLE_TYPE.DEPENDENT },
            { ExportSampleTypeEnum.MasterAndDependant, EXPORT_SAMPLE_TYPE.MASTER_AND_DEPENDENT }
        };

    public static EXPORT_SAMPLE_TYPE Get(ExportSampleTypeEnum exportSampleType)
    {
        // An unmapped value throws InvalidOperationException whose message is the enum value's
        // name.
        if (!Dictionary.TryGetValue(exportSampleType, out var value))
            throw new InvalidOperationException(exportSampleType.ToString());

        return value;
    }

    public static ExportSampleTypeEnum Reverse(EXPORT_SAMPLE_TYPE exportSampleType)
    {
        Check.ArgumentNullCheck(exportSampleType, nameof(exportSampleType), nameof(Reverse));

        // Scans the pairs in order. When no value matches, the Key of the default pair is
        // returned, which is default(ExportSampleTypeEnum), and no exception is thrown.
        return Dictionary.FirstOrDefault(i => i.Value == exportSampleType).Key;
    }
}
