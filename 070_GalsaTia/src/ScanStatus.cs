namespace GalsaTia
{
    public enum ScanStatus
    {
        /// <summary>
        /// Only negative value; every non-error state is zero or above.
        /// </summary>
        ScanError = -1,
        Idle = 0,
        ReadyToScan = 1,
        ScanInProgress = 2,
        ScanComplete = 3,
        PaperInProgress = 4,
        PaperComplete = 5
    }
}
