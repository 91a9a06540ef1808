/*
 * Describes a target by its optional thickness and contrast, its id and its custom properties.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentTargetProperties : IAssessmentTargetProperties
    {
        /// <summary>
        /// Thickness and contrast are nullable to allow missing values, and neither is
        /// range-checked.
        /// </summary>
        public AssessmentTargetProperties(double? thicknessInMm, double? targetContrast, string targetId, IReadOnlyCollection<IAssessmentCustomProperty> customProperties)
        {
            ThicknessInMm = thicknessInMm;
            TargetContrast = targetContrast;
            TargetId = targetId;
            // The custom properties are kept by reference and may be null. AssessmentRequest, by
            // contrast, replaces null with an empty list.
            CustomProperties = customProperties;
        }

        public double? ThicknessInMm { get; }
        public double? TargetContrast { get; }
        public string TargetId { get; }
        public IReadOnlyCollection<IAssessmentCustomProperty> CustomProperties { get; }
    }
}
