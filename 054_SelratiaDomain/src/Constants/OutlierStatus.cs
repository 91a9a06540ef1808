/*
 * Outlier grades Good 0 to Bad 2; default value 0 is Good, not Undefined.
 */
namespace Selratia.Domain.Constants;

public enum OutlierStatus
{
    Undefined = -1,
    Good = 0,
    Borderline = 1,
    Bad = 2,
}
