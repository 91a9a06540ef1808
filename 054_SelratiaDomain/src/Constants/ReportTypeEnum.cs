namespace Selratia.Domain.Constants;

public enum ReportTypeEnum
{
    /// <summary>
    /// JobReport is 0.
    /// </summary>
    JobReport,
    AdvancedJobReport,
    StandardReport,
    RecipeReport,
    AdvancedStandardReport,
    AdvancedRecipeReport,
    // used by 149_SelratiaUI
    ColorantList, Qc,
    // used by 203_Selratia: the report templates whose images travel with a copied template
    FiguresOut, ProtocolOut, SingleSpectra,
    Constant, Log, DataLogger, // used by 159_Selratia (ReportStyleConfigurationControl)
}
