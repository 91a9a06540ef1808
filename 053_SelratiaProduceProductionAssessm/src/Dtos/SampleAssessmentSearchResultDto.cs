/*
 * Bundles column settings with result rows, each row keyed by column.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
    public class SampleAssessmentSearchResultDto
    {
        /// <summary>
        /// Starts as an empty collection, so an unset result enumerates nothing instead of null.
        /// </summary>
        public IEnumerable<SampleAssessmentCellSettingsDTO> Settings { get; set; } = [];

        /// <summary>
        /// Assessment properties.
        /// </summary>
        public IEnumerable<IReadOnlyDictionary<string, SampleAssessmentSearchItemDto>> Items { get; set; } = [];
    }
}
