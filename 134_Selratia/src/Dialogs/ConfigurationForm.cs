// used by ExternalQCDravavoConfigurationCommand
using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.ExternalExtensions;

namespace Selratia.Dialogs
{
    /// <summary>
    /// Edits the settings of one key/value configuration (e.g. an external QC connection): its keys
    /// with their values in a grid; OK saves them to the configuration's store, Cancel drops the
    /// edits.
    /// </summary>
    public class ConfigurationForm : Form
    {
        /// <summary>
        /// Both button handlers use this, and the grid is bound to its KeyValuePair table, so grid
        /// edits land in that table's rows.
        /// </summary>
        private readonly ColibriStatusKeyValueControllerBase configuration;
        private readonly DataGridView gridValues;

        public ConfigurationForm(ColibriStatusKeyValueControllerBase configuration)
        {
            this.configuration = configuration;

            Text = "Configuration";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 260);

            gridValues = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = configuration.KeyValuePair.KeyValuePair,
            };
            // Columns exist only after binding completes, so Key is made read-only here. The
            // Contains check skips a table that has no Key column.
            gridValues.DataBindingComplete += (s, e) =>
            {
                if (gridValues.Columns.Contains("Key"))
                {
                    gridValues.Columns["Key"].ReadOnly = true;
                }
            };

            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            // Both buttons are anchored right. 433 + 75 = 508 leaves 12 px of the 520-wide form,
            // and 352 + 75 = 427 leaves a 6 px gap between the buttons.
            var buttonOk = new Button { Text = "OK", Size = new Size(75, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(352, 8) };
            var buttonCancel = new Button { Text = "Cancel", Size = new Size(75, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(433, 8) };
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Click += ButtonCancel_Click;
            panelButtons.Controls.Add(buttonOk);
            panelButtons.Controls.Add(buttonCancel);

            // The grid is added before the panel so the panel docks first and the Fill grid takes
            // only the space above it.
            Controls.Add(gridValues);
            Controls.Add(panelButtons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // Commits a cell still being typed so that Save sees it. If Save throws, nothing after
            // it runs and the edits stay pending.
            gridValues.EndEdit();
            configuration.Save();
            configuration.KeyValuePair.AcceptChanges();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            gridValues.CancelEdit();
            // Reverts every row to its last accepted state, including cells already committed
            // before Cancel.
            configuration.KeyValuePair.RejectChanges();
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
