using System.Drawing;
using System.Windows.Forms;

namespace Fun
{
    /// <summary>
    /// The window HelpCommand opens instead of the help file when Ctrl is held while Help is
    /// chosen: a small window of its own, shown modeless.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Fun";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 120);
            var label = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = ":-)",
                Font = new Font(FontFamily.GenericSansSerif, 28f),
            };
            Controls.Add(label);
        }
    }
}
