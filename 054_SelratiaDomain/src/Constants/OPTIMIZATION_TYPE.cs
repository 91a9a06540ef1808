/*
 * Optimization choices; FROM_TEMPLATE is 9 and STANDARD follows as 10.
 */
namespace Selratia.Domain.Constants;

public enum OPTIMIZATION_TYPE
{
    DELTAE_AND_CONTRAST,
    DELTAE_ONLY,
    FROM_TEMPLATE = 9,
    STANDARD,
}
