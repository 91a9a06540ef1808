/*
 * Maps a WinForms DialogResult to the matching ButtonAnswerEnum value. Each of the seven handled
 * results maps one to one; for example DialogResult.OK becomes ButtonAnswerEnum.Ok. Any other
 * value, such as DialogResult.None, is not treated as an answer.
 */
using System;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.Ui.Forms.Dialogs
{
    public static class WindowsButtonAnswer
    {
        public static ButtonAnswerEnum Convert(System.Windows.Forms.DialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case System.Windows.Forms.DialogResult.Abort:
                {
                    return ButtonAnswerEnum.Abort;
                }
                case System.Windows.Forms.DialogResult.Cancel:
                {
                    return ButtonAnswerEnum.Cancel;
                }
                case System.Windows.Forms.DialogResult.Ignore:
                {
                    return ButtonAnswerEnum.Ignore;
                }
                case System.Windows.Forms.DialogResult.No:
                {
                    return ButtonAnswerEnum.No;
                }
                case System.Windows.Forms.DialogResult.OK:
                {
                    return ButtonAnswerEnum.Ok;
                }
                case System.Windows.Forms.DialogResult.Retry:
                {
                    return ButtonAnswerEnum.Retry;
                }
                case System.Windows.Forms.DialogResult.Yes:
                {
                    return ButtonAnswerEnum.Yes;
                }
                default:
                {
                    // Unmapped results throw an ArgumentException. Its message is the value's
                    // name, such as "None", and the parameter name is dialogResult.
                    throw new ArgumentException(dialogResult.ToString(), nameof(dialogResult));
                }
            }
        }
    }
}
