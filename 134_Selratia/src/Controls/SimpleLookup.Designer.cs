namespace Selratia.Controls
{
    partial class SimpleLookup
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleLookup));
        	this.comboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
        	((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit.Properties)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// comboBoxEdit
        	// 
        	resources.ApplyResources(this.comboBoxEdit, "comboBoxEdit");
        	this.comboBoxEdit.Name = "comboBoxEdit";
        	this.comboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
		        		new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        	this.comboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        	// 
        	// SimpleLookup
        	// 
        	resources.ApplyResources(this, "$this");
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.Controls.Add(this.comboBoxEdit);
        	this.Name = "SimpleLookup";
        	((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit.Properties)).EndInit();
        	this.ResumeLayout(false);
        }
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit;

        #endregion
    }
}
