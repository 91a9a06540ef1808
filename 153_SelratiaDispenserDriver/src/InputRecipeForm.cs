/*
 * Lets a user pick one ingredient code from a sorted list and type an amount for a manual
 * dispense. The caller sets DispenserIngredients and InputUnit before showing the dialog, then
 * reads Code and Amount afterwards. The dispense button closes the dialog with OK only when the
 * amount is nonzero and a code is chosen, and the close button cancels. The last code and amount
 * are kept in static fields and offered again the next time the list is filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Selratia.Controls.UI;
using Selratia.Biz.Datasets;

namespace Selratia.Dispenser.Driver
{
	public class InputRecipeForm : RootForm
	{
    /// <summary>
    /// Static, so these values carry over between dialog instances. They are stored on every
    /// dispense click, even when the input is then rejected.
    /// </summary>
    private static string lastUsedCode;
    private static string lastUsedAmount;

    private IContainer components;
    private DevExpress.XtraEditors.SimpleButton simpleButtonDispense;
    private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
    private System.Windows.Forms.GroupBox groupBox2;
    private DevExpress.XtraEditors.TextEdit textBoxAmount;
    private Label label1;
    private Label label2;
    private DevExpress.XtraEditors.ListBoxControl listBoxControlCode;
    private Label labelUnit;
    private Label label3;

		public InputRecipeForm()
		{
			InitializeComponent();
		}

		public string Code
		{
			get { return Convert.ToString(listBoxControlCode.SelectedValue); }
		}

		public double Amount
		{
			get
			{
				// Convert to liters
				try
				{
					// The text is parsed with the current culture and divided by 1000, so typing
					// 250 gives 0.25. Text that does not parse gives 0.0.
					return (Convert.ToDouble(textBoxAmount.Text) / 1000.0);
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
				// Retrieve ingredients for combobox, i.e. 'codes' from mapping
				foreach (DispenserDS.DispenserIngredientRow dispenserIngredientRow in value.Values)
				{
          listBoxControlCode.Items.Add(dispenserIngredientRow.Code);
				}

				// A remembered code is reselected only if it is still among the listed codes.
				if (lastUsedCode != null && listBoxControlCode.Items.Contains(lastUsedCode))
				{
					listBoxControlCode.SelectedValue = lastUsedCode;
				}

				if (lastUsedAmount != null)
				{
					textBoxAmount.EditValue = lastUsedAmount;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string InputUnit
		{
			set { this.labelUnit.Text = value; }
		}

    private void simpleButtonDispense_Click(object sender, EventArgs e)
    {
      this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

			lastUsedCode = Convert.ToString(listBoxControlCode.SelectedValue);
			lastUsedAmount = Convert.ToString(textBoxAmount.EditValue);

			if (Amount != 0 && Code.Length > 0)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}

      this.Cursor = System.Windows.Forms.Cursors.Default;
    }

		protected override void Dispose( bool disposing ) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputRecipeForm));
      this.simpleButtonDispense = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.labelUnit = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.listBoxControlCode = new DevExpress.XtraEditors.ListBoxControl();
      this.textBoxAmount = new DevExpress.XtraEditors.TextEdit();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.listBoxControlCode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxAmount.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // simpleButtonDispense
      // 
      resources.ApplyResources(this.simpleButtonDispense, "simpleButtonDispense");
      this.simpleButtonDispense.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.simpleButtonDispense.Appearance.Options.UseFont = true;
      this.simpleButtonDispense.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
      this.simpleButtonDispense.Name = "simpleButtonDispense";
      this.simpleButtonDispense.Click += new System.EventHandler(this.simpleButtonDispense_Click);
      // 
      // simpleButtonClose
      // 
      resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
      this.simpleButtonClose.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.simpleButtonClose.Appearance.Options.UseFont = true;
      this.simpleButtonClose.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
      this.simpleButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.simpleButtonClose.Name = "simpleButtonClose";
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.labelUnit);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.label2);
      this.groupBox2.Controls.Add(this.listBoxControlCode);
      this.groupBox2.Controls.Add(this.textBoxAmount);
      this.groupBox2.Controls.Add(this.label1);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // labelUnit
      // 
      resources.ApplyResources(this.labelUnit, "labelUnit");
      this.labelUnit.Name = "labelUnit";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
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
      this.textBoxAmount.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.textBoxAmount.Properties.Appearance.Options.UseFont = true;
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
      this.CancelButton = this.simpleButtonClose;
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.simpleButtonClose);
      this.Controls.Add(this.simpleButtonDispense);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "InputRecipeForm";
      this.groupBox2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.listBoxControlCode)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxAmount.Properties)).EndInit();
      this.ResumeLayout(false);

		}
	}
}
