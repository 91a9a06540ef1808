/*
 * The numbers match .NET's ServiceStartMode values, from Boot (0) to Disabled (4).
 */
namespace Selratia.Domain.Constants
{
    public enum ColibriServiceStartModeEnum
    {
        Automatic = 2,
        Boot = 0,
        Disabled = 4,
        Manual = 3,
        System = 1
    }
}
