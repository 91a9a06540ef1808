/*
 * Combinable measurement policy bits, each the previous one shifted left: 1, 2, 4, up to
 * MULTI_STANDARD_SAMPLES at 128; no member names zero.
 */
namespace Selratia.Domain.Constants;

[Flags]
public enum MEASURE_POLICY_TYPE
{
    MEASURE_STANDARD = 1,
    MEASURE_BLACK_WHITE = MEASURE_STANDARD << 1,
    ALLOW_EDIT_SAMPLES = MEASURE_BLACK_WHITE << 1,
    ALLOW_SWAP_STANDARD = ALLOW_EDIT_SAMPLES << 1,
    OMIT_POST_MEASURE_WINDOW = ALLOW_SWAP_STANDARD << 1,
    SEQUENTIAL_MODE = OMIT_POST_MEASURE_WINDOW << 1,
    JOB_BEFORE_STANDARD_LIMITS = SEQUENTIAL_MODE << 1,
    MULTI_STANDARD_SAMPLES = JOB_BEFORE_STANDARD_LIMITS << 1,
}
