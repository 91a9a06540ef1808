/*
 * Flag set where WHITE_BLACK is 3, the union of WHITE and BLACK.
 */
namespace Selratia.Domain.Constants;

[Flags]
public enum MEASURE_TYPE
{
    NONE = 0,
    WHITE = 1 << 0,
    BLACK = 1 << 1,
    WHITE_BLACK = WHITE | BLACK,
}
