/*
 * Lists every canister of the DRADETEC machine with its maintenance counters, read from the
 * driver's canister rows and its first configuration row. Each list item keeps the canister Id in
 * Tag, which ties a selected row back to its driver row. Marking maintenance edits those rows in
 * memory, persists them through SaveDriverState, rebuilds the list and then refreshes the
 * dispenser window. Driver and DispenserForm must be set before the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// Canister maintenance of the DRADETEC machine, from the driver's saved state: per canister the
    /// litres dispensed since its last maintenance, the total, the last maintenance and usage. A
    /// canister is due when its litres reach CanisterMaintenanceLitres or its next maintenance
    /// (last maintenance plus CanisterMaintenanceIntervallDays; now when none is recorded) has come;
    /// due canisters are shown red. "Maintenance done" records the selected canisters as maintained
    /// now, saves the state and refreshes the dispenser window.
    /// </summary>
    public class MaintenanceForm : RootForm
    {
        private Driver driver;
        private DispenserForm dispenserForm;

        private IContainer components = null;
        private ListView listViewCanisters;
        private ColumnHeader columnCanister;
        private ColumnHeader columnComponent;
        private ColumnHeader columnDispensedLiters;
        private ColumnHeader columnTotalDispensedLiters;
        private ColumnHeader columnLastMaintenance;
        private ColumnHeader columnNextMaintenance;
        private ColumnHeader columnLastUsage;
        private DevExpress.XtraEditors.SimpleButton buttonMaintenanceDone;
        private DevExpress.XtraEditors.SimpleButton buttonClose;

        public MaintenanceForm()
        {
            this.InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Driver Driver
        {
            get { return this.driver; }
            set { this.driver = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DispenserForm DispenserForm
        {
            get { return this.dispenserForm; }
            set { this.dispenserForm = value; }
        }

        private void MaintenanceForm_Load(object sender, EventArgs e)
        {
            this.FillCanisters();
        }

        private void FillCanisters()
        {
            // Only the first configuration row is read. The cast fails if the driver returns a
            // dataset of another type.
            var configurationRow = ((DispenserDRADETECDriverDS)this.driver.GetConfiguration()).Configuration[0];
            var dradetecDispenser = this.driver.DradetecDispenser;
            // BeginUpdate and EndUpdate stop the list from redrawing once per item while it is
            // rebuilt.
            this.listViewCanisters.BeginUpdate();
            // The list is cleared first because FillCanisters also runs after every "Maintenance
            // done".
            this.listViewCanisters.Items.Clear();
            for (int i = 0; i < dradetecDispenser.CanisterCount; i++)
            {
                var canister = dradetecDispenser.GetCanisterByIndex(i);
                var canisterRow = this.driver.GetCanisterRow(canister.Id);
                // DateTime.MinValue marks a canister never maintained; its next maintenance is set
                // to now, so it counts as due at once. Otherwise, a last maintenance on the 1st
                // with an interval of 30 days gives the 31st.
                var nextMaintenance = canisterRow.LastMaintenance == DateTime.MinValue
                    ? DateTime.Now
                    : canisterRow.LastMaintenance.AddDays(configurationRow.CanisterMaintenanceIntervallDays);
                // Either test alone makes a canister due. With a limit of 50 litres, 50.0
                // dispensed is already due, because the comparison is >=.
                bool due = canisterRow.DispensedLiters >= configurationRow.CanisterMaintenanceLitres
                           || DateTime.Now.CompareTo(nextMaintenance) >= 0;
                // The cell order must match the column order added in InitializeComponent, or
                // values land under the wrong headers.
                var item = new ListViewItem(new[]
                {
                    canister.Id,
                    canister.ComponentId,
                    canisterRow.DispensedLiters.ToString("0.###"),
                    canisterRow.TotalDispensedLiters.ToString("0.###"),
                    canisterRow.LastMaintenance == DateTime.MinValue ? "" : canisterRow.LastMaintenance.ToString("g"),
                    nextMaintenance.ToString("g"),
                    canisterRow.LastUsage == DateTime.MinValue ? "" : canisterRow.LastUsage.ToString("g")
                });
                // The Id, not the list position, identifies the canister when the user marks
                // maintenance.
                item.Tag = canister.Id;
                if (due)
                {
                    item.ForeColor = Color.Red;
                }
                this.listViewCanisters.Items.Add(item);
            }
            this.listViewCanisters.EndUpdate();
        }

        /// <summary>
        /// The litres since the last maintenance start again at 0; the total is kept.
        /// </summary>
        private void buttonMaintenanceDone_Click(object sender, EventArgs e)
        {
            // With nothing selected, no row changes, nothing is saved and neither window is
            // refreshed.
            if (this.listViewCanisters.SelectedItems.Count == 0)
            {
                return;
            }
            foreach (ListViewItem item in this.listViewCanisters.SelectedItems)
            {
                var canisterRow = this.driver.GetCanisterRow((string)item.Tag);
                // The new timestamp moves the next maintenance one interval ahead when the list is
                // rebuilt, so the row turns black unless the interval is zero or less.
                canisterRow.LastMaintenance = DateTime.Now;
                canisterRow.DispensedLiters = 0;
            }
            // Persists the edited rows. The list is then rebuilt to recompute due states, and
            // UpdateAll lets the dispenser window show the reset counters.
            this.driver.SaveDriverState();
            this.FillCanisters();
            this.dispenserForm.UpdateAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ListView allows multi-select by default, so several canisters can be marked in one
        /// click. HideSelection is false so the selection stays visible while the button has focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewCanisters = new ListView();
            this.columnCanister = new ColumnHeader();
            this.columnComponent = new ColumnHeader();
            this.columnDispensedLiters = new ColumnHeader();
            this.columnTotalDispensedLiters = new ColumnHeader();
            this.columnLastMaintenance = new ColumnHeader();
            this.columnNextMaintenance = new ColumnHeader();
            this.columnLastUsage = new ColumnHeader();
            this.buttonMaintenanceDone = new DevExpress.XtraEditors.SimpleButton();
            this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // listViewCanisters
            // 
            this.listViewCanisters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewCanisters.Columns.AddRange(new ColumnHeader[] {
            this.columnCanister,
            this.columnComponent,
            this.columnDispensedLiters,
            this.columnTotalDispensedLiters,
            this.columnLastMaintenance,
            this.columnNextMaintenance,
            this.columnLastUsage});
            this.listViewCanisters.FullRowSelect = true;
            this.listViewCanisters.HideSelection = false;
            this.listViewCanisters.Location = new Point(12, 12);
            this.listViewCanisters.Name = "listViewCanisters";
            this.listViewCanisters.Size = new Size(660, 300);
            this.listViewCanisters.TabIndex = 0;
            this.listViewCanisters.View = View.Details;
            this.columnCanister.Text = "Canister";
            this.columnCanister.Width = 70;
            this.columnComponent.Text = "Component";
            this.columnComponent.Width = 100;
            this.columnDispensedLiters.Text = "Litres since maintenance";
            this.columnDispensedLiters.Width = 90;
            this.columnTotalDispensedLiters.Text = "Total litres";
            this.columnTotalDispensedLiters.Width = 80;
            this.columnLastMaintenance.Text = "Last maintenance";
            this.columnLastMaintenance.Width = 110;
            this.columnNextMaintenance.Text = "Next maintenance";
            this.columnNextMaintenance.Width = 110;
            this.columnLastUsage.Text = "Last usage";
            this.columnLastUsage.Width = 95;
            // 
            // buttonMaintenanceDone
            // 
            this.buttonMaintenanceDone.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonMaintenanceDone.Location = new Point(436, 324);
            this.buttonMaintenanceDone.Name = "buttonMaintenanceDone";
            this.buttonMaintenanceDone.Size = new Size(150, 23);
            this.buttonMaintenanceDone.TabIndex = 1;
            this.buttonMaintenanceDone.Text = "Maintenance done";
            this.buttonMaintenanceDone.Click += new EventHandler(this.buttonMaintenanceDone_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(597, 324);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            // 
            // MaintenanceForm
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(684, 359);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonMaintenanceDone);
            this.Controls.Add(this.listViewCanisters);
            this.MinimizeBox = false;
            this.Name = "MaintenanceForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Canister maintenance";
            this.Load += new EventHandler(this.MaintenanceForm_Load);
            this.ResumeLayout(false);
        }
    }
}
