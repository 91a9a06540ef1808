/*
 * Sets up the file download settings UI by loading its stylesheet from this assembly and then
 * mapping FileDownloadSettingsViewModel to FileDownloadSettingsView.
 */
using Selratia.Ui.Settings.UserSettings.FileDownloadSettings.ViewModels;
using Selratia.Ui.Settings.UserSettings.FileDownloadSettings.Views;
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.FileDownloadSettings.App;

public class FileDownloadSettingsViewModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadFiles();
        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        LoadCssFile(GetType().Assembly.GetName().Name ?? string.Empty, "Settings/UserSettings/FileDownloadSettings/style/fileDownloadSettings.css");
    }

    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<FileDownloadSettingsViewModel, FileDownloadSettingsView>();
    }
}
