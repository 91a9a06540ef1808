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
    ColorantList, Qc,
    // The report templates whose images travel with a copied template
    FiguresOut, ProtocolOut, SingleSpectra,
    Constant, Log, DataLogger, // used by ReportStyleConfigurationControl
}
