namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Explicit values so stored numbers keep their meaning.
    /// </summary>
    public enum AmountTypeEnum
    {
        Concentration = 0,
        Formulation = 1,
        HeavyInk = 2,
        PasteInk = 3,
        PrintReadyInk = 4,
        // used by the factories of 198_SelratiaBiz
        Adjusted,
        // used by 066_SelratiaComputation
        AmountQC, AmountPrd, AmountQcPrd,
        // used by 044_SelratiaComputationMatching
        Weight,
        // used by 132_SelratiaServices
        LATEX, NORMAL, PHLR, UV,
        DyeingArea, // used by 025_SelratiaProduceProductionAssessm
        // used by 149_SelratiaUI
        Percent, Sample, Scan,
        // The solids concentration that 025 and 197 read is the concentration.
        Solid = Concentration, // used by 025_SelratiaProduceProductionAssessm
        SampleAmount, // used by 159_Selratia
    }
}
