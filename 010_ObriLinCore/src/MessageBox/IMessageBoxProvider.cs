/*
 * Declares access to a message box object, the button combinations it can show, the individual
 * button values, and a handler delegate that receives the one button chosen.
 */
namespace ObriLin.Core.MessageBox
{
    public interface IMessageBoxProvider {
        RamphastosMessageBox RamphastosMessageBox { get; }
    }

    public enum MessageBoxButtons {
        AbortRetryIgnore,
        Ok,
        OkCancel,
        RetryCancel,
        YesNo,
        YesNoCancel,
        YesPreselected,
    }

    public delegate void MessageBoxResultHandler(MessageBoxButton button);

    public enum MessageBoxButton {
        Abort,
        Ok,
        Cancel,
        Retry,
        Yes,
        No,
        Ignore,
        Help,
    }
}
