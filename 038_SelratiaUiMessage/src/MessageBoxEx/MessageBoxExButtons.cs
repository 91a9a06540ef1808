/*
 * Button choices with power-of-two values, except Ok, which is zero.
 */
namespace Selratia.Ui.Message.MessageBoxEx;

public enum MessageBoxExButtons
{
    Ok = 0,
    Cancel = 1,
    Yes = 2,
    No = 4,
    Abort = 8,
    Retry = 16,
    Ignore = 32
}
