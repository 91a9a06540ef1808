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
        PaperComplete = 5,
        // Scan states of the older scan API whose native codes are not in the tree
        MSC_SCAN_PAUSED = 6,
        MSC_SCAN_UNDEFINED = 7
    }
}
