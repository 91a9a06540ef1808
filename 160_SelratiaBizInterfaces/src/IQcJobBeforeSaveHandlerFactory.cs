namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// Provides a single point of access towards the existing before save handlers.
    /// Uses thread storage for accomplishing this, so no setup of before save handler should be executed in parallel threads.
    /// </summary>
    public interface IQcJobBeforeSaveHandlerFactory
    {
        /// <summary>
        /// Selects the QC Job before save handler.
        /// </summary>
        /// <returns>The IQcJobBeforeSaveHandler which derives the actuall handler from an internal flag.</returns>
        IQcJobBeforeSaveHandler GetCurrentQcJobBeforeSaveHandler();
    }
}
