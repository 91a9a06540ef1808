namespace Selratia.Domain.Constants;

public enum MIN_MAX_UNIT
{
    /// <summary>
    /// The member order sets the numeric values; Solids is 0.
    /// </summary>
    Solids,
    Weight_Absolute,
    Volume_Absolute,
    Weight_Percent,
    Volume_Percent,
    NONE, PARTS, GRAMS, PERCENTAGE, COST // values the Cq exchange mappers convert
}
