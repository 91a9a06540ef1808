namespace DRADETEC
{
    /// <summary>
    /// CanStateNotSupported lets equipment report that presence cannot be sensed, distinct from
    /// CanAbsent.
    /// </summary>
    // [Guid("0241F19D-563F-4D74-DORRORO9-2720C8C5476E")] left off: not a valid GUID in the source, and only type-library export reads it.
    public enum TCanState : int
    {
        CanAbsent = 0,
        CanPresent = 1,
        CanStateNotSupported = 2
    }
}
