/*
 * Folder type codes with explicit integer values, so renaming a member keeps its number while
 * renumbering changes what a cast integer maps to; 0 is UnknownId and no member has the value 6.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

public enum FolderTypeEnum
{
    UnknownId = 0,
    BackingId = 1,
    CatalogId = 2,
    StandardId = 3,
    ResultId = 4,
    TemplateId = 5,
    CalibrationId = 7,
    CalibrationBackingId = 8,
    BrandId = 9,
    QcJobId = 10,
    CanId = 11,
    ProductionDataId = 12,
    QcTemplateFolderId = 13,
    QcTemplateId = 14,
    ColorantSetId = 15,
    QcJobFolderId = 16,
    SpectroMeterId = 17,
    StandardTemplateId = 18,
    DesignId = 19,
    ReportTemplateId = 20,
    ProductTemplateId = 21,
    ColorQualityId = 22,
    ColorQualityTemplateId = 23,
    [Obsolete("ColorChart folder type is no longer supported.")]
    ColorChartId = 24,
    ColorQualityReportTemplateId = 25
}
