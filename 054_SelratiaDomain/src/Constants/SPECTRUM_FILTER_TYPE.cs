/*
 * Filter codes include negatives; NO_FILTER is 0, so it is the default.
 */
namespace Selratia.Domain.Constants;

public enum SPECTRUM_FILTER_TYPE
{
    UV_CUTOFF = 400,
    POL = -2,
    D65 = -5,
    NO_FILTER = 0
}
