/*
 * Modal dialog through which DriverMaintenance collects one dispenser code and one amount. The
 * list is filled from the mapping's codes, and the entered amount is read back divided by 1000.
 * Dispense closes with OK only when both values are set. Close returns Cancel, and Maintenance
 * returns OK without checking anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;

namespace Selratia.Dispenser.Driver
{
	public class InputRecipeForm : RootForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private IContainer components;
		private DevExpress.XtraEditors.SimpleButton simpleButtonDispense;
		private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
		private DevExpress.XtraEditors.SimpleButton simpleButtonMaintenance;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private TextBox          textBoxAmount;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.ListBoxControl listBoxControlCode;

        public InputRecipeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public string Code
		{
			// The list control's current text; the dispense button requires it to be non-empty.
			get { return listBoxControlCode.Text; }
		}
		public double Amount
		{
			get
			{
				try
				{
					// Typed text is divided by 1000, so 250 gives 0.25. Text that fails to convert
					// yields 0, which the dispense button rejects and DriverMaintenance treats as
					// a request for the main window.
					return Convert.ToDouble(textBoxAmount.Text) / 1000.0;
				}
				catch
				{
					return 0.0;
				}
			}
		}
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDictionary<Guid, DispenserDS.DispenserIngredientRow> DispenserIngredients
		{
			set
			{
                // Adds one entry per mapped ingredient. The list sorts entries ascending, and
                // duplicate or empty codes are added as they are.
                foreach(DispenserDS.DispenserIngredientRow ingredientRow in value.Values)
                {
                    listBoxControlCode.Items.Add(ingredientRow.Code);
                }
			}
		}

		private void simpleButtonDispense_Click(object sender, EventArgs e)
		{
			// Otherwise the dialog stays open, so an OK from this button always carries a code and
			// a non-zero amount.
			if (Amount != 0.0 && Code != string.Empty)
			{
				this.DialogResult = DialogResult.OK;
				Close();
			}
		}

		#region " Windows Form Designer generated code "

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InputRecipeForm));
            this.simpleButtonDispense = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonMaintenance = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxControlCode = new DevExpress.XtraEditors.ListBoxControl();
            this.textBoxAmount = new System.Windows.Forms.TextBox();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlCode)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonDispense
            // 
            this.simpleButtonDispense.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.simpleButtonDispense.Appearance.Options.UseFont = true;
            this.simpleButtonDispense.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            resources.ApplyResources(this.simpleButtonDispense, "simpleButtonDispense");
            this.simpleButtonDispense.Name = "simpleButtonDispense";
            this.simpleButtonDispense.Click += new System.EventHandler(this.simpleButtonDispense_Click);
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.simpleButtonClose.Appearance.Options.UseFont = true;
            this.simpleButtonClose.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.simpleButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.Name = "simpleButtonClose";
            // 
            // simpleButtonMaintenance
            // 
            this.simpleButtonMaintenance.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.simpleButtonMaintenance.Appearance.Options.UseFont = true;
            this.simpleButtonMaintenance.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.simpleButtonMaintenance.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.simpleButtonMaintenance, "simpleButtonMaintenance");
            this.simpleButtonMaintenance.Name = "simpleButtonMaintenance";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.listBoxControlCode);
            this.groupBox2.Controls.Add(this.textBoxAmount);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.simpleButtonDispense);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // listBoxControlCode
            // 
            resources.ApplyResources(this.listBoxControlCode, "listBoxControlCode");
            this.listBoxControlCode.Name = "listBoxControlCode";
            this.listBoxControlCode.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            // 
            // textBoxAmount
            // 
            resources.ApplyResources(this.textBoxAmount, "textBoxAmount");
            this.textBoxAmount.Name = "textBoxAmount";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // InputRecipeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.simpleButtonMaintenance);
            this.Controls.Add(this.simpleButtonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputRecipeForm";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlCode)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
