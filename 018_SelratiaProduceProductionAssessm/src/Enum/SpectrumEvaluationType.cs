/*
 * Spectrum evaluation modes; values after D8Sce are implicit, running from Legacy00_D8 at 3 to
 * SPlus at 6.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum SpectrumEvaluationType
{
    Default = 0,
    D8Sci = 1,
    D8Sce = 2,
    Legacy00_D8,
    Legacy45_0,
    SMinus,
    SPlus,
}
