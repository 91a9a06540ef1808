/*
 * Holds one tolerance range with Lower and Upper bounds and an EvaluationIndex, and Create sets
 * all three from arguments in the order lower, index, upper.
 */
namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class ToleranceValueDto
    {
        public double Lower { get; set; }

        public int EvaluationIndex { get; set; }

        public double Upper { get; set; }

        public static ToleranceValueDto Create(double lower, int evaluationIndex, double upper)
        {
            return new ToleranceValueDto
            {
                Lower = lower,
                EvaluationIndex = evaluationIndex,
                Upper = upper
            };
        }
    }
}
