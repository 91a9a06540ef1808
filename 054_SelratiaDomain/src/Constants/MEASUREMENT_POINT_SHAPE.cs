/*
 * Measurement point shapes numbered 0 to 2, with UNSPECIFIED as default.
 */
namespace Selratia.Domain.Constants;

public enum MEASUREMENT_POINT_SHAPE
{
    UNSPECIFIED,
    RECTANGLE,
    ELLIPSIS
}
