using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    /// <param name="Description">Clear textual description of the assessment type.</param>
    public record AssessmentTypeChoice(AssessmentTypeEnum Value, string Description, bool Selected);
}
