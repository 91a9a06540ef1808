/*
 * Shows a read-only rich-text disclaimer with accept and decline buttons and records which button
 * closed the form. Initialize loads the text into the box that the constructor creates through
 * InitializeComponent, and IsAccepted reports the choice.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace Selratia.Emeas.Ui.Forms;

public class DisclaimerForm : Form
{
    private readonly ILogger<DisclaimerForm> logger;
    /// <summary>
    /// Starts false, so closing the form any way other than Accept, e.g. from the title bar, reads
    /// as declined.
    /// </summary>
    private bool isAccepted;
    private IContainer components;
    private GroupBox disclaimerGroupBox;
    private GroupBox disclaimerLabelGroupBox;
    private Label disclaimerLabel;
    private Button acceptButton;
    private Button declineButton;
    private Panel buttonPanel;
    private RichTextBox DisclaimeRichTextBox;

    public DisclaimerForm(ILogger<DisclaimerForm> aLogger)
    {
        ArgumentNullException.ThrowIfNull(aLogger);
        logger = aLogger;
        InitializeComponent();
    }

    /// <summary>
    /// Expects the stream to hold RTF, since it is loaded as RichText into the read-only box.
    /// </summary>
    public void Initialize(Stream disclaimerStream)
    {
        DisclaimeRichTextBox.LoadFile(disclaimerStream, RichTextBoxStreamType.RichText);
    }

    public bool IsAccepted()
    {
        return isAccepted;
    }

    private void OnAcceptClick(object sender, EventArgs e)
    {
        logger.LogInformation("Accepted");
        isAccepted = true;
        Close();
    }

    private void OnDeclineClick(object sender, EventArgs e)
    {
        logger.LogInformation("Declined");
        isAccepted = false;
        Close();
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
        var componentResourceManager = new ComponentResourceManager(typeof(DisclaimerForm));
        disclaimerGroupBox = new GroupBox();
        DisclaimeRichTextBox = new RichTextBox();
        buttonPanel = new Panel();
        acceptButton = new Button();
        declineButton = new Button();
        disclaimerLabelGroupBox = new GroupBox();
        disclaimerLabel = new Label();
        disclaimerGroupBox.SuspendLayout();
        buttonPanel.SuspendLayout();
        disclaimerLabelGroupBox.SuspendLayout();
        SuspendLayout();

        componentResourceManager.ApplyResources(disclaimerGroupBox, "disclaimerGroupBox");
        disclaimerGroupBox.Controls.Add(DisclaimeRichTextBox);
        disclaimerGroupBox.Controls.Add(buttonPanel);
        disclaimerGroupBox.Name = "disclaimerGroupBox";
        disclaimerGroupBox.TabStop = false;

        componentResourceManager.ApplyResources(DisclaimeRichTextBox, "DisclaimeRichTextBox");
        DisclaimeRichTextBox.Name = "DisclaimeRichTextBox";
        DisclaimeRichTextBox.ReadOnly = true;

        buttonPanel.Controls.Add(acceptButton);
        buttonPanel.Controls.Add(declineButton);
        componentResourceManager.ApplyResources(buttonPanel, "buttonPanel");
        buttonPanel.Name = "buttonPanel";

        componentResourceManager.ApplyResources(acceptButton, "acceptButton");
        acceptButton.BackColor = System.Drawing.Color.Black;
        acceptButton.ForeColor = System.Drawing.Color.White;
        acceptButton.Name = "acceptButton";
        acceptButton.UseVisualStyleBackColor = false;
        acceptButton.Click += OnAcceptClick;

        componentResourceManager.ApplyResources(declineButton, "declineButton");
        declineButton.BackColor = System.Drawing.Color.Black;
        declineButton.ForeColor = System.Drawing.Color.White;
        declineButton.Name = "declineButton";
        declineButton.UseVisualStyleBackColor = false;
        declineButton.Click += OnDeclineClick;

        componentResourceManager.ApplyResources(disclaimerLabelGroupBox, "disclaimerLabelGroupBox");
        disclaimerLabelGroupBox.Controls.Add(disclaimerLabel);
        disclaimerLabelGroupBox.Name = "disclaimerLabelGroupBox";
        disclaimerLabelGroupBox.TabStop = false;

        componentResourceManager.ApplyResources(disclaimerLabel, "disclaimerLabel");
        disclaimerLabel.Name = "disclaimerLabel";

        componentResourceManager.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        Controls.Add(disclaimerGroupBox);
        Controls.Add(disclaimerLabelGroupBox);
        Name = "DisclaimerForm";
        disclaimerGroupBox.ResumeLayout(false);
        buttonPanel.ResumeLayout(false);
        disclaimerLabelGroupBox.ResumeLayout(false);
        disclaimerLabelGroupBox.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
