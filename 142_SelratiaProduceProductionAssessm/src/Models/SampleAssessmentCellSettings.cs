/*
 * Mutable per-column settings; nullable Hide, SortIndex and Position let an unset value stay
 * distinct from false or zero.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Models;
public class SampleAssessmentCellSettings
{
    public string ColId { get; set; }
    public string Width { get; set; }
    public bool? Hide { get; set; }
    public string Sort { get; set; }
    public int? SortIndex { get; set; }
    public int? Position { get; set; }
    public bool IsInDB { get; set; }
    public string Type { get; set; }
}
