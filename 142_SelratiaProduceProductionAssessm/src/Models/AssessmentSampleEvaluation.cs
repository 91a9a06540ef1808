/*
 * Pairs a pass/fail result for a sample with the tolerance it was judged against and the value
 * that was judged.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentSampleEvaluation : IAssessmentSampleEvaluation
    {
        /// <summary>
        /// The three parts are stored without checks. A consistent result depends on the caller
        /// passing a value and tolerance that belong together.
        /// </summary>
        public AssessmentSampleEvaluation(IAssessmentPassedInfo passedInfo, IAssessmentTolerance assessmentTolerance, IAssessmentValue assessmentValue)
        {
            PassedInfo = passedInfo;
            AssessmentTolerance = assessmentTolerance;
            AssessmentValue = assessmentValue;
        }

        public IAssessmentPassedInfo PassedInfo { get; }
        public IAssessmentTolerance AssessmentTolerance { get; }
        public IAssessmentValue AssessmentValue { get; }
    }
}
