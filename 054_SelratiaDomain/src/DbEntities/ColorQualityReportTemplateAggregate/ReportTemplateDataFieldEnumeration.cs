/*
 * Kinds of data fields a report template can hold, from empty, text, images and dates to color
 * quality details and spectral files; values follow declaration order.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ReportTemplateDataFieldEnumeration
    {
        Empty,
        Text,
        Image,
        Date,
        DateTime,
        Page,
        PageXofY,
        ColorQualityName,
        ColorQualityComment,
        ColorQualityScore,
        ColorQualityPassedFailed,
        ColorQualityUser,
        ColorQualityFolderPath,
        Spectrum,
        SpectralMeasurementFile, ImportedLibraryFile, Static,
    }
}
