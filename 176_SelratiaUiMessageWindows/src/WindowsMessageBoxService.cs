/*
 * Implements IMessageBoxService by forwarding every call to the shared MessageBoxHelper.Instance
 * and returning the helper's MessageBoxExResult unchanged. The class keeps no state of its own, so
 * all dialog behaviour comes from that helper.
 */
using System;
using Selratia.Ui.Message;
using Selratia.Ui.Message.MessageBoxEx;

namespace Selratia.Ui.Message.Windows;

public class WindowsMessageBoxService : IMessageBoxService
{
    public void Information(string message)
    {
        MessageBoxHelper.Instance.Information(message);
    }

    public void Warning(string message)
    {
        MessageBoxHelper.Instance.Warning(message);
    }

    public void FatalError(Exception exception)
    {
        MessageBoxHelper.Instance.FatalError(exception);
    }

    public MessageBoxExResult YesAllYesNoQuestion(string question)
    {
        return MessageBoxHelper.Instance.YesAllYesNoQuestion(question);
    }

    /// <summary>
    /// Calls the helper's YesNoQuestionMessageBoxExResult method, so the answer comes back as a
    /// MessageBoxExResult like the other questions.
    /// </summary>
    public MessageBoxExResult YesNoQuestion(string question)
    {
        return MessageBoxHelper.Instance.YesNoQuestionMessageBoxExResult(question);
    }

    /// <summary>
    /// The placeholders array is handed to the helper as it is, with no formatting done here.
    /// </summary>
    public MessageBoxExResult YesNoQuestion(string question, params object[] placeholders)
    {
        return MessageBoxHelper.Instance.YesNoQuestionMessageBoxExResult(question, placeholders);
    }

    /// <summary>
    /// The message and the name go to the helper as separate arguments.
    /// </summary>
    public MessageBoxExResult CancelAllCancelRenameAllRenameQuestion(string message, string name)
    {
        return MessageBoxHelper.Instance.CancelAllCancelRenameAllRenameQuestion(message, name);
    }

    public MessageBoxExResult CancelAllCancelRenameQuestion(string message, string name)
    {
        return MessageBoxHelper.Instance.CancelAllCancelRenameQuestion(message, name);
    }
}
