/*
 * Groups the measurement of a substrate with its color preview.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentSubstrate : IAssessmentSubstrate
    {
        /// <summary>
        /// Both parts are stored without null checks.
        /// </summary>
        public AssessmentSubstrate(IAssessmentMeasurement measurement, IAssessmentColorPreview colorPreview)
        {
            Measurement = measurement;
            ColorPreview = colorPreview;
        }

        public IAssessmentColorPreview ColorPreview { get; }
        public IAssessmentMeasurement Measurement { get; }
    }
}
