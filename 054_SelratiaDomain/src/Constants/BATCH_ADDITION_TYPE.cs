/*
 * Batch addition types. The first four values are explicit (0 to 3), and the rest continue
 * implicitly. NONE is therefore 4, not 0, and METERED is 16. Inserting a member shifts every later
 * number.
 */
namespace Selratia.Domain.Constants
{
    public enum BATCH_ADDITION_TYPE
    {
        NO_LIMIT = 0,
        LIMIT_PERCENT = 1,
        TO_FORMULATION = 2,
        LIMIT_DELTA_E = 3,
        NONE, ABSOLUTE, PERCENTAGE, WITH_COMPUTATION, // values the Cq exchange mappers convert
        OLD_NEW_COLORANT,
        FLEXIBLE_BATCH_AMOUNT, BATCH_AMOUNT_CORRECTION, COLORS_ONLY_CORRECTION, TARGET_AMOUNT_CORRECTION,
        BY_PREDICTION,
        THEORY_VS_PHYSICAL,
        AMOUNT,
        METERED,
    }
}
