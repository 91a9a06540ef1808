namespace Selratia.Domain.Constants
{
    public enum AssessmentGroupTypeEnum
    {
        None,
        Shades,
        Recipes,
        ProductionAssessment, // used by 025_SelratiaProduceProductionAssessm
        RealTime, // used by 025_SelratiaProduceProductionAssessm
    }
}
