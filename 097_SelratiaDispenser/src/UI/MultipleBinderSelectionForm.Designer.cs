namespace Selratia.Dispenser.UI
{
    partial class MultipleBinderSelectionForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControlPrefilledBinderAmounts = new DevExpress.XtraEditors.GroupControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlBinder = new DevExpress.XtraEditors.LabelControl();
            this.multipleBinderSelectionControl = new MultipleBinderSelectionControl();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPrefilledBinderAmounts)).BeginInit();
            this.groupControlPrefilledBinderAmounts.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControlPrefilledBinderAmounts
            // 
            this.groupControlPrefilledBinderAmounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupControlPrefilledBinderAmounts.Controls.Add(this.labelControl3);
            this.groupControlPrefilledBinderAmounts.Controls.Add(this.labelControl2);
            this.groupControlPrefilledBinderAmounts.Controls.Add(this.labelControl1);
            this.groupControlPrefilledBinderAmounts.Controls.Add(this.labelControlBinder);
            this.groupControlPrefilledBinderAmounts.Controls.Add(this.multipleBinderSelectionControl);
            this.groupControlPrefilledBinderAmounts.Location = new System.Drawing.Point(13, 13);
            this.groupControlPrefilledBinderAmounts.Name = "groupControlPrefilledBinderAmounts";
            this.groupControlPrefilledBinderAmounts.Size = new System.Drawing.Size(546, 151);
            this.groupControlPrefilledBinderAmounts.TabIndex = 1;
            this.groupControlPrefilledBinderAmounts.Text = "Binder Amounts";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(370, 24);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(42, 13);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "Capacity";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(263, 24);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(77, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Nominal Amount";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(158, 24);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(78, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Prefilled Amount";
            // 
            // labelControlBinder
            // 
            this.labelControlBinder.Location = new System.Drawing.Point(13, 24);
            this.labelControlBinder.Name = "labelControlBinder";
            this.labelControlBinder.Size = new System.Drawing.Size(60, 13);
            this.labelControlBinder.TabIndex = 1;
            this.labelControlBinder.Text = "Binder Name";
            // 
            // multipleBinderSelectionControl
            // 
            this.multipleBinderSelectionControl.BinderList = null;
            this.multipleBinderSelectionControl.CanDataBinderList = null;
            this.multipleBinderSelectionControl.FixedAmountOfBinders = -1;
            this.multipleBinderSelectionControl.Location = new System.Drawing.Point(9, 43);
            this.multipleBinderSelectionControl.MaxAmountOfCans = -1;
            this.multipleBinderSelectionControl.Name = "multipleBinderSelectionControl";
            this.multipleBinderSelectionControl.Size = new System.Drawing.Size(531, 28);
            this.multipleBinderSelectionControl.TabIndex = 0;
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.Location = new System.Drawing.Point(483, 170);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 2;
            this.simpleButtonCancel.Text = "Cancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.SimpleButtonCancelClick);
            // 
            // simpleButtonSave
            // 
            this.simpleButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonSave.Location = new System.Drawing.Point(402, 170);
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonSave.TabIndex = 3;
            this.simpleButtonSave.Text = "OK";
            this.simpleButtonSave.Click += new System.EventHandler(this.SimpleButtonSaveClick);
            // 
            // MultipleBinderSelectionForm
            // 
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 203);
            this.Controls.Add(this.simpleButtonSave);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.groupControlPrefilledBinderAmounts);
            this.MinimumSize = new System.Drawing.Size(586, 241);
            this.Name = "MultipleBinderSelectionForm";
            this.Text = "Multiple Binder Selection Form";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPrefilledBinderAmounts)).EndInit();
            this.groupControlPrefilledBinderAmounts.ResumeLayout(false);
            this.groupControlPrefilledBinderAmounts.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MultipleBinderSelectionControl multipleBinderSelectionControl;
        private DevExpress.XtraEditors.GroupControl groupControlPrefilledBinderAmounts;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControlBinder;
    }
}
