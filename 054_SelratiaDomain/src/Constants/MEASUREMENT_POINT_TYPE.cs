/*
 * Point types: UNSPECIFIED is 0, MEASUREMENT_ZONE 2, and PATCH follows as 3.
 */
namespace Selratia.Domain.Constants;

public enum MEASUREMENT_POINT_TYPE
{
    UNSPECIFIED,
    MEASUREMENT_ZONE = 2,
    PATCH,
}
