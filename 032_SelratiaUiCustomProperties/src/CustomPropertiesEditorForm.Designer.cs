namespace Selratia.Ui.CustomProperties
{
    partial class CustomPropertiesEditorForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControlPropertyTableName;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTableName;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private Selratia.Ui.CustomProperties.CustomPropertyTypesControl customPropertyTypesControl;
        private Selratia.Ui.CustomProperties.CustomPropertyEnumerationControl customPropertyEnumerationControl;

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
            Selratia.BusinessObject.PropertiesBO propertiesBO1 = new Selratia.BusinessObject.PropertiesBO();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertiesEditorForm));
            this.labelControlPropertyTableName = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditTableName = new DevExpress.XtraEditors.ComboBoxEdit();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.customPropertyTypesControl = new Selratia.Ui.CustomProperties.CustomPropertyTypesControl();
            this.customPropertyEnumerationControl = new Selratia.Ui.CustomProperties.CustomPropertyEnumerationControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTableName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelControlPropertyTableName
            // 
            this.labelControlPropertyTableName.Location = new System.Drawing.Point(12, 15);
            this.labelControlPropertyTableName.Name = "labelControlPropertyTableName";
            this.labelControlPropertyTableName.Size = new System.Drawing.Size(60, 13);
            this.labelControlPropertyTableName.TabIndex = 1;
            this.labelControlPropertyTableName.Text = "Table Name:";
            // 
            // comboBoxEditTableName
            // 
            this.comboBoxEditTableName.EditValue = "CanData";
            this.comboBoxEditTableName.Location = new System.Drawing.Point(89, 12);
            this.comboBoxEditTableName.Name = "comboBoxEditTableName";
            this.comboBoxEditTableName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxEditTableName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditTableName.Size = new System.Drawing.Size(138, 20);
            this.comboBoxEditTableName.TabIndex = 3;
            this.comboBoxEditTableName.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditTableName_SelectedIndexChanged);
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Location = new System.Drawing.Point(0, 34);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.customPropertyTypesControl);
            this.splitContainerControl.Panel1.Text = "Panel1";
            this.splitContainerControl.Panel2.Controls.Add(this.customPropertyEnumerationControl);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Panel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.splitContainerControl_Panel2_MouseMove);
            this.splitContainerControl.Size = new System.Drawing.Size(732, 377);
            this.splitContainerControl.SplitterPosition = 236;
            this.splitContainerControl.TabIndex = 4;
            this.splitContainerControl.Text = "splitContainerControl";
            // 
            // customPropertyTypesControl
            // 
            this.customPropertyTypesControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.customPropertyTypesControl.CustomPropertyContainerImpl = null;
            this.customPropertyTypesControl.DefaultPropertyTableName = "Sample";
            this.customPropertyTypesControl.FocusedRowHandle = -2147483648;
            this.customPropertyTypesControl.Location = new System.Drawing.Point(3, 0);
            this.customPropertyTypesControl.Name = "customPropertyTypesControl";
            this.customPropertyTypesControl.PropertiesBo = propertiesBO1;
            this.customPropertyTypesControl.Size = new System.Drawing.Size(716, 230);
            this.customPropertyTypesControl.TabIndex = 5;
            // 
            // customPropertyEnumerationControl
            // 
            this.customPropertyEnumerationControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.customPropertyEnumerationControl.CustomPropertyContainerImpl = null;
            this.customPropertyEnumerationControl.FocusedRowHandle = -2147483648;
            this.customPropertyEnumerationControl.Location = new System.Drawing.Point(3, -1);
            this.customPropertyEnumerationControl.Name = "customPropertyEnumerationControl";
            this.customPropertyEnumerationControl.PropertyTypeId = null;
            this.customPropertyEnumerationControl.Size = new System.Drawing.Size(716, 124);
            this.customPropertyEnumerationControl.TabIndex = 7;
            // 
            // CustomPropertiesEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 410);
            this.Controls.Add(this.splitContainerControl);
            this.Controls.Add(this.comboBoxEditTableName);
            this.Controls.Add(this.labelControlPropertyTableName);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "CustomPropertiesEditorForm";
            this.Text = "CustomProperties Editor";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTableName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
