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
        Adjusted,
        AmountQC, AmountPrd, AmountQcPrd,
        Weight,
        LATEX, NORMAL, PHLR, UV,
        DyeingArea,
        Percent, Sample, Scan,
        // The solids concentration that the production assessment client and the business layer
        // read is the concentration.
        Solid = Concentration,
        SampleAmount,
    }
}
