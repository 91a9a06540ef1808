using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.BusinessObject;
using Selratia.Images;
using Selratia.Localization.Abstractions;

namespace Selratia.QC.Dialog
{
	partial class EditQCResultForm
	{
		/// <summary>
		/// Variable del diseñador necesaria.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Limpiar los recursos que se estén usando.
		/// </summary>
		/// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (categoryComboBoxEdit != null)
				{
					categoryComboBoxEdit.SelectedIndexChanged -= new System.EventHandler(this.categoryComboBoxEdit_SelectedIndexChanged);
				}
			}
			base.Dispose(disposing);
		}

		#region Código generado por el Diseñador de Windows Forms

		/// <summary>
		/// Método necesario para admitir el Diseñador. No se puede modificar
		/// el contenido de este método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditQCResultForm));
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.categoryComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.activeCheckEdit = new DevExpress.XtraEditors.CheckEdit();
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.okButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this.textBoxComments = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.categoryComboBoxEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.activeCheckEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxComments.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// categoryComboBoxEdit
			// 
			resources.ApplyResources(this.categoryComboBoxEdit, "categoryComboBoxEdit");
			this.categoryComboBoxEdit.Name = "categoryComboBoxEdit";
			this.categoryComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("categoryComboBoxEdit.Properties.Buttons"))))});
			// 
			// activeCheckEdit
			// 
			resources.ApplyResources(this.activeCheckEdit, "activeCheckEdit");
			this.activeCheckEdit.Name = "activeCheckEdit";
			this.activeCheckEdit.Properties.Caption = resources.GetString("activeCheckEdit.Properties.Caption");
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.textBoxComments);
			this.groupBox1.Name = "groupBox1";
			// 
			// textBoxComments
			// 
			resources.ApplyResources(this.textBoxComments, "textBoxComments");
			this.textBoxComments.Name = "textBoxComments";
			this.textBoxComments.Properties.Appearance.Options.UseTextOptions = true;
			this.textBoxComments.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.textBoxComments.Properties.AutoHeight = ((bool)(resources.GetObject("textBoxComments.Properties.AutoHeight")));
			// 
			// EditQCResultForm
			// 
			this.AcceptButton = this.okButton;
			this.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.activeCheckEdit);
			this.Controls.Add(this.categoryComboBoxEdit);
			this.Controls.Add(this.labelControl1);
			this.Name = "EditQCResultForm";
			((System.ComponentModel.ISupportInitialize)(this.categoryComboBoxEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.activeCheckEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxComments.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.ComboBoxEdit categoryComboBoxEdit;
		private DevExpress.XtraEditors.CheckEdit activeCheckEdit;
		private DevExpress.XtraEditors.SimpleButton cancelButton;
		private DevExpress.XtraEditors.SimpleButton okButton;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.TextEdit textBoxComments;
	}
}
