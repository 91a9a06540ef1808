/*
 * Shows a top-most dialog for an unhandled error and fills a read-only text box with a report for
 * support. The caller sets VersionProvider, LicenseManager and Exception after construction; the
 * report is built only when the form loads, so these must be set before it is shown, and any left
 * null simply drops its part of the report.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Localization;

namespace Selratia.Licensing.Ui.ConcreteImplementation
{
    /// <summary>
    /// Dialog for an error the program could not handle: the fatal-error text, and below it a report
    /// to copy for support: the program's version and release date, the licence in use (when one is
    /// found), and the exception with its stack trace.
    /// </summary>
    public class FatalErrorForm : Form
    {
        private readonly TextBox detailsTextBox;

        public FatalErrorForm()
        {
            Text = Literals.FATAL_ERROR_CAPTION;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 360);
            MinimizeBox = false;
            MaximizeBox = false;
            TopMost = true;

            var messageLabel = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(8), Text = Literals.FATAL_ERROR_TEXT };
            // WordWrap off with both scroll bars keeps long stack-trace lines whole.
            detailsTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            var okButton = new Button { Text = Literals.OK, DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            okButton.Location = new Point(buttonPanel.Width - okButton.Width - 8, 8);
            buttonPanel.Controls.Add(okButton);

            // Docking follows the reverse of the add order, so the label and the button panel
            // claim the top and bottom first and the Fill text box gets the space left between
            // them.
            Controls.Add(detailsTextBox);
            Controls.Add(buttonPanel);
            Controls.Add(messageLabel);
            AcceptButton = okButton;
            Load += (s, e) => detailsTextBox.Text = BuildReport();
        }

        public IColibriVersionProvider VersionProvider { get; set; }

        public ILicenseManager LicenseManager { get; set; }

        public Exception Exception { get; set; }

        private string BuildReport()
        {
            var report = new StringBuilder();
            if(VersionProvider != null)
            {
                report.AppendLine($"Version: {VersionProvider.SemVer} ({VersionProvider.ReleaseDateTimeUtc:u})");
            }
            if(LicenseManager != null && LicenseManager.TryGetLicense(out var license) && license != null)
            {
                report.AppendLine($"License: {license.LicenseId} {license.Company} ({license.LicenseStatus})");
            }
            if(Exception != null)
            {
                report.AppendLine();
                report.Append(Exception);
            }
            // Turning CRLF into LF first and then every LF into Environment.NewLine gives uniform
            // line breaks without doubling carriage returns: "a\r\nb\nc" becomes "a\nb\nc", then
            // "a\r\nb\r\nc" on Windows.
            return report.ToString().Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }
    }
}
