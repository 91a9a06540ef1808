/*
 * Asks the user to pick a user group from a UserGroupLookup and confirm with OK. The OK handler
 * sets DialogResult to OK and copies the chosen OID into the public selectedUserGroupOid only when
 * the lookup has a value. Otherwise the form closes without OK and the field keeps its prior
 * value, which is Guid.Empty on a new form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;

using Selratia.Ui.Message.Windows;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Images;

namespace Selratia.Client.UI
{
	public class UserGroupSelectionForm : RootForm2
	{
		public Guid selectedUserGroupOid;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		public UserGroupLookup userGroupLookup;
		private DevExpress.XtraEditors.LabelControl label2;
		public UserGroupSelectionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must follow InitializeComponent, which creates the lookup passed here.
			LiteralsService.UntranslateLookUpEdits(this, this.userGroupLookup);

			ImageLoader loader = ImageLoader.Instance;
			
			Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
			// The icon is assigned but not shown in the title bar.
			IconOptions.ShowIcon = false;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.userGroupLookup.EditValue != null)
			{
				DialogResult = DialogResult.OK;
				selectedUserGroupOid = (Guid)this.userGroupLookup.EditValue;
			}
			Close();
		}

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

		#region Windows Form Designer generated code



		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserGroupSelectionForm));
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.userGroupLookup = new UserGroupLookup();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.userGroupLookup.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabStop = false;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// userGroupLookup
			// 
			
			resources.ApplyResources(this.userGroupLookup, "userGroupLookup");
			this.userGroupLookup.Name = "userGroupLookup";
			this.userGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.userGroupLookup.Properties.NullText = resources.GetString("userGroupLookup.Properties.NullText");
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// UserGroupSelectionForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.userGroupLookup);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserGroupSelectionForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.userGroupLookup.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
