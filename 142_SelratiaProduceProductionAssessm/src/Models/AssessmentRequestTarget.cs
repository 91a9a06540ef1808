/*
 * Carries the target of a request: its id, its spectra, the measurement condition and optional
 * contrast, opacity and 60-degree gloss values.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentRequestTarget : IAssessmentRequestTarget
    {
        public AssessmentRequestTarget(string id, double[][] spectra, IAssessmentFactsCondition condition, double? contrast, double? opacity, double? gloss60)
        {
            Id = id;
            Spectra = spectra;
            Condition = condition;
            Contrast = contrast;
            Opacity = opacity;
            Gloss60 = gloss60;
        }

        public string Id { get; }
        /// <summary>
        /// The jagged array is stored without a copy. AssessmentRequest.HasTargetSpectra inspects
        /// only its first row.
        /// </summary>
        public double[][] Spectra { get; }
        public IAssessmentFactsCondition Condition { get; }
        /// <summary>
        /// Each of these nullable values passes through unchanged, with no range check.
        /// </summary>
        public double? Contrast { get; }
        public double? Opacity { get; }
        public double? Gloss60 { get; }
    }
}
