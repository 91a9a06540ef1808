/*
 * Kinds of assessment group, with None as the zero default.
 */
namespace Selratia.Domain.Constants
{
    public enum AssessmentGroupTypeEnum
    {
        None,
        Shades,
        Recipes,
        ProductionAssessment,
        RealTime,
    }
}
