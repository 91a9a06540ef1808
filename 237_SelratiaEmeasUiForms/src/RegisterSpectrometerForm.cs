using Selratia.Emeas.Ui.Forms.Interfaces;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Microsoft.Extensions.Logging;

namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Provides a form for registering or configuring spectrometer devices, including selection of available spectrometer
/// drivers and status feedback to the user.
/// </summary>
/// <remarks>The RegisterSpectrometerForm enables users to select and register supported spectrometer devices,
/// as well as configure them.
/// UI feedback regarding status and available options is provided as the user interacts with the form. The form
/// internally manages asynchronous operations and disposes resources as needed. All string entries on this form are automatically translated using the Localization service, based on the user's
/// default language settings, without needing calls to localization methods.</remarks>
public class RegisterSpectrometerForm : Form
{
    private readonly ILogger<RegisterSpectrometerForm> logger;
    private readonly ISpectroDeviceService spectroDeviceService;
    private readonly CancellationTokenSource cancellationTokenGetDevices;
    private readonly IList<string> spectrometerDriverNames;

    private System.ComponentModel.IContainer? components = null;
    private GroupBox registerSpectrometerGroupBox;
    private GroupBox registerSpectrometerLabelGroupBox;
    private Label registerSpectrometerLabel;
    private Label statusLabel;
    private Button configureButton;
    private Button registerSpectrometerButton;
    private TextBox descriptionTextBox;
    private Label spectrometerLabel;
    private Label descriptionLabel;
    private ComboBox spectrometerComboBox;

    /// <summary>
    /// Initializes a new instance of the RegisterSpectrometerForm class, configuring it for use with the specified
    /// spectrometer device service and logger.
    /// </summary>
    /// <param name="aLogger">The logger used to record diagnostic information about form operations.</param>
    /// <param name="aSpectroDeviceService">The service responsible for managing spectrometer device registration and communication.</param>
    public RegisterSpectrometerForm(ILogger<RegisterSpectrometerForm> aLogger,
        ISpectroDeviceService aSpectroDeviceService)
    {
        logger = aLogger;
        spectroDeviceService = aSpectroDeviceService;
        cancellationTokenGetDevices = new CancellationTokenSource();
        // Driver names are read once at construction; UpdateUiElements reuses this list and does
        // not query the service again.
        spectrometerDriverNames = spectroDeviceService.GetAvailableSpectrometerDriverNames(CancellationToken.None);
        InitializeComponent();
        // This must run after InitializeComponent so the label sizes already reflect the
        // translated resource text.
        AdjustLayoutForLocalizedLabels();
    }

