/*
 * Folder kinds with explicit values starting at -1 for Unknown, so stored numbers keep their
 * meaning even if members are reordered.
 */
using System;

namespace Selratia.Library.Backend.Abstractions.Enums;

public enum FolderTypeDtoEnum
{
    Unknown = -1,
    BrandId = 0,
    CatalogId = 1,
    /// <summary>
    /// Still defined so that stored value 2 can be read, but using it in code triggers a compiler
    /// warning.
    /// </summary>
    [Obsolete("ColorChart folder type is no longer supported.")] ColorChartId = 2,
    StandardTemplateId = 3,
    StandardId = 4,
    SubstrateId = 5,
    CalibrationSubstrateId = 6,
    ColorantSetId = 7,
    ColorMatchTemplateId = 8,
    ProductTemplateId = 9,
    RecipeId = 10,
    ColorQualityId = 11, 
    ColorQualityTemplateId = 12,
    ColorQualityReportTemplateId = 13,
    CanId = 14,
    ProducedId = 15,
    ReportTemplateId = 16,
    QcTemplateFolderId = 17,
    QcJobFolderId = 18,
    SpectroMeterId = 19,
}
