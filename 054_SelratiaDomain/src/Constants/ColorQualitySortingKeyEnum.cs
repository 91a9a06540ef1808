/*
 * Sorting keys with explicit values from 0 to 4, where None means no sort key.
 */
namespace Selratia.Domain.Constants
{
    public enum ColorQualitySortingKeyEnum
    {
        None = 0,
        Name = 1,
        Status = 2,
        UserName = 3,
        ModificationDate = 4,
    };
}
