/*
 * Two indices, WHITE as 0 and BLACK as 1, both implicit.
 */
namespace Selratia.Domain.Constants;

public enum MEASURE_INDEX
{
    WHITE,
    BLACK,
}
