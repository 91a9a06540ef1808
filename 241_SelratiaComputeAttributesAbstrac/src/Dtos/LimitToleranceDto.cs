/*
 * Holds a PassedIndex and a set of tolerance ranges, and ToleranceValues starts as an empty array
 * rather than null.
 */
namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class LimitToleranceDto
    {
        public LimitToleranceDto()
        {
            ToleranceValues = Array.Empty<ToleranceValueDto>();
        }

        public int PassedIndex { get; set; }

        public IReadOnlyCollection<ToleranceValueDto> ToleranceValues { get; set; }

        public static LimitToleranceDto Create(int passedIndex,
                                               IEnumerable<ToleranceValueDto> toleranceValues)
        {
            // ToList copies the sequence, so later changes to the source do not reach this object.
            return new LimitToleranceDto
            {
                PassedIndex = passedIndex,
                ToleranceValues = toleranceValues.ToList()
            };
        }
    }
}
