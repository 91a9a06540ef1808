/*
 * Declares the message-box operations callers use: information and warning notices, fatal
 * exception reports, and yes/no, yes-all and cancel/rename questions that each return a
 * MessageBoxExResult holding the chosen button.
 */
using System;
using Selratia.Ui.Message.MessageBoxEx;

namespace Selratia.Ui.Message;

public interface IMessageBoxService
{
    void Information(string message);
    void Warning(string message);
    void FatalError(Exception exception);
    MessageBoxExResult YesAllYesNoQuestion(string question);
    MessageBoxExResult YesNoQuestion(string question);
    MessageBoxExResult YesNoQuestion(string question, params object[] placeholders);
    MessageBoxExResult CancelAllCancelRenameAllRenameQuestion(string message, string name);
    MessageBoxExResult CancelAllCancelRenameQuestion(string message, string name);
}
