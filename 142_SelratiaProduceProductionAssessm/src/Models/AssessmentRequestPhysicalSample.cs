/*
 * Describes the physical sample of a request: an optional recipe, its thickness in millimetres,
 * and a flag for measuring over white only.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentRequestPhysicalSample : IAssessmentRequestPhysicalSample
    {
        public AssessmentRequestPhysicalSample(IAssessmentRecipeComponent[] optionalSampleRecipe, double sampleThicknessInMm, bool onlyOverWhiteMeasurement)
        {
            OptionalSampleRecipe = optionalSampleRecipe;
            SampleThicknessInMm = sampleThicknessInMm;
            OnlyOverWhiteMeasurement = onlyOverWhiteMeasurement;
        }

        /// <summary>
        /// The array is kept as the same reference the caller passed, with no copy and no null
        /// check. Edits to that array are visible here.
        /// </summary>
        public IAssessmentRecipeComponent[] OptionalSampleRecipe { get; }
        public double SampleThicknessInMm { get; }
        public bool OnlyOverWhiteMeasurement { get; }
    }
}
