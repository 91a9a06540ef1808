namespace Selratia.Domain.Constants;

public enum PIGMENT_OPTIMIZATION_MODE
{
    /// <summary>
    /// The default value is OPTIMIZATION.
    /// </summary>
    OPTIMIZATION,
    FIXED,
    OPTIMIZATION_WITHIN_LIMITS,
    // used by the factories of 198_SelratiaBiz
    TRY_TOLERATE,
    ABSOLUTE, NONE, RELATIVE, // used by 159_Selratia
}
