/*
 * Modal dialog that sets one canister's level. The caller must set Canister and DradetecDispenser
 * before showing it, because Load reads the canister and OK writes through the dispenser. OK sends
 * the entered value as the new absolute level and then closes with DialogResult.OK. Cancel closes
 * through its own DialogResult and sends nothing. Color goes straight into the swatch panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// Refilling one canister of the DRADETEC machine: shows the canister with its ingredient and
    /// colour and its current and maximum level; the user enters the level after filling (Full sets
    /// the maximum), and OK hands it to the machine. The caller refreshes its canisters on OK.
    /// </summary>
    public class FillCanisterForm : RootForm
    {
        private DRADETEC.Dispenser2 dradetecDispenser;
        /// <summary>
        /// Supplies the label texts, the spin range and the Full value; it is never written back to
        /// directly.
        /// </summary>
        private DRADETEC.Canister2 canister;

        private IContainer components = null;
        private DevExpress.XtraEditors.PanelControl panelColor;
        private DevExpress.XtraEditors.LabelControl labelCanister;
        private DevExpress.XtraEditors.LabelControl labelCurrentLevel;
        private DevExpress.XtraEditors.LabelControl labelNewLevel;
        private DevExpress.XtraEditors.SpinEdit spinEditNewLevel;
        private DevExpress.XtraEditors.SimpleButton buttonFull;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;

        public FillCanisterForm()
        {
            this.InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DRADETEC.Dispenser2 DradetecDispenser
        {
            set { this.dradetecDispenser = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.Domain.Constants.FORMULATION_TYPE FormulationType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DRADETEC.Canister2 Canister
        {
            get { return this.canister; }
            set { this.canister = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
        {
            get { return this.panelColor.BackColor; }
            set { this.panelColor.BackColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IngredientName { get; set; }

        /// <summary>
        /// The new level starts at the current one and can go from 0 up to the canister's maximum.
        /// </summary>
        private void FillCanisterForm_Load(object sender, EventArgs e)
        {
            // With Id "3" and ComponentId "W01" the label reads "3 W01"; a non-empty
            // IngredientName is appended after one more space.
            this.labelCanister.Text = string.IsNullOrEmpty(this.IngredientName)
                ? this.canister.Id + " " + this.canister.ComponentId
                : this.canister.Id + " " + this.canister.ComponentId + " " + this.IngredientName;
            this.labelCurrentLevel.Text = "Level: " + this.canister.CurrentLevel.ToString("0.###") + " / " + this.canister.MaximumLevel.ToString("0.###");
            // The range is set before the value, so the current level is assigned against this
            // canister's own limits.
            this.spinEditNewLevel.Properties.MinValue = 0;
            this.spinEditNewLevel.Properties.MaxValue = (decimal)this.canister.MaximumLevel;
            // SpinEdit works in decimal, so the machine's double levels are converted here and
            // converted back on OK.
            this.spinEditNewLevel.Value = (decimal)this.canister.CurrentLevel;
        }

        private void buttonFull_Click(object sender, EventArgs e)
        {
            // Only fills in the maximum; the user can still change it, and nothing reaches the
            // machine until OK.
            this.spinEditNewLevel.Value = (decimal)this.canister.MaximumLevel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The entered value replaces the canister's level outright; it is not added to the
            // current level.
            this.dradetecDispenser.SetCanisterLevel(this.canister.Id, (double)this.spinEditNewLevel.Value);
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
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
        /// Lays out the dialog and wires Full, OK and Load. Cancel needs no handler because its
        /// DialogResult closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelColor = new DevExpress.XtraEditors.PanelControl();
            this.labelCanister = new DevExpress.XtraEditors.LabelControl();
            this.labelCurrentLevel = new DevExpress.XtraEditors.LabelControl();
            this.labelNewLevel = new DevExpress.XtraEditors.LabelControl();
            this.spinEditNewLevel = new DevExpress.XtraEditors.SpinEdit();
            this.buttonFull = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // panelColor
            // 
            this.panelColor.Location = new Point(12, 12);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new Size(40, 40);
            this.panelColor.TabIndex = 0;
            // 
            // labelCanister
            // 
            this.labelCanister.Location = new Point(64, 14);
            this.labelCanister.Name = "labelCanister";
            this.labelCanister.Size = new Size(260, 13);
            this.labelCanister.TabIndex = 1;
            // 
            // labelCurrentLevel
            // 
            this.labelCurrentLevel.Location = new Point(64, 36);
            this.labelCurrentLevel.Name = "labelCurrentLevel";
            this.labelCurrentLevel.Size = new Size(260, 13);
            this.labelCurrentLevel.TabIndex = 2;
            // 
            // labelNewLevel
            // 
            this.labelNewLevel.Location = new Point(12, 71);
            this.labelNewLevel.Name = "labelNewLevel";
            this.labelNewLevel.Size = new Size(80, 13);
            this.labelNewLevel.TabIndex = 3;
            this.labelNewLevel.Text = "New level:";
            // 
            // spinEditNewLevel
            // 
            this.spinEditNewLevel.Location = new Point(98, 68);
            this.spinEditNewLevel.Name = "spinEditNewLevel";
            this.spinEditNewLevel.Size = new Size(140, 20);
            this.spinEditNewLevel.TabIndex = 4;
            // 
            // buttonFull
            // 
            this.buttonFull.Location = new Point(249, 66);
            this.buttonFull.Name = "buttonFull";
            this.buttonFull.Size = new Size(75, 23);
            this.buttonFull.TabIndex = 5;
            this.buttonFull.Text = "Full";
            this.buttonFull.Click += new EventHandler(this.buttonFull_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(168, 110);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 6;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(249, 110);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            // 
            // FillCanisterForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(336, 145);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonFull);
            this.Controls.Add(this.spinEditNewLevel);
            this.Controls.Add(this.labelNewLevel);
            this.Controls.Add(this.labelCurrentLevel);
            this.Controls.Add(this.labelCanister);
            this.Controls.Add(this.panelColor);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FillCanisterForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Fill canister";
            this.Load += new EventHandler(this.FillCanisterForm_Load);
            this.ResumeLayout(false);
        }
    }
}
