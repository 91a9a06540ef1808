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
}
