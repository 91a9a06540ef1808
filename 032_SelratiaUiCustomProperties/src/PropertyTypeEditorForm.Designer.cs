namespace Selratia.Ui.CustomProperties
{
    partial class PropertyTypeEditorForm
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
            this.labelControlId = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDefaultLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTableName = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDataType = new DevExpress.XtraEditors.LabelControl();
            this.labelControlMinValue = new DevExpress.XtraEditors.LabelControl();
            this.labelControlMaxValue = new DevExpress.XtraEditors.LabelControl();
            this.labelControlRegEx = new DevExpress.XtraEditors.LabelControl();
            this.labelControlSortOrder = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDefaultValue = new DevExpress.XtraEditors.LabelControl();
            this.checkEditMandatory = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditPrivate = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditDataType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEditId = new DevExpress.XtraEditors.TextEdit();
            this.textEditDefaultLabel = new DevExpress.XtraEditors.TextEdit();
            this.textEditMinValue = new DevExpress.XtraEditors.TextEdit();
            this.textEditMaxValue = new DevExpress.XtraEditors.TextEdit();
            this.textEditDefaultValue = new DevExpress.XtraEditors.TextEdit();
            this.textEditRegEx = new DevExpress.XtraEditors.TextEdit();
            this.textEditSortOrder = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlIdValue = new DevExpress.XtraEditors.LabelControl();
            this.checkedComboBoxEditTableName = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMandatory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPrivate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDataType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultLabel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRegEx.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSortOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditTableName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlId
            // 
            this.labelControlId.Location = new System.Drawing.Point(12, 12);
            this.labelControlId.Name = "labelControlId";
            this.labelControlId.Size = new System.Drawing.Size(15, 13);
            this.labelControlId.TabIndex = 0;
            this.labelControlId.Text = "ID:";
            // 
            // labelControlDefaultLabel
            // 
            this.labelControlDefaultLabel.Location = new System.Drawing.Point(237, 12);
            this.labelControlDefaultLabel.Name = "labelControlDefaultLabel";
            this.labelControlDefaultLabel.Size = new System.Drawing.Size(67, 13);
            this.labelControlDefaultLabel.TabIndex = 1;
            this.labelControlDefaultLabel.Text = "Default Label:";
            // 
            // labelControlTableName
            // 
            this.labelControlTableName.Location = new System.Drawing.Point(12, 42);
            this.labelControlTableName.Name = "labelControlTableName";
            this.labelControlTableName.Size = new System.Drawing.Size(60, 13);
            this.labelControlTableName.TabIndex = 2;
            this.labelControlTableName.Text = "Table Name:";
            // 
            // labelControlDataType
            // 
            this.labelControlDataType.Location = new System.Drawing.Point(237, 38);
            this.labelControlDataType.Name = "labelControlDataType";
            this.labelControlDataType.Size = new System.Drawing.Size(54, 13);
            this.labelControlDataType.TabIndex = 3;
            this.labelControlDataType.Text = "Data Type:";
            // 
            // labelControlMinValue
            // 
            this.labelControlMinValue.Location = new System.Drawing.Point(12, 64);
            this.labelControlMinValue.Name = "labelControlMinValue";
            this.labelControlMinValue.Size = new System.Drawing.Size(49, 13);
            this.labelControlMinValue.TabIndex = 4;
            this.labelControlMinValue.Text = "Min Value:";
            // 
            // labelControlMaxValue
            // 
            this.labelControlMaxValue.Location = new System.Drawing.Point(237, 64);
            this.labelControlMaxValue.Name = "labelControlMaxValue";
            this.labelControlMaxValue.Size = new System.Drawing.Size(53, 13);
            this.labelControlMaxValue.TabIndex = 5;
            this.labelControlMaxValue.Text = "Max Value:";
            // 
            // labelControlRegEx
            // 
            this.labelControlRegEx.Location = new System.Drawing.Point(12, 90);
            this.labelControlRegEx.Name = "labelControlRegEx";
            this.labelControlRegEx.Size = new System.Drawing.Size(35, 13);
            this.labelControlRegEx.TabIndex = 6;
            this.labelControlRegEx.Text = "RegEx:";
            // 
            // labelControlSortOrder
            // 
            this.labelControlSortOrder.Location = new System.Drawing.Point(237, 90);
            this.labelControlSortOrder.Name = "labelControlSortOrder";
            this.labelControlSortOrder.Size = new System.Drawing.Size(55, 13);
            this.labelControlSortOrder.TabIndex = 7;
            this.labelControlSortOrder.Text = "Sort Order:";
            // 
            // labelControlDefaultValue
            // 
            this.labelControlDefaultValue.Location = new System.Drawing.Point(12, 116);
            this.labelControlDefaultValue.Name = "labelControlDefaultValue";
            this.labelControlDefaultValue.Size = new System.Drawing.Size(68, 13);
            this.labelControlDefaultValue.TabIndex = 10;
            this.labelControlDefaultValue.Text = "Default Value:";
            // 
            // checkEditMandatory
            // 
            this.checkEditMandatory.Location = new System.Drawing.Point(326, 113);
            this.checkEditMandatory.Name = "checkEditMandatory";
            this.checkEditMandatory.Properties.Caption = "Mandatory";
            this.checkEditMandatory.Size = new System.Drawing.Size(75, 19);
            this.checkEditMandatory.TabIndex = 11;
            // 
            // checkEditPrivate
            // 
            this.checkEditPrivate.Location = new System.Drawing.Point(235, 113);
            this.checkEditPrivate.Name = "checkEditPrivate";
            this.checkEditPrivate.Properties.Caption = "Private";
            this.checkEditPrivate.Size = new System.Drawing.Size(75, 19);
            this.checkEditPrivate.TabIndex = 12;
            // 
            // comboBoxEditDataType
            // 
            this.comboBoxEditDataType.Location = new System.Drawing.Point(328, 35);
            this.comboBoxEditDataType.Name = "comboBoxEditDataType";
            this.comboBoxEditDataType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditDataType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditDataType.Size = new System.Drawing.Size(100, 20);
            this.comboBoxEditDataType.TabIndex = 13;
            // 
            // textEditId
            // 
            this.textEditId.Location = new System.Drawing.Point(104, 9);
            this.textEditId.Name = "textEditId";
            this.textEditId.Size = new System.Drawing.Size(100, 20);
            this.textEditId.TabIndex = 14;
            // 
            // textEditDefaultLabel
            // 
            this.textEditDefaultLabel.Location = new System.Drawing.Point(328, 9);
            this.textEditDefaultLabel.Name = "textEditDefaultLabel";
            this.textEditDefaultLabel.Size = new System.Drawing.Size(100, 20);
            this.textEditDefaultLabel.TabIndex = 15;
            // 
            // textEditMinValue
            // 
            this.textEditMinValue.Location = new System.Drawing.Point(104, 61);
            this.textEditMinValue.Name = "textEditMinValue";
            this.textEditMinValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.textEditMinValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEditMinValue.Size = new System.Drawing.Size(100, 20);
            this.textEditMinValue.TabIndex = 17;
            // 
            // textEditMaxValue
            // 
            this.textEditMaxValue.Location = new System.Drawing.Point(328, 61);
            this.textEditMaxValue.Name = "textEditMaxValue";
            this.textEditMaxValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.textEditMaxValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEditMaxValue.Size = new System.Drawing.Size(100, 20);
            this.textEditMaxValue.TabIndex = 18;
            // 
            // textEditDefaultValue
            // 
            this.textEditDefaultValue.Location = new System.Drawing.Point(104, 113);
            this.textEditDefaultValue.Name = "textEditDefaultValue";
            this.textEditDefaultValue.Size = new System.Drawing.Size(100, 20);
            this.textEditDefaultValue.TabIndex = 19;
            // 
            // textEditRegEx
            // 
            this.textEditRegEx.Location = new System.Drawing.Point(104, 87);
            this.textEditRegEx.Name = "textEditRegEx";
            this.textEditRegEx.Size = new System.Drawing.Size(100, 20);
            this.textEditRegEx.TabIndex = 20;
            // 
            // textEditSortOrder
            // 
            this.textEditSortOrder.Location = new System.Drawing.Point(328, 87);
            this.textEditSortOrder.Name = "textEditSortOrder";
            this.textEditSortOrder.Properties.Mask.EditMask = "\\d+";
            this.textEditSortOrder.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditSortOrder.Size = new System.Drawing.Size(100, 20);
            this.textEditSortOrder.TabIndex = 21;
            // 
            // simpleButtonOk
            // 
            this.simpleButtonOk.Location = new System.Drawing.Point(139, 139);
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOk.TabIndex = 22;
            this.simpleButtonOk.Text = "Ok";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Location = new System.Drawing.Point(220, 139);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 23;
            this.simpleButtonCancel.Text = "Cancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // labelControlIdValue
            // 
            this.labelControlIdValue.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControlIdValue.Location = new System.Drawing.Point(104, 12);
            this.labelControlIdValue.Name = "labelControlIdValue";
            this.labelControlIdValue.Size = new System.Drawing.Size(0, 13);
            this.labelControlIdValue.TabIndex = 24;
            this.labelControlIdValue.Visible = false;
            // 
            // checkedComboBoxEditTableName
            // 
            this.checkedComboBoxEditTableName.Location = new System.Drawing.Point(104, 35);
            this.checkedComboBoxEditTableName.Name = "checkedComboBoxEditTableName";
            this.checkedComboBoxEditTableName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.checkedComboBoxEditTableName.Size = new System.Drawing.Size(100, 20);
            this.checkedComboBoxEditTableName.TabIndex = 26;
            this.checkedComboBoxEditTableName.Popup += new System.EventHandler(this.checkedComboBoxEditTableName_Popup);
            this.checkedComboBoxEditTableName.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.checkedComboBoxEditTableName_CloseUp);
            // 
            // PropertyTypeEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(438, 172);
            this.Controls.Add(this.checkedComboBoxEditTableName);
            this.Controls.Add(this.labelControlIdValue);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.textEditSortOrder);
            this.Controls.Add(this.textEditRegEx);
            this.Controls.Add(this.textEditDefaultValue);
            this.Controls.Add(this.textEditMaxValue);
            this.Controls.Add(this.textEditMinValue);
            this.Controls.Add(this.textEditDefaultLabel);
            this.Controls.Add(this.textEditId);
            this.Controls.Add(this.comboBoxEditDataType);
            this.Controls.Add(this.checkEditPrivate);
            this.Controls.Add(this.checkEditMandatory);
            this.Controls.Add(this.labelControlDefaultValue);
            this.Controls.Add(this.labelControlSortOrder);
            this.Controls.Add(this.labelControlRegEx);
            this.Controls.Add(this.labelControlMaxValue);
            this.Controls.Add(this.labelControlMinValue);
            this.Controls.Add(this.labelControlDataType);
            this.Controls.Add(this.labelControlTableName);
            this.Controls.Add(this.labelControlDefaultLabel);
            this.Controls.Add(this.labelControlId);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(454, 211);
            this.MinimumSize = new System.Drawing.Size(454, 211);
            this.Name = "PropertyTypeEditorForm";
            this.Text = "Edit Property Type";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMandatory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPrivate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDataType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultLabel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRegEx.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSortOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditTableName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.LabelControl labelControlId;
        private DevExpress.XtraEditors.LabelControl labelControlDefaultLabel;
        private DevExpress.XtraEditors.LabelControl labelControlTableName;
        private DevExpress.XtraEditors.LabelControl labelControlDataType;
        private DevExpress.XtraEditors.LabelControl labelControlMinValue;
        private DevExpress.XtraEditors.LabelControl labelControlMaxValue;
        private DevExpress.XtraEditors.LabelControl labelControlRegEx;
        private DevExpress.XtraEditors.LabelControl labelControlSortOrder;
        private DevExpress.XtraEditors.LabelControl labelControlDefaultValue;
        private DevExpress.XtraEditors.CheckEdit checkEditMandatory;
        private DevExpress.XtraEditors.CheckEdit checkEditPrivate;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDataType;
        private DevExpress.XtraEditors.TextEdit textEditId;
        private DevExpress.XtraEditors.TextEdit textEditDefaultLabel;
        private DevExpress.XtraEditors.TextEdit textEditMinValue;
        private DevExpress.XtraEditors.TextEdit textEditMaxValue;
        private DevExpress.XtraEditors.TextEdit textEditDefaultValue;
        private DevExpress.XtraEditors.TextEdit textEditRegEx;
        private DevExpress.XtraEditors.TextEdit textEditSortOrder;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.LabelControl labelControlIdValue;
        private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditTableName;
    }
}
