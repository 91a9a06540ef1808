/*
 * Groups the properties, measurement and color preview of an assessment target.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentTarget : IAssessmentTarget
    {
        /// <summary>
        /// All three parts are stored as passed, and any of them may be null.
        /// </summary>
        public AssessmentTarget(IAssessmentTargetProperties properties, IAssessmentMeasurement measurement, IAssessmentColorPreview colorPreview)
        {
            Properties = properties;
            Measurement = measurement;
            ColorPreview = colorPreview;
        }

        public IAssessmentColorPreview ColorPreview { get; }
        public IAssessmentTargetProperties Properties { get; }
        public IAssessmentMeasurement Measurement { get; }
    }
}
