/*
 * Icon kinds numbered one after another from None at zero.
 */
namespace Selratia.Ui.Message.MessageBoxEx;

public enum MessageBoxExIcon
{
    None = 0,
    Asterisk = 1,
    Error = 2,
    Exclamation = 3,
    Hand = 4,
    Information = 5,
    Question = 6,
    Stop = 7,
    Warning = 8
}
