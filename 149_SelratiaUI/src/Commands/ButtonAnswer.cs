/*
 * Maps a MessageBoxButton to the ButtonAnswerEnum member of the same name for seven buttons. Any
 * other value, including new members added to MessageBoxButton later, throws.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Commands;

public static class ButtonAnswer
{
    public static ButtonAnswerEnum Convert(MessageBoxButton messageBoxButton)
    {
        switch (messageBoxButton)
        {
            case MessageBoxButton.Ok:
                return ButtonAnswerEnum.Ok;
            case MessageBoxButton.Yes:
                return ButtonAnswerEnum.Yes;
            case MessageBoxButton.No:
                return ButtonAnswerEnum.No;
            case MessageBoxButton.Cancel:
                return ButtonAnswerEnum.Cancel;
            case MessageBoxButton.Retry:
                return ButtonAnswerEnum.Retry;
            case MessageBoxButton.Abort:
                return ButtonAnswerEnum.Abort;
            case MessageBoxButton.Help:
                return ButtonAnswerEnum.Help;
            default:
                // The ArgumentException message is the button value's ToString text, and the
                // parameter name is attached, so the unmapped value shows in the error.
                throw new ArgumentException(messageBoxButton.ToString(), nameof(messageBoxButton));
        }
    }
}
