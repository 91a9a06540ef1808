/*
 * Modal dialog that edits the display settings of one can data row through an embedded
 * DisplayConfigurationControl. The caller assigns CanDataRow, which loads the row into the
 * control. OK validates the input, writes the control's values back into the row and closes with
 * DialogResult.OK. Cancel rolls back uncommitted changes on the row.
 */
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Dispenser.UI
{
    public class CanDefaultsForm : RootForm2
    {
        private System.ComponentModel.IContainer components = null;
        private DisplayConfigurationControl displayConfigurationControl;
        public DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;

        public CanDefaultsForm()
        {
            InitializeComponent();
            this.Icon = ImageLoader.Instance.GetTintingIcon();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public Biz.Datasets.TintingDS.CanDataRow CanDataRow
        {
            get
            {
                return this.displayConfigurationControl.CanDataRow;
            }
            set
            {
                // The row must be stored on the control before PropagateData, which fills the
                // editors from it.
                this.displayConfigurationControl.CanDataRow = value;
                this.displayConfigurationControl.PropagateData();
                this.Text = Literals.Instance["CAN_DEFAULT_CONFIGURATION"];
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // When validation fails the form stays open and the row is left untouched; the wait
            // cursor is reset either way.
            if (this.Validate())
            {
                displayConfigurationControl.CollectData();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            this.Cursor = Cursors.Default;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // RejectChanges reverts uncommitted edits on the row. The designer turns off
            // validation for this button, so it works even while an editor holds invalid input.
            CanDataRow.RejectChanges();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanDefaultsForm));
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.displayConfigurationControl = new Selratia.Dispenser.UI.DisplayConfigurationControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // displayConfigurationControl
            // 
            this.displayConfigurationControl.CanDataRow = null;
            resources.ApplyResources(this.displayConfigurationControl, "displayConfigurationControl");
            this.displayConfigurationControl.Name = "displayConfigurationControl";
            // 
            // CanDefaultsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.displayConfigurationControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CanDefaultsForm";
            this.ResumeLayout(false);
        }
    }
}
