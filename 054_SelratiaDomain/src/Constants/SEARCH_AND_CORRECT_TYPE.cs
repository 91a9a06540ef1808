/*
 * Short-based codes; AUTO_CORRECTED 6 equals ORIGINAL 2 combined with REFERENCE_COLOR 4.
 */
namespace Selratia.Domain.Constants;

public enum SEARCH_AND_CORRECT_TYPE : short
{
    NONE = 0,
    ORIGINAL = 1 << 1,
    REFERENCE_COLOR = 1 << 2,
    AUTO_CORRECTED = 6,
    PHYSICAL_SAMPLE = 1 << 3,
    COPY = 1 << 4,
}
