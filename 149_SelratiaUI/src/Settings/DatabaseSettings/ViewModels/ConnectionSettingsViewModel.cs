/*
 * Edits the proxy settings used for outgoing connections, in a dialog or a window. One settings
 * object is loaded from the repository in the constructor and reused. Before each connection test
 * and each save, the form values are copied back into it. Changing the proxy mode starts a
 * background test that drives the testing, tested and failed flags. Saving persists the object,
 * applies it as the default web proxy, and closes the window unless ModalDialog is set.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;
using System;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ToastModel;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels;

public class ConnectionSettingsViewModel : ColibriViewModel, IModalDialogViewModel
{
    private ProxySettingsEnum proxySettingsEnum;
    private ProxyCredentialsEnum proxyCredentialsEnum;
    private string username;
    private string password;
    private string proxy;
    private int port;
    /// <summary>
    /// Backs ModalDialog; when true, Save and Cancel leave closing the window to the host.
    /// </summary>
    private bool showButtons = false;
    private readonly IColibriLogger logger;
    private readonly IConnectionSettingsRepository connectionSettingsRepository;
    /// <summary>
    /// The single settings instance loaded from the repository; tests and saves mutate it in place.
    /// </summary>
    private readonly IConnectionSettings connectionSettings;
    private readonly IConnectionSettingsService connectionSettingsService;
    private bool connectionFailed;
    private bool connectionTested;
    private bool connectionTesting;

    public ConnectionSettingsViewModel(IColibriLogger logger, IConnectionSettingsRepository connectionSettingsRepository, IConnectionSettingsService connectionSettingsService)
    {
        this.logger = logger;
        this.connectionSettingsRepository = connectionSettingsRepository;
        this.connectionSettingsService = connectionSettingsService;

        connectionSettings = this.connectionSettingsRepository.LoadSettings();
        // The stored boolean maps to the two-value credentials enum, and SetConnectionSettings
        // maps it back.
        ProxyCredentialsEnum = connectionSettings.UseSystemCredentials ? ProxyCredentialsEnum.SystemCredentials : ProxyCredentialsEnum.ManualCredentials;
        Proxy = connectionSettings.Proxy;
        Port = connectionSettings.Port;
        Username = connectionSettings.UserName;
        Password = connectionSettings.Password;
        // Assigned last because its setter starts a connection test that copies every form field
        // into the settings object; the other fields must already hold the loaded values.
        ProxySettingsEnum = connectionSettings.ProxySettingsEnum;
    }

    public ProxySettingsEnum ProxySettingsEnum
    {
        get => proxySettingsEnum;

        set
        {
            SetValue(ref proxySettingsEnum, value);
            // Every change of proxy mode, including the initial assignment in the constructor,
            // starts a background connection test.
            CheckConnection();
        }
    }

    public ProxyCredentialsEnum ProxyCredentialsEnum
    {
        get => proxyCredentialsEnum; set => SetValue(ref proxyCredentialsEnum, value);
    }

    public string Username
    {
        get => username;
        set => SetValue(ref username, value);
    }

    public string Password
    {
        get => password;
        set => SetValue(ref password, value);
    }

    public string Proxy
    {
        get => proxy;
        set => SetValue(ref proxy, value);
    }

    public int Port
    {
        get => port;
        set => SetValue(ref port, value);
    }

    public bool ConnectionFailed
    {
        get => connectionFailed;
        set => SetValue(ref connectionFailed, value);
    }

    public bool ConnectionTested
    {
        get => connectionTested;
        set => SetValue(ref connectionTested, value);
    }

    public bool ConnectionTesting
    {
        get => connectionTesting;
        set => SetValue(ref connectionTesting, value);
    }

    public bool ModalDialog
    {
        get => showButtons;
        set => SetValue(ref showButtons, value);
    }

    /// <summary>
    /// Reports to the modal host that this view model always runs in modal mode.
    /// </summary>
    public bool ModalModeActive => true;

    [RamphastosCommand]
    public void SaveCommand()
    {
        Save();
    }

    [RamphastosCommand]
    public void CancelCommand()
    {
        Cancel();
    }

    /// <summary>
    /// Exceptions from the test are logged and shown as a permanent message instead of escaping,
    /// which matters for runs started from the proxy mode setter where nothing awaits the task.
    /// </summary>
    [RamphastosCommand]
    public async Task CheckConnectionCommand()
    {
        try
        {
            await CheckConnectionAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            logger.Error(ex);
            ShowMessage(LiteralsResx.ConnectionFailed, LiteralsResx.ERROR, ToastrTypeEnum.Permanent, ToastrMessageTypeEnum.ToastSuccess);
        }
    }

    private void CheckConnection()
    {
        // Runs the async test on the thread pool without waiting, so the property setter that
        // calls this returns at once; errors are logged and reported by the command.
        _ = Task.Run(CheckConnectionCommand);
    }

    /// <summary>
    /// The testing flag is true while the check runs. Afterwards failed holds the inverse of the
    /// result and tested becomes true, so a successful test leaves failed false and tested true.
    /// </summary>
    private async Task CheckConnectionAsync()
    {
        ConnectionTesting = true;
        // Copies the on-screen values first, so the check tests what is being edited rather than
        // what was last saved.
        SetConnectionSettings();
        bool connected = await connectionSettingsService.CheckConnectionSettingsAsync(connectionSettings);
        ConnectionFailed = !connected;
        ConnectionTested = true;
        ConnectionTesting = false;
    }

    private void SetConnectionSettings()
    {
        connectionSettings.UserName = Username;
        connectionSettings.Password = Password;
        connectionSettings.UseSystemCredentials = ProxyCredentialsEnum == ProxyCredentialsEnum.SystemCredentials;
        connectionSettings.ProxySettingsEnum = ProxySettingsEnum;
        connectionSettings.Proxy = Proxy;
        connectionSettings.Port = Port;
    }

    /// <summary>
    /// Returns true in every case that does not throw. The proxy is applied as default only after
    /// the settings are persisted.
    /// </summary>
    public bool Save()
    {
        SetConnectionSettings();
        connectionSettingsRepository.SaveSettings(connectionSettings);
        connectionSettingsService.SetDefaultWebProxy(connectionSettings);
        if (!ModalDialog) CloseWindow();
        return true;
    }

    private void CloseWindow()
    {
        // The close runs through CorrectDispatcher.Invoke rather than on the calling thread.
        SelratiaThreading.CorrectDispatcher.Invoke(() => WindowModel.Close());
    }

    /// <summary>
    /// Nothing is written to the repository. The in-memory settings object may still hold values
    /// copied during a connection test.
    /// </summary>
    public void Cancel()
    {
        if (!ModalDialog) CloseWindow();
    }
}
