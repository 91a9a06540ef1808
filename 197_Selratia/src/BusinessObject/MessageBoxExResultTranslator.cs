using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Message.MessageBoxEx;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Turns the answer of a message box into the answer tuples the store methods take, so the
    /// same store code runs with a live dialog or with answers passed in by the caller.
    /// </summary>
    public static class MessageBoxExResultTranslator
    {
        public static OverrideSaveAnswerTuple ToSaveAnswerTranslator(this MessageBoxExResult result)
        {
            return new OverrideSaveAnswerTuple(result.Button.ToButtonAnswer(), result.SaveAnswer);
        }

        /// <summary>
        /// The rename dialogs offer Cancel and Rename; Rename is their first user-defined button and
        /// comes back as Yes, with the name the user typed.
        /// </summary>
        public static OverrideSaveAnswerRenameTuple ToSaveAnswerRenameTranslator(this MessageBoxExResult result)
        {
            return new OverrideSaveAnswerRenameTuple(result.Button.ToButtonAnswer(), result.SaveAnswer, result.Renamed ?? "");
        }

        /// <summary>
        /// The standard buttons carry the same name on both sides; a timeout and the other
        /// user-defined buttons answer None.
        /// </summary>
        public static ButtonAnswerEnum ToButtonAnswer(this MessageBoxExResult.ButtonEnum button)
        {
            switch (button)
            {
                case MessageBoxExResult.ButtonEnum.Ok:
                    return ButtonAnswerEnum.Ok;
                case MessageBoxExResult.ButtonEnum.Cancel:
                    return ButtonAnswerEnum.Cancel;
                case MessageBoxExResult.ButtonEnum.Yes:
                    return ButtonAnswerEnum.Yes;
                case MessageBoxExResult.ButtonEnum.No:
                    return ButtonAnswerEnum.No;
                case MessageBoxExResult.ButtonEnum.Abort:
                    return ButtonAnswerEnum.Abort;
                case MessageBoxExResult.ButtonEnum.Retry:
                    return ButtonAnswerEnum.Retry;
                case MessageBoxExResult.ButtonEnum.Ignore:
                    return ButtonAnswerEnum.Ignore;
                case MessageBoxExResult.ButtonEnum.UserDef1:
                    return ButtonAnswerEnum.Yes;
                default:
                    return ButtonAnswerEnum.None;
            }
        }
    }
}