    private void AdjustLayoutForLocalizedLabels()
    {
        LocalizedLayoutHelper.PlaceAfterLabel(descriptionLabel, descriptionTextBox);
        LocalizedLayoutHelper.PlaceAfterLabel(spectrometerLabel, spectrometerComboBox);

        // Configure is widened before Register is placed after it, so the placement uses the final
        // right edge.
        LocalizedLayoutHelper.GrowToFitText(configureButton);
        LocalizedLayoutHelper.PlaceAfter(configureButton, registerSpectrometerButton);

        LocalizedLayoutHelper.GrowToFitText(registerSpectrometerButton);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Cancelling the token source aborts any registration still running when the form
            // closes.
            CancelAndDisposeCancellationTokenSource();
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    private void CancelAndDisposeCancellationTokenSource()
    {
        try
        {
            if (!cancellationTokenGetDevices.IsCancellationRequested)
            {
                cancellationTokenGetDevices.Cancel();
            }

            cancellationTokenGetDevices.Dispose();
        }
        catch (Exception e)
        {
            // Errors here are only logged so that cleanup continues with the components and the
            // base form.
            logger.LogError(e, "exception");
        }
    }

    /// <summary>
    /// Updates the translated values of UI elements.
    /// </summary>
    public void UpdateUiElements()
    {
        statusLabel.Text = string.Empty;
        descriptionTextBox.Text = string.Empty;
        // Clearing the description also disables the register button, because an empty description
        // cannot be registered.
        ManageEnableDisableRegisterButtonState();

        spectrometerComboBox.Items.Clear();
        // The list is rebuilt, so any earlier selection is lost and SelectedItem becomes null.
        spectrometerComboBox.Items.AddRange(spectrometerDriverNames.Cast<object>().ToArray());
    }

    /// <summary>
    /// Activates the given button.
    /// </summary>
    /// <param name="aButton">The button to activate.</param>
    private static void EnableButton(Button aButton)
    {
        aButton.Enabled = true;
        // The back color is set by hand because UseVisualStyleBackColor is off, so a disabled
        // button would otherwise look the same as an enabled one.
        aButton.BackColor = Color.Black;
    }

    /// <summary>
    /// Disables the given button.
    /// </summary>
    /// <param name="aButton">The button to disable.</param>
    private static void DisableButton(Button aButton)
    {
        aButton.Enabled = false;
        aButton.BackColor = Color.LightGray;
    }

    /// <summary>
    /// Enables or disables the registerSpectrometerButton based on the current text value of the descriptionTextBox.
    /// If the text is empty, the button is disabled to prevent invalid input.
    /// </summary>
    /// <remarks>This method should be called whenever the descriptionTextBox's content changes to ensure the
    /// UI reflects the correct input state. The button's enabled state helps guide the user to provide necessary
    /// input.</remarks>
    private void ManageEnableDisableRegisterButtonState()
    {
        if (descriptionTextBox.Text.Length > 0)
        {
            EnableButton(registerSpectrometerButton);
        }
        else
        {
            DisableButton(registerSpectrometerButton);
        }
    }

    /// <summary>
    /// Configures the selected spectrometer device and updates the status label with the configuration result.
    /// </summary>
    /// <remarks>The method invokes configuration logic for the selected spectrometer device and displays
    /// the outcome in the status label if the configuration succeeds.</remarks>
    /// <param name="sender">The source of the event, typically the button that triggered the configuration action.</param>
    /// <param name="e">The event data associated with the configuration action.</param>
    private void OnConfigureClick(object? sender, EventArgs e)
    {
        // With nothing selected, null is passed for the driver name. The status is updated only on
        // success, so a failure leaves the old text.
        var configuringResult = spectroDeviceService.ConfigureSpectrometer(spectrometerComboBox.SelectedItem as string,
            CancellationToken.None);
        if (configuringResult.Item1)
        {
            statusLabel.Text = configuringResult.Item2;
        }
    }

    /// <summary>
    /// Handles the registration of a spectrometer device in response to a user action, updating the UI with the result
    /// of the registration attempt.
    /// </summary>
    /// <remarks>This method should be invoked typically as an event handler for a UI control, such as a button
    /// click. It ensures that the spectrometer device is registered asynchronously, and updates both the user
    /// interface and relevant controls based on the operation's outcome. If the registration fails, the user is
    /// informed through the UI; exceptions are logged.</remarks>
    /// <param name="sender">The source of the event, typically the button that was clicked to initiate the registration.</param>
    /// <param name="e">The event data associated with the registration action.</param>
    private async void OnRegisterSpectrometerClick(object? sender, EventArgs e)
    {
        try
        {
            using var timeoutSource = new CancellationTokenSource(TimeSpan.FromMinutes(1));
            using var combinedSource =
                CancellationTokenSource.CreateLinkedTokenSource(cancellationTokenGetDevices.Token,
                    timeoutSource.Token);

            // ConfigureAwait(false) lets the code continue off the UI thread, which is why UI
            // updates go through CorrectDispatcher. Cancellation comes from either the form
            // closing or a one-minute timeout.
            var result = await spectroDeviceService.RegisterSpectrometerAsync(
                    spectrometerComboBox.SelectedItem as string, descriptionTextBox.Text, combinedSource.Token)
                .ConfigureAwait(false);
            if (result.Item1)
            {
                CorrectDispatcher.Invoke(() =>
                {
                    statusLabel.Text = result.Item2;
                    DisableButton(registerSpectrometerButton);
                    // Clearing the text fires TextChanged, which disables the register button
                    // again.
                    descriptionTextBox.Text = string.Empty;
                });
            }
            else
            {
                CorrectDispatcher.Invoke(() =>
                {
                    statusLabel.Text = result.Item2;
                });
            }
        }
        catch (Exception exception)
        {
            // A timeout or close ends here and is only logged; the status label is not changed.
            logger.LogError(exception, "Error");
        }
    }


    /// <summary>
    /// Handles the event that is raised when the text content of the device description textbox changes.
    /// </summary>
    /// <param name="sender">The source of the event, typically the control whose text has changed.</param>
    /// <param name="e">The event data associated with the text changed event.</param>
    private void OnDescriptionTextBoxTextChanged(object? sender, EventArgs e)
    {
        ManageEnableDisableRegisterButtonState();
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisterSpectrometerForm));
        registerSpectrometerGroupBox = new GroupBox();
        configureButton = new Button();
        registerSpectrometerButton = new Button();
        spectrometerComboBox = new ComboBox();
        descriptionTextBox = new TextBox();
        statusLabel = new Label();
        spectrometerLabel = new Label();
        descriptionLabel = new Label();
        registerSpectrometerLabelGroupBox = new GroupBox();
        registerSpectrometerLabel = new Label();
        registerSpectrometerGroupBox.SuspendLayout();
        registerSpectrometerLabelGroupBox.SuspendLayout();
        SuspendLayout();
        // 
        // registerSpectrometerGroupBox
        // 
        registerSpectrometerGroupBox.Controls.Add(configureButton);
        registerSpectrometerGroupBox.Controls.Add(registerSpectrometerButton);
        registerSpectrometerGroupBox.Controls.Add(spectrometerComboBox);
        registerSpectrometerGroupBox.Controls.Add(descriptionTextBox);
        registerSpectrometerGroupBox.Controls.Add(statusLabel);
        registerSpectrometerGroupBox.Controls.Add(spectrometerLabel);
        registerSpectrometerGroupBox.Controls.Add(descriptionLabel);
        registerSpectrometerGroupBox.Controls.Add(registerSpectrometerLabelGroupBox);
        resources.ApplyResources(registerSpectrometerGroupBox, "registerSpectrometerGroupBox");
        registerSpectrometerGroupBox.Name = "registerSpectrometerGroupBox";
        registerSpectrometerGroupBox.TabStop = false;
        // 
        // configureButton
        // 
        configureButton.BackColor = Color.Black;
        configureButton.ForeColor = Color.White;
        resources.ApplyResources(configureButton, "configureButton");
        configureButton.Name = "configureButton";
        configureButton.UseVisualStyleBackColor = false;
        configureButton.Click += OnConfigureClick;
        // 
        // registerSpectrometerButton
        // 
        registerSpectrometerButton.BackColor = Color.Black;
        registerSpectrometerButton.ForeColor = Color.White;
        resources.ApplyResources(registerSpectrometerButton, "registerSpectrometerButton");
        registerSpectrometerButton.Name = "registerSpectrometerButton";
        registerSpectrometerButton.UseVisualStyleBackColor = false;
        registerSpectrometerButton.Click += OnRegisterSpectrometerClick;
        // 
        // spectrometerComboBox
        // 
        spectrometerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        spectrometerComboBox.FormattingEnabled = true;
        resources.ApplyResources(spectrometerComboBox, "spectrometerComboBox");
        spectrometerComboBox.Name = "spectrometerComboBox";
        // 
        // descriptionTextBox
        // 
        descriptionTextBox.BorderStyle = BorderStyle.FixedSingle;
        resources.ApplyResources(descriptionTextBox, "descriptionTextBox");
        descriptionTextBox.Name = "descriptionTextBox";
        descriptionTextBox.TextChanged += OnDescriptionTextBoxTextChanged;
        // 
        // statusLabel
        // 
        resources.ApplyResources(statusLabel, "statusLabel");
        statusLabel.ForeColor = Color.Black;
        statusLabel.Name = "statusLabel";
        // 
        // spectrometerLabel
        // 
        resources.ApplyResources(spectrometerLabel, "spectrometerLabel");
        spectrometerLabel.Name = "spectrometerLabel";
        // 
        // descriptionLabel
        // 
        resources.ApplyResources(descriptionLabel, "descriptionLabel");
        descriptionLabel.Name = "descriptionLabel";
        // 
        // registerSpectrometerLabelGroupBox
        // 
        registerSpectrometerLabelGroupBox.Controls.Add(registerSpectrometerLabel);
        resources.ApplyResources(registerSpectrometerLabelGroupBox, "registerSpectrometerLabelGroupBox");
        registerSpectrometerLabelGroupBox.Name = "registerSpectrometerLabelGroupBox";
        registerSpectrometerLabelGroupBox.TabStop = false;
        // 
        // registerSpectrometerLabel
        // 
        resources.ApplyResources(registerSpectrometerLabel, "registerSpectrometerLabel");
        registerSpectrometerLabel.Name = "registerSpectrometerLabel";
        // 
        // RegisterSpectrometerForm
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = Color.White;
        Controls.Add(registerSpectrometerGroupBox);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RegisterSpectrometerForm";
        registerSpectrometerGroupBox.ResumeLayout(false);
        registerSpectrometerGroupBox.PerformLayout();
        registerSpectrometerLabelGroupBox.ResumeLayout(false);
        registerSpectrometerLabelGroupBox.PerformLayout();
        ResumeLayout(false);
    }
}
