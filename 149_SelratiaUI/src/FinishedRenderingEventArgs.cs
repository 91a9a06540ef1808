/*
 * Event data carrying a rendering outcome, Success or Error, for the render events.
 */
namespace Selratia.Ui;

public class FinishedRenderingEventArgs: EventArgs
{
    public FinishedRenderingStatus Status { get;}

    public FinishedRenderingEventArgs(FinishedRenderingStatus status)
    {
        this.Status = status;
    }
}
