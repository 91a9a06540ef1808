/*
 * Holds one indexed lower and upper bound of a tolerance.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentToleranceLimit : IAssessmentToleranceLimit
    {
        /// <summary>
        /// No ordering is enforced, so (0, 2.0, 1.0) is stored with Lower above Upper.
        /// </summary>
        public AssessmentToleranceLimit(int index, double lower, double upper)
        {
            Index = index;
            Lower = lower;
            Upper = upper;
        }

        public int Index { get; }
        public double Lower { get; }
        public double Upper { get; }
    }
}
