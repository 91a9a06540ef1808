/*
 * Kinds of library element, numbered implicitly from 0 in declaration order, so inserting a member
 * shifts later values.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum LibraryElementTypeEnum
{
    Undefined,
    Recipe,
    MasterStandard,
    Standard,
    Substrate,
    Sample,
    ColorQuality,
    Brand,
    CanData,
    ProductTemplate,
    JobBase,
    ColorantSet,
    ProductionData,
    ReportSettings,
    ColorQualityReportTemplate,
    Folder,
    NewBrand,
    NewSku,
    SearchResult,
    JobMeasurement,
    Transient,
    ProductionMeasurement,
    ReferenceMeasurement,
}
