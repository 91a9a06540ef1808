using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
    /// <summary>
    /// The configuration window of the external QC connection Ixrano, opened modeless by
    /// ExternalQcIxranoConfigurationCommand. The program keeps no Ixrano settings, so the window
    /// only names the connection and closes.
    /// </summary>
    public class ExternalQcConfigurationIxrano : Form
    {
        public ExternalQcConfigurationIxrano()
        {
            Text = "External QC - Ixrano";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 110);

            var label = new Label
            {
                Text = "Ixrano",
                AutoSize = false,
                Location = new Point(12, 12),
                Size = new Size(336, 40),
                TextAlign = ContentAlignment.MiddleLeft,
            };
            var buttonClose = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Location = new Point(273, 72),
                Size = new Size(75, 25),
            };
            buttonClose.Click += (s, e) => Close();
            Controls.Add(label);
            Controls.Add(buttonClose);
            AcceptButton = buttonClose;
            CancelButton = buttonClose;
        }
    }
}
