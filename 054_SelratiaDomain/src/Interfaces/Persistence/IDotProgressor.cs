namespace Selratia.Domain.Interfaces.Persistence
{
    /// <summary>
    /// Provides DotString for progress bar loading indication.
    /// </summary>
    public interface IDotProgressor
    {
        /// <summary>
        /// counter picks how many dots the returned string shows for the current progress step.
        /// </summary>
        string GetProgressDotString(int counter);
    }
}
