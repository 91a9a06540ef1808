/*
 * The numbers match .NET's ServiceControllerStatus, so they hold even though the members are
 * listed out of numeric order.
 */
namespace Selratia.Domain.Constants
{
    public enum ColibriServiceControllerStatusEnum
    {
        ContinuePending = 5,
        Paused = 7,
        PausePending = 6,
        Running = 4,
        StartPending = 2,
        Stopped = 1,
        StopPending = 3
    }
}
