using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.DBAdmin;

namespace Selratia.Database
{
    /// <summary>
    /// Shows the program's usage records (who used it when, from which machine) as the database
    /// administration's usage analyzer button opens it.
    /// </summary>
    public class ColibriUsageAnalyzerForm : Form
    {
        private readonly DataGridView gridUsage;

        public ColibriUsageAnalyzerForm()
        {
            Text = "Usage";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 450);

            gridUsage = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
            };
            var buttonClose = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(gridUsage);
            Controls.Add(buttonClose);
            AcceptButton = buttonClose;
            CancelButton = buttonClose;
            Load += OnLoad;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            var usage = ColibriUsage.GetColibriUsage();
            gridUsage.DataSource = usage.ColibriUsage;
        }
    }
}
