/*
 * Builds the list of user settings entries from four commands, leaving out disabled ones, and
 * reports whether any entry would exist.
 */
using System.Collections.Generic;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.UserSettings.Parent.Models;

namespace Selratia.Ui.Settings.UserSettings.Parent.Services;

public class UserSettingsUiService(
    UiSettingsCommand uiSettingsCommand,
    ColorQualityUserSettingsCommand colorQualityUserSettingsCommand,
    UserShortcutsSettingsCommand userShortcutsSettingsCommand,
    IWhiteLabelService whiteLabelService,
    FileDownloadSettingsCommand fileDownloadSettingsCommand)
{
    /// <summary>
    /// A new array is built on each access, and its order sets the order of the returned entries.
    /// </summary>
    private IUserSettingsCommand<ColibriViewModel>[] Commands =>
    [
        uiSettingsCommand,
        colorQualityUserSettingsCommand,
        userShortcutsSettingsCommand, 
        fileDownloadSettingsCommand
    ];

    public List<IUserSettingsUiModel> GetUserSettingsModels()
    {
        var userSettingsModels = new List<IUserSettingsUiModel>();
        foreach (var settingsCommand in Commands)
        {
            if(!settingsCommand.IsEnabled)
                continue;
            
            // The display name is whitened here, and the command itself is kept so the entry can
            // build its view model later.
            userSettingsModels.Add(new UserSettingsUiModel(whiteLabelService.Whiten(settingsCommand.DisplayName), settingsCommand.Identifier, settingsCommand));
        }
                
        return userSettingsModels;
    }

    /// <summary>
    /// Returns true as soon as one command is enabled; with all four disabled it is false, and
    /// GetUserSettingsModels returns an empty list.
    /// </summary>
    public bool AtLeastOneAllowed
    {
        get
        {
            foreach (var command in Commands)
            {
                if (command.IsEnabled)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
