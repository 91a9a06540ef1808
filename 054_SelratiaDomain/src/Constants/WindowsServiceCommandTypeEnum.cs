/*
 * Lists the four Windows service commands: install, uninstall, start, stop.
 */
namespace Selratia.Domain.Constants
{
    public enum WindowsServiceCommandTypeEnum
    {
        Install,

        Uninstall,

        Start,

        Stop
    }
}
