/*
 * Three states for a progress bar step: still to do, done, or invalid.
 */
namespace Selratia.Ui.ProgressBar.Models
{
    public enum ProgressBarStepStatus
    {
        Todo,
        Done,
        Invalid
    }
}
