/*
 * Pigment optimization modes 0 to 6; NONE is 5, while 0 is OPTIMIZATION.
 */
namespace Selratia.Domain.Constants;

public enum PIGMENT_OPTIMIZATION_MODE
{
    OPTIMIZATION,
    FIXED,
    OPTIMIZATION_WITHIN_LIMITS,
    TRY_TOLERATE,
    ABSOLUTE, NONE, RELATIVE,
}
