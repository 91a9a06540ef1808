using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Services;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    /// <summary>
    /// The licence registration dialog RegistrationCommand opens. The text the user enters is handed
    /// as it is to LicenseInstaller, which installs it only when it loads as a signed licence and
    /// validates for <see cref="LicenseType"/> (machine, black lists, version, type, expiry); anything
    /// else is refused and nothing is installed.
    /// </summary>
    public class RegistrationForm : Form
    {
        private readonly TextBox textKey;

        public RegistrationForm()
        {
            Text = LiteralsResx.Registration;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 300);

            var labelKey = new Label
            {
                Text = LiteralsResx.KEY,
                AutoSize = true,
                Location = new Point(12, 12),
            };
            textKey = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                AcceptsReturn = true,
                Location = new Point(12, 32),
                Size = new Size(456, 220),
            };
            var buttonOk = new Button
            {
                Text = LiteralsResx.OK,
                Location = new Point(312, 263),
                Size = new Size(75, 25),
            };
            buttonOk.Click += ButtonOk_Click;
            var buttonCancel = new Button
            {
                Text = LiteralsResx.CANCEL,
                DialogResult = DialogResult.Cancel,
                Location = new Point(393, 263),
                Size = new Size(75, 25),
            };
            Controls.Add(labelKey);
            Controls.Add(textKey);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The licence type the entered licence must validate for.
        /// </summary>
        public LicenseType LicenseType { get; set; }

        public IColibriVersionProvider ColibriVersion { get; set; }

        public IDeploymentTypeProvider DeploymentType { get; set; }

        /// <summary>
        /// The user interface type the desktop runs as; set by the caller, not needed for the check.
        /// </summary>
        public IColibriTypeProvider ColibriType { get; set; }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            string text = textKey.Text.Trim();
            if (text.Length == 0)
            {
                return;
            }

            bool installed;
            // LicenseInstaller reads a licence from a file, so the entered text goes through a
            // temporary file that is removed afterwards; the installer copies it only when valid.
            string tempFile = Path.GetTempFileName();
            try
            {
                File.WriteAllText(tempFile, text);
                var installer = new LicenseInstaller(
                    ColibriVersion,
                    DeploymentType,
                    ServiceLocator.ObjectFactory.Create<ISessionTypeProvider>(),
                    ServiceLocator.ObjectFactory.Create<IColibriLicensingHttpClient>());
                installed = installer.TryInstallLicense(tempFile, LicenseType);
            }
            finally
            {
                File.Delete(tempFile);
            }

            if (!installed)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.FAILED_LICENSE_INSTALLATION);
                return;
            }

            MessageBoxHelper.Instance.Information(LiteralsResx.SUCCESSFUL_LICENSE_INSTALLATION);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
