/*
 * Lets the user choose how outgoing connections use a proxy (none, system, or a manual host and
 * port) and which credentials go with it. All of this edits one settings object that the
 * constructor loads from persistence. UpdateUiElements copies values from that object into the
 * controls, and SetConnectionSettings copies them back; both the connection check and OK call it
 * before using the object. The check runs asynchronously and sends its label updates back through
 * the dispatcher. OK persists the object, applies it as the default web proxy and closes the form.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Emeas.Ui.Forms.Interfaces;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Microsoft.Extensions.Logging;

namespace Selratia.Emeas.Ui.Forms;

public class ConnectionSettingsForm : Form
{
    private readonly ILogger<ConnectionSettingsForm> logger;
    private readonly IConnectionSettingsPersistenceForUi connectionSettingsPersistence;
    /// <summary>
    /// Loaded once and never replaced, so the controls are filled from it and written back into it,
    /// and the check and the save both use the same instance.
    /// </summary>
    private readonly IConnectionSettings connectionSettings;
    private readonly IConnectionSettingsService connectionSettingsService;
    private IContainer components;
    private GroupBox proxySettingsGroupBox;
    private GroupBox proxySettingsLabelGroupBox;
    private Label proxySettingsLabel;
    private RadioButton manualProxyConfigurationRadioButton;
    private RadioButton useSystemProxySettingsRadioButton;
    private RadioButton noProxyRadioButton;
    private Label connectionOkLabel;
    private Button checkConnectionButton;
    private Button okButton;
    private Button cancelButton;
    private Label connectionFailedLabel;
    private GroupBox proxyCredentialsGroupBox;
    private RadioButton manualCredentialRadioButton;
    private RadioButton useSystemCredentialsRadioButton;
    private GroupBox proxyCredentialsLabelGroupBox;
    private Label proxyCredentialsLabel;
    private TextBox portTextBox;
    private TextBox proxyTextBox;
    private Label portLabel;
    private Label proxyLabel;
    private TextBox userNameTextBox;
    private Label usernameLabel;
    private TextBox passwordTextBox;
    private Label passwordLabel;

    /// <summary>
    /// UpdateUiElements needs both the loaded settings and the created controls, so it runs last.
    /// Both result labels stay hidden until a check completes.
    /// </summary>
    public ConnectionSettingsForm(ILogger<ConnectionSettingsForm> aLogger,
        IConnectionSettingsPersistenceForUi aConnectionSettingsPersistence, IConnectionSettingsService aConnectionSettingsService)
    {
        logger = aLogger;
        connectionSettingsPersistence = aConnectionSettingsPersistence;
        connectionSettingsService = aConnectionSettingsService;
        connectionSettings = connectionSettingsPersistence.LoadSettings();
        InitializeComponent();
        AdjustLayoutForLocalizedLabels();
        connectionOkLabel.Hide();
        connectionFailedLabel.Hide();
        UpdateUiElements();
    }

    /// <summary>
    /// Also applies the loaded settings as the default web proxy before showing them. Each
    /// enable-state update runs after its radio buttons are set, so the manual-only fields follow
    /// the current selection.
    /// </summary>
    public void UpdateUiElements()
    {
        connectionSettingsService.SetDefaultWebProxy(connectionSettings);
        InitializeProxySettingsEnum(connectionSettings.ProxySettingsEnum);
        proxyTextBox.Text = connectionSettings.Proxy;
        portTextBox.Text = connectionSettings.Port.ToString();
        UpdateEnableStateOfManualProxyRelatedElements();
        InitializeProxyCredentialsEnum(connectionSettings.UseSystemCredentials);
        userNameTextBox.Text = connectionSettings.UserName;
        passwordTextBox.Text = connectionSettings.Password;
        UpdateEnableStateOfManualCredentialRelatedElements();
    }

    /// <summary>
    /// Needs the controls created and their localized texts applied by InitializeComponent, so the
    /// constructor calls it right after that; every spacing uses a 12 pixel gap.
    /// </summary>
    private void AdjustLayoutForLocalizedLabels()
    {
        LocalizedLayoutHelper.PlaceAfterLabel(proxyLabel, proxyTextBox, 12);
        LocalizedLayoutHelper.PlaceAfterLabel(portLabel, portTextBox, 12);
        LocalizedLayoutHelper.PlaceAfterLabel(usernameLabel, userNameTextBox, 12);
        LocalizedLayoutHelper.PlaceAfterLabel(passwordLabel, passwordTextBox, 12);
        LocalizedLayoutHelper.GrowToFitText(checkConnectionButton);
        LocalizedLayoutHelper.PlaceAfter(checkConnectionButton, okButton, 12);
        LocalizedLayoutHelper.GrowToFitText(okButton);
        LocalizedLayoutHelper.PlaceAfter(okButton, cancelButton, 12);
        LocalizedLayoutHelper.GrowToFitText(cancelButton);
        LocalizedLayoutHelper.EnsureFormFitsControl(this, cancelButton, 12);
    }

    /// <summary>
    /// Sets each radio button to whether it matches the value; a value matching none of the three
    /// leaves all of them unchecked.
    /// </summary>
    private void InitializeProxySettingsEnum(ProxySettingsEnum proxySettingsEnum)
    {
        noProxyRadioButton.Checked = proxySettingsEnum == ProxySettingsEnum.NoProxy;
        useSystemProxySettingsRadioButton.Checked = proxySettingsEnum == ProxySettingsEnum.SystemProxy;
        manualProxyConfigurationRadioButton.Checked = proxySettingsEnum == ProxySettingsEnum.ManualProxy;
    }

    private void UpdateEnableStateOfManualProxyRelatedElements()
    {
        proxyLabel.Enabled = manualProxyConfigurationRadioButton.Checked;
        proxyTextBox.Enabled = manualProxyConfigurationRadioButton.Checked;
        portLabel.Enabled = manualProxyConfigurationRadioButton.Checked;
        portTextBox.Enabled = manualProxyConfigurationRadioButton.Checked;
    }

    private void UpdateEnableStateOfManualCredentialRelatedElements()
    {
        usernameLabel.Enabled = manualCredentialRadioButton.Checked;
        userNameTextBox.Enabled = manualCredentialRadioButton.Checked;
        passwordLabel.Enabled = manualCredentialRadioButton.Checked;
        passwordTextBox.Enabled = manualCredentialRadioButton.Checked;
    }

    /// <summary>
    /// Falls through to ManualProxy whenever neither of the first two is checked, so a state with
    /// no button checked, e.g. after an unmatched value in InitializeProxySettingsEnum, reads back
    /// as manual.
    /// </summary>
    private ProxySettingsEnum GetSelectedProxySettings()
    {
        if (noProxyRadioButton.Checked)
        {
            return ProxySettingsEnum.NoProxy;
        }
        return useSystemProxySettingsRadioButton.Checked ? ProxySettingsEnum.SystemProxy : ProxySettingsEnum.ManualProxy;
    }

    /// <summary>
    /// One flag drives both buttons: true checks system credentials, false checks manual entry.
    /// </summary>
    private void InitializeProxyCredentialsEnum(bool useSystemCredentials)
    {
        useSystemCredentialsRadioButton.Checked = useSystemCredentials;
        manualCredentialRadioButton.Checked = !useSystemCredentials;
    }

    /// <summary>
    /// As an async void event handler, it must catch every failure itself. Any exception, including
    /// a port that fails to parse in SetConnectionSettings, is logged and shown through the failed
    /// label.
    /// </summary>
    private async void OnCheckConnectionClick(object sender, EventArgs e)
    {
        try
        {
            Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                connectionOkLabel.Visible = false;
                connectionFailedLabel.Visible = false;
            });
            SetConnectionSettings();
            // ConfigureAwait(false) lets the continuation run off the UI thread, which is why the
            // following label update goes through the dispatcher.
            var canConnect = await CheckConnectionAsync().ConfigureAwait(false);
            Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                connectionOkLabel.Visible = canConnect;
                connectionFailedLabel.Visible = !canConnect;
            });
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Exception");
            Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() => { connectionFailedLabel.Visible = true; });
        }
    }

    private async Task<bool> CheckConnectionAsync()
    {
        return await connectionSettingsService.CheckConnectionSettingsAsync(connectionSettings);
    }

    /// <summary>
    /// Copies every field from the controls into the shared settings object. The port parse throws
    /// FormatException for empty text, e.g. after the user deletes every digit, and
    /// OverflowException for a number beyond int range such as 99999999999; fields set before it
    /// are already changed by then.
    /// </summary>
    private void SetConnectionSettings()
    {
        connectionSettings.UserName = userNameTextBox.Text;
        connectionSettings.Password = passwordTextBox.Text;
        connectionSettings.UseSystemCredentials = useSystemCredentialsRadioButton.Checked;
        connectionSettings.ProxySettingsEnum = GetSelectedProxySettings();
        connectionSettings.Proxy = proxyTextBox.Text;
        connectionSettings.Port = int.Parse(portTextBox.Text);
    }

    /// <summary>
    /// The controls are read before persisting, and the proxy is applied from the same values
    /// before the form closes; an exception in the first step skips saving, applying and closing.
    /// </summary>
    private void Save()
    {
        SetConnectionSettings();
        connectionSettingsPersistence.SaveSettings(connectionSettings);
        connectionSettingsService.SetDefaultWebProxy(connectionSettings);
        Close();
    }

    /// <summary>
    /// Only parse failures from the port are caught here. The form stays open after they are logged
    /// so the user can correct the value, and other exceptions propagate.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e)
    {
        try
        {
            Save();
        }
        catch (Exception exception) when (exception is FormatException or OverflowException)
        {
            logger.LogError(exception, "Exception");
        }
    }

    /// <summary>
    /// Closes without writing to persistence or applying a proxy.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e)
    {
        Close();
    }

    private void OnManualProxyConfigurationCheckedChanged(object sender, EventArgs e)
    {
        UpdateEnableStateOfManualProxyRelatedElements();
    }

    /// <summary>
    /// Discards any typed character that is neither a digit nor a control key such as Backspace, so
    /// keystrokes alone keep the port box numeric.
    /// </summary>
    private void OnPortTextBoxKeyPress(object sender, KeyPressEventArgs e)
    {
        if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
        {
            e.Handled = true;
        }
    }

    private void OnManualCredentialCheckedChanged(object sender, EventArgs e)
    {
        UpdateEnableStateOfManualCredentialRelatedElements();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var componentResourceManager = new ComponentResourceManager(typeof(ConnectionSettingsForm));
        proxySettingsGroupBox = new GroupBox();
        portTextBox = new TextBox();
        proxyTextBox = new TextBox();
        portLabel = new Label();
        proxyLabel = new Label();
        manualProxyConfigurationRadioButton = new RadioButton();
        useSystemProxySettingsRadioButton = new RadioButton();
        noProxyRadioButton = new RadioButton();
        proxySettingsLabelGroupBox = new GroupBox();
        proxySettingsLabel = new Label();
        connectionOkLabel = new Label();
        checkConnectionButton = new Button();
        okButton = new Button();
        cancelButton = new Button();
        connectionFailedLabel = new Label();
        proxyCredentialsGroupBox = new GroupBox();
        passwordTextBox = new TextBox();
        passwordLabel = new Label();
        userNameTextBox = new TextBox();
        manualCredentialRadioButton = new RadioButton();
        usernameLabel = new Label();
        useSystemCredentialsRadioButton = new RadioButton();
        proxyCredentialsLabelGroupBox = new GroupBox();
        proxyCredentialsLabel = new Label();
        proxySettingsGroupBox.SuspendLayout();
        proxySettingsLabelGroupBox.SuspendLayout();
        proxyCredentialsGroupBox.SuspendLayout();
        proxyCredentialsLabelGroupBox.SuspendLayout();
        SuspendLayout();

        proxySettingsGroupBox.Controls.Add(portTextBox);
        proxySettingsGroupBox.Controls.Add(proxyTextBox);
        proxySettingsGroupBox.Controls.Add(portLabel);
        proxySettingsGroupBox.Controls.Add(proxyLabel);
        proxySettingsGroupBox.Controls.Add(manualProxyConfigurationRadioButton);
        proxySettingsGroupBox.Controls.Add(useSystemProxySettingsRadioButton);
        proxySettingsGroupBox.Controls.Add(noProxyRadioButton);
        proxySettingsGroupBox.Controls.Add(proxySettingsLabelGroupBox);
        componentResourceManager.ApplyResources(proxySettingsGroupBox, "proxySettingsGroupBox");
        proxySettingsGroupBox.Name = "proxySettingsGroupBox";
        proxySettingsGroupBox.TabStop = false;

        portTextBox.BorderStyle = BorderStyle.FixedSingle;
        componentResourceManager.ApplyResources(portTextBox, "portTextBox");
        portTextBox.Name = "portTextBox";
        portTextBox.KeyPress += OnPortTextBoxKeyPress;

        proxyTextBox.BorderStyle = BorderStyle.FixedSingle;
        componentResourceManager.ApplyResources(proxyTextBox, "proxyTextBox");
        proxyTextBox.Name = "proxyTextBox";

        componentResourceManager.ApplyResources(portLabel, "portLabel");
        portLabel.Name = "portLabel";

        componentResourceManager.ApplyResources(proxyLabel, "proxyLabel");
        proxyLabel.Name = "proxyLabel";

        componentResourceManager.ApplyResources(manualProxyConfigurationRadioButton, "manualProxyConfigurationRadioButton");
        manualProxyConfigurationRadioButton.Name = "manualProxyConfigurationRadioButton";
        manualProxyConfigurationRadioButton.TabStop = true;
        manualProxyConfigurationRadioButton.UseVisualStyleBackColor = true;
        manualProxyConfigurationRadioButton.CheckedChanged += OnManualProxyConfigurationCheckedChanged;

        componentResourceManager.ApplyResources(useSystemProxySettingsRadioButton, "useSystemProxySettingsRadioButton");
        useSystemProxySettingsRadioButton.Name = "useSystemProxySettingsRadioButton";
        useSystemProxySettingsRadioButton.TabStop = true;
        useSystemProxySettingsRadioButton.UseVisualStyleBackColor = true;

        componentResourceManager.ApplyResources(noProxyRadioButton, "noProxyRadioButton");
        noProxyRadioButton.Name = "noProxyRadioButton";
        noProxyRadioButton.TabStop = true;
        noProxyRadioButton.UseVisualStyleBackColor = true;

        proxySettingsLabelGroupBox.Controls.Add(proxySettingsLabel);
        componentResourceManager.ApplyResources(proxySettingsLabelGroupBox, "proxySettingsLabelGroupBox");
        proxySettingsLabelGroupBox.Name = "proxySettingsLabelGroupBox";
        proxySettingsLabelGroupBox.TabStop = false;

        componentResourceManager.ApplyResources(proxySettingsLabel, "proxySettingsLabel");
        proxySettingsLabel.Name = "proxySettingsLabel";

        componentResourceManager.ApplyResources(connectionOkLabel, "connectionOkLabel");
        connectionOkLabel.ForeColor = System.Drawing.Color.Green;
        connectionOkLabel.Name = "connectionOkLabel";

        checkConnectionButton.BackColor = System.Drawing.Color.Black;
        checkConnectionButton.ForeColor = System.Drawing.Color.White;
        componentResourceManager.ApplyResources(checkConnectionButton, "checkConnectionButton");
        checkConnectionButton.Name = "checkConnectionButton";
        checkConnectionButton.UseVisualStyleBackColor = false;
        checkConnectionButton.Click += OnCheckConnectionClick;

        okButton.BackColor = System.Drawing.Color.Black;
        okButton.ForeColor = System.Drawing.Color.White;
        componentResourceManager.ApplyResources(okButton, "okButton");
        okButton.Name = "okButton";
        okButton.UseVisualStyleBackColor = false;
        okButton.Click += OnOkClick;

        cancelButton.BackColor = System.Drawing.Color.Black;
        cancelButton.ForeColor = System.Drawing.Color.White;
        componentResourceManager.ApplyResources(cancelButton, "cancelButton");
        cancelButton.Name = "cancelButton";
        cancelButton.UseVisualStyleBackColor = false;
        cancelButton.Click += OnCancelClick;

        componentResourceManager.ApplyResources(connectionFailedLabel, "connectionFailedLabel");
        connectionFailedLabel.ForeColor = System.Drawing.Color.Red;
        connectionFailedLabel.Name = "connectionFailedLabel";
        connectionFailedLabel.UseCompatibleTextRendering = true;

        proxyCredentialsGroupBox.Controls.Add(passwordTextBox);
        proxyCredentialsGroupBox.Controls.Add(passwordLabel);
        proxyCredentialsGroupBox.Controls.Add(userNameTextBox);
        proxyCredentialsGroupBox.Controls.Add(manualCredentialRadioButton);
        proxyCredentialsGroupBox.Controls.Add(usernameLabel);
        proxyCredentialsGroupBox.Controls.Add(useSystemCredentialsRadioButton);
        proxyCredentialsGroupBox.Controls.Add(proxyCredentialsLabelGroupBox);
        componentResourceManager.ApplyResources(proxyCredentialsGroupBox, "proxyCredentialsGroupBox");
        proxyCredentialsGroupBox.Name = "proxyCredentialsGroupBox";
        proxyCredentialsGroupBox.TabStop = false;

        passwordTextBox.BorderStyle = BorderStyle.FixedSingle;
        componentResourceManager.ApplyResources(passwordTextBox, "passwordTextBox");
        passwordTextBox.Name = "passwordTextBox";

        componentResourceManager.ApplyResources(passwordLabel, "passwordLabel");
        passwordLabel.Name = "passwordLabel";

        userNameTextBox.BorderStyle = BorderStyle.FixedSingle;
        componentResourceManager.ApplyResources(userNameTextBox, "userNameTextBox");
        userNameTextBox.Name = "userNameTextBox";

        componentResourceManager.ApplyResources(manualCredentialRadioButton, "manualCredentialRadioButton");
        manualCredentialRadioButton.Name = "manualCredentialRadioButton";
        manualCredentialRadioButton.TabStop = true;
        manualCredentialRadioButton.UseVisualStyleBackColor = true;
        manualCredentialRadioButton.CheckedChanged += OnManualCredentialCheckedChanged;

        componentResourceManager.ApplyResources(usernameLabel, "usernameLabel");
        usernameLabel.Name = "usernameLabel";

        componentResourceManager.ApplyResources(useSystemCredentialsRadioButton, "useSystemCredentialsRadioButton");
        useSystemCredentialsRadioButton.Name = "useSystemCredentialsRadioButton";
        useSystemCredentialsRadioButton.TabStop = true;
        useSystemCredentialsRadioButton.UseVisualStyleBackColor = true;

        proxyCredentialsLabelGroupBox.Controls.Add(proxyCredentialsLabel);
        componentResourceManager.ApplyResources(proxyCredentialsLabelGroupBox, "proxyCredentialsLabelGroupBox");
        proxyCredentialsLabelGroupBox.Name = "proxyCredentialsLabelGroupBox";
        proxyCredentialsLabelGroupBox.TabStop = false;

        componentResourceManager.ApplyResources(proxyCredentialsLabel, "proxyCredentialsLabel");
        proxyCredentialsLabel.Name = "proxyCredentialsLabel";

        componentResourceManager.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        Controls.Add(proxyCredentialsGroupBox);
        Controls.Add(connectionFailedLabel);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        Controls.Add(checkConnectionButton);
        Controls.Add(connectionOkLabel);
        Controls.Add(proxySettingsGroupBox);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ConnectionSettingsForm";
        proxySettingsGroupBox.ResumeLayout(false);
        proxySettingsGroupBox.PerformLayout();
        proxySettingsLabelGroupBox.ResumeLayout(false);
        proxySettingsLabelGroupBox.PerformLayout();
        proxyCredentialsGroupBox.ResumeLayout(false);
        proxyCredentialsGroupBox.PerformLayout();
        proxyCredentialsLabelGroupBox.ResumeLayout(false);
        proxyCredentialsLabelGroupBox.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
