namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Traffic-light rating the expert system gives an ingredient or a recipe; OFF means the expert
    /// system did not rate it. Stored as an integer.
    /// </summary>
    public enum EXPERTSYSTEM_RATING
    {
        OFF = -1,
        GREEN = 0,
        YELLOW = 1,
        ORANGE = 2,
        RED = 3,
        UNDEFINED,
        COMPATIBLE,
    }
}
