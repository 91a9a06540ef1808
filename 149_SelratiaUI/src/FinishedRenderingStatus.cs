/*
 * Rendering outcome; Success is explicitly 0, so a default value reads as Success.
 */
namespace Selratia.Ui
{
    public enum FinishedRenderingStatus
    {
        Success = 0,
        Error
    }

}
