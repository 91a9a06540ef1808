/*
 * Holds tolerance bounds for one attribute type as four optional limits, outer and inner above and
 * below, plus parameters.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    public record ImportExportTolerance(
    
        Guid AttributeTypeOid,
        double? UpperOuter,
        double? UpperInner,
        double? LowerInner,
        double? LowerOuter,
        ImportExportToleranceParameters Parameters);


    /// <summary>
    /// Parameters is typed by this empty abstract record, so only records derived from it can be
    /// passed.
    /// </summary>
    public abstract record ImportExportToleranceParameters;
}
