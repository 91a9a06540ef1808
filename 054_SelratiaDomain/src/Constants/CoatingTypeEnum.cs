namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Undefined is 0, so it is the default.
    /// </summary>
    public enum CoatingTypeEnum
    {
        Undefined=0,
        Coated=1,
        Uncoated=2,
        THIN, BALANCED, THICK, // values the Cq exchange mappers convert
        // used by 044_SelratiaComputationMatching
        Ink,
        // used by 132_SelratiaServices
        Conventional, Wet,
        Any, // used by 025_SelratiaProduceProductionAssessm
        Solvent, // used by 025_SelratiaProduceProductionAssessm
        REFERENCE, // used by 197_Selratia
    }
}
