namespace Selratia.Domain.Constants
{
    /// <summary>
    /// How a formulation amount shown in units is rounded: Normal rounds the last unit to its
    /// number of decimals, RoundOffOnLastUnit rounds the last unit to the unit's round-off step.
    /// Stored as an integer in the formulation units.
    /// </summary>
    public enum FormulationUnitRoundingType
    {
        Normal = 0,
        RoundOffOnLastUnit = 1,
        WEIGH_VOLUME, AMOUNT // values the Cq exchange mappers convert
    }
}
