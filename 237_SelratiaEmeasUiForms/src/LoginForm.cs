#nullable enable
using Selratia.Emeas.Localization.Abstractions;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Microsoft.Extensions.Logging;

namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Represents event data for a login operation, indicating whether the user has successfully logged in.
/// </summary>
/// <param name="loggedIn">Indicates whether the user has been logged in. Set to <see langword="true"/> if the login was successful;
/// otherwise, <see langword="false"/>.</param>
public class LoginEventArgs(bool loggedIn)
{
    public bool LoggedIn { get; } = loggedIn;
}

/// <summary>
/// Represents a login form for handling user authentication.
/// </summary>
/// <remarks>
/// The LoginForm class provides a user interface for managing authentication via clipboard paste.
/// It exposes an event for successful login attempts and displays errors, allowing consuming
/// code to respond to authentication outcomes. The form supports localization and is typically used within a larger
/// application that manages user sessions.
/// </remarks>
public class LoginForm : Form
{
    /// <summary>
    /// The event is raised only on success and always carries true.
    /// </summary>
    public event LoginEventHandler? SuccessfullyLoggedIn;

    public delegate void LoginEventHandler(object? sender, LoginEventArgs e);

    private readonly ILogger<LoginForm> logger;
    private readonly Interfaces.IEmeasLoginHandler emeasLoginHandler;

    private System.ComponentModel.IContainer? components = null;
    private Label label1 = null!;
    private NoFocusButton pasteClipboardButton = null!;
    private Label loginResponseLabel = null!;

    /// <summary>
    /// Initializes a new instance of the LoginForm class with the specified logger and login handler.
    /// </summary>
    /// <param name="aLogger">The logger used for recording login activity and diagnostics.</param>
    /// <param name="anEmeasLoginHandler">The login handler that handles authentication operations for the form.</param>
    public LoginForm(ILogger<LoginForm> aLogger, Interfaces.IEmeasLoginHandler anEmeasLoginHandler)
    {
        logger = aLogger;
        emeasLoginHandler = anEmeasLoginHandler;
        InitializeComponent();
        pasteClipboardButton.Image = LocalImageLoader.GetEmbeddedImage("paste.png");
    }

    /// <summary>
    /// Updates the localized values of UI elements.
    /// </summary>
    public void UpdateUiElements()
    {
        // This clears the previous result text; the other labels take their text from the
        // resources.
        loginResponseLabel.Text = string.Empty;
    }


    /// <summary>
    /// Handles the click event of the paste clipboard button and performs a clipboard-based login operation.
    /// </summary>
    /// <remarks>
    /// This method attempts to log in using data from the clipboard, typically triggered by a user action.
    /// It is asynchronous and can be cancelled after 60 seconds by the internal CancellationTokenSource.
    /// Upon successful login, the SuccessfullyLoggedIn event is raised. In case of errors or cancellation,
    /// the corresponding error messages are displayed in the UI.
    /// </remarks>
    /// <param name="sender">The source of the event, typically the button that was clicked.</param>
    /// <param name="e">The event data associated with the click event.</param>
    private async void OnPasteClipboardClick(object? sender, EventArgs e)
    {
        // The one-minute timeout covers the whole clipboard login; after that the handler is
        // expected to return with the token cancelled.
        using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(1));
        var cancellationToken = cancellationTokenSource.Token;
        var (loggedIn, errorMessage) = await emeasLoginHandler.DoClipboardLoginAsync(cancellationToken);

        // An error message is shown even when loggedIn is also true, since the checks below are
        // independent.
        if (!string.IsNullOrWhiteSpace(errorMessage))
        {
            logger.LogError("{ErrorMessage}", errorMessage);
            CorrectDispatcher.Invoke(() =>
            {
                loginResponseLabel.Text = EmeasLiteralsResx.Error;
            });
        }

        // The comparison with true also copes with a nullable result from the handler.
        if (loggedIn == true)
        {
            SuccessfullyLoggedIn?.Invoke(this, new LoginEventArgs(true));
        }

        // Only a timeout leads to the cancelled message, and it may overwrite an error message set
        // above.
        if (!cancellationToken.IsCancellationRequested) return;


        logger.LogWarning("no clipboard entry.");
        CorrectDispatcher.Invoke(() =>
        {
            loginResponseLabel.Text = EmeasLiteralsResx.Cancelled;
        });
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
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
        label1 = new Label();
        pasteClipboardButton = new NoFocusButton();
        loginResponseLabel = new Label();
        SuspendLayout();
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // pasteClipboardButton
        // 
        pasteClipboardButton.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(pasteClipboardButton, "pasteClipboardButton");
        pasteClipboardButton.Name = "pasteClipboardButton";
        pasteClipboardButton.TabStop = false;
        pasteClipboardButton.UseVisualStyleBackColor = true;
        pasteClipboardButton.Click += OnPasteClipboardClick;
        // 
        // loginResponseLabel
        // 
        resources.ApplyResources(loginResponseLabel, "loginResponseLabel");
        loginResponseLabel.Name = "loginResponseLabel";
        // 
        // LoginForm
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = Color.White;
        Controls.Add(loginResponseLabel);
        Controls.Add(pasteClipboardButton);
        Controls.Add(label1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LoginForm";
        ResumeLayout(false);
        PerformLayout();
    }
}
