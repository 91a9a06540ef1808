/*
 * Dialog for picking one dispenser ingredient code and typing its amount. Setting
 * DispenserIngredients fills the code list, which is sorted ascending, and restores the code and
 * amount from the previous dialog. The Dispense button closes the dialog with OK only when the
 * amount parses to a non-zero value and a code is selected. Otherwise the dialog stays open. The
 * caller then reads Code and Amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;

namespace Selratia.Dispenser.Driver
{
    /// <remarks>
    /// Input recipe form. Select an ingredient code and enter its amount.
    /// </remarks>
    public class InputRecipeForm : RootForm
    {
        /// <summary>
        /// Static, so every instance shares these values and they last between openings of the
        /// dialog for the life of the process.
        /// </summary>
        private static string lastUsedCode;
        private static string lastUsedAmount;

        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.SimpleButton simpleButtonDispense;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.GroupControl groupBox2;
        private DevExpress.XtraEditors.TextEdit textBoxAmount;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.ListBoxControl listBoxControlCode;
        private DevExpress.XtraEditors.LabelControl labelUnit;
        private DevExpress.XtraEditors.LabelControl label3;
        
        public InputRecipeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read this only after an OK result. Dispense gives OK only when a code is selected.
        /// </summary>
        public string Code => listBoxControlCode.SelectedValue.ToString();

        public double Amount
        {
            get
            {
                
                try
                {
                    // Divides the typed value by 1000, so "2500" gives 2.5. Text that cannot be
                    // converted gives 0, and the Dispense handler rejects 0.
                    return Convert.ToDouble(this.textBoxAmount.Text) / 1000d;
                }
                catch
                {
                    return 0.0d;
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDictionary<Guid, DispenserDS.DispenserIngredientRow> DispenserIngredients
        {
            set
            {
                foreach (DispenserDS.DispenserIngredientRow ingredient in value.Values)
                {
                    listBoxControlCode.Items.Add(ingredient.Code);
                }

                // The saved code is restored only if it is still in the newly filled list.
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
            set
            {
                labelUnit.Text = value;
            }
        }

        private void simpleButtonDispense_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Both values are saved before validation, so even input that is rejected is shown
            // again next time.
            lastUsedCode = this.listBoxControlCode.SelectedValue?.ToString();
            lastUsedAmount = this.textBoxAmount.EditValue?.ToString();
            // On invalid input the dialog stays open and only the cursor is reset.
            if (Amount != 0.0d && !string.IsNullOrEmpty(lastUsedCode))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Visual Studio .NET generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputRecipeForm));
            this.simpleButtonDispense = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.labelUnit = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxControlCode = new DevExpress.XtraEditors.ListBoxControl();
            this.textBoxAmount = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmount.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonDispense
            // 
            resources.ApplyResources(this.simpleButtonDispense, "simpleButtonDispense");
            this.simpleButtonDispense.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.simpleButtonDispense.Appearance.Options.UseFont = true;
            this.simpleButtonDispense.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.simpleButtonDispense.Name = "simpleButtonDispense";
            this.simpleButtonDispense.Click += new System.EventHandler(this.simpleButtonDispense_Click);
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.simpleButtonClose.Appearance.Options.UseFont = true;
            this.simpleButtonClose.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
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
        #endregion
    }
}
