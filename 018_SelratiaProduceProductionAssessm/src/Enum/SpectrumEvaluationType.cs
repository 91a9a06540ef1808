namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum SpectrumEvaluationType
{
    Default = 0,
    D8Sci = 1,
    D8Sce = 2,
    Legacy00_D8, // used by 025_SelratiaProduceProductionAssessm
    Legacy45_0, // used by 025_SelratiaProduceProductionAssessm
    SMinus, // used by 025_SelratiaProduceProductionAssessm
    SPlus, // used by 025_SelratiaProduceProductionAssessm
}
