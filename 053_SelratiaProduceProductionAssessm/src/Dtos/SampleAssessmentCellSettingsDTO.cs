/*
 * Holds one column's width, visibility, sort and position. Every member is nullable, so unset
 * values stay distinct from defaults.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
    public class SampleAssessmentCellSettingsDTO
    {
        public string? ColId { get; set; }
        public int? Width { get; set; }
        public bool? Hide { get; set; }
        public string? Sort { get; set; }
        public int? SortIndex { get; set; }
        public int? Position { get; set; }
        public string? Type { get; set; }
    }
}
