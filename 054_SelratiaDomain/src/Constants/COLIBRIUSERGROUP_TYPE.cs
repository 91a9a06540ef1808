/*
 * User group types, DEFAULT (0) and PARTNER (1).
 */
namespace Selratia.Domain.Constants
{
    public enum COLIBRIUSERGROUP_TYPE
    {
        DEFAULT = 0,
        PARTNER = 1,
    }
}
