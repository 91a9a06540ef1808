namespace Selratia.Domain.Constants
{
    /// <summary>
    ///     Enumeration of all dosage units including <see cref="DOSAGE_UNIT_WITH_SHOTS.SHOT"/>.
    /// </summary>
    public enum DOSAGE_UNIT_WITH_SHOTS
    {
        /// <summary>
        /// The first eight values must stay identical to DOSAGE_UNIT.
        /// </summary>
        KG = 0,
        LITER = 1,
        GRAMM = 2,
        TON = 3,
        POUND = 4,
        GALLON = 5,
        MILLI_LITER = 6,
        FL_OZ = 7,
        /// <summary>
        /// Only this enum has SHOT; converting 8 to DOSAGE_UNIT gives no named unit.
        /// </summary>
        SHOT = 8,
        GRAIN_PER_POUND, GRAM_PER_100_GRAMS, GRAM_PER_KG, OUNCE_PER_100_OUNCES, POUNDS_PER_1000_POUNDS, Unit,
        PART, // A can formulated by parts; the tinting screen shows its total in kilograms
    }
}
