/*
 * Wraps one settings command as a named entry whose view model is created only when it is asked
 * for.
 */
using System;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Settings.UserSettings.Parent.Models;

public class UserSettingsUiModel(
    string displayName,
    string id,
    IUserSettingsCommand<ColibriViewModel> command)
    : IUserSettingsUiModel
{
    public string DisplayName => displayName;
    public string Id => id;

    public ColibriViewModel GetViewModel()
    {
        // The command runs again on every call, and a failed result becomes a plain Exception that
        // carries its message.
        var executionResult = command.Execute();
        if (!executionResult.Success)
        {
            throw new Exception(executionResult.Message);
        }

        return executionResult.Result!;
    }
}
