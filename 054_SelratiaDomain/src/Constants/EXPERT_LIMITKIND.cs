namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Kind of limit an expert key sets: tolerance and prohibitive limits are lower bounds (the
    /// prohibitive one on the TiO2 content), a generalized limit is an upper bound. Stored as an
    /// integer; 0 means no kind set.
    /// </summary>
    public enum EXPERT_LIMITKIND
    {
        TOLERANCE = 1,
        GENERALIZED = 2,
        PROHIBITIVE = 3,
        RANGE, FIX, FIXRANGE, // values the Cq exchange mappers convert
        SameMax100, SameMin0, Both,
    }
}
