/*
 * Shows a fixed-size dialog that hosts the user administration control beside an image panel, with
 * a single close button. The constructor that takes a MainController builds the designer layout.
 * It then loads the administration image, the icon and the localized title. Finally it initializes
 * the hosted control and hands it the controller. Clicking close passes the same controller to
 * ctrlRoleAdministration.ApplySettings and then closes the form. The close button also carries the
 * Cancel dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using System.Drawing.Printing;
using Selratia.RecipeCalculation;
using Selratia.Domain;
using Selratia.Framework;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Biz.Interfaces;
using Selratia.Database;
using Selratia.Images;
using Selratia.Localization.Abstractions;

namespace Selratia.Client.UI
{
	/// <summary>
	/// Summary description for UserAdministrationForm.
	/// </summary>
	public class UserAdministrationForm : RootForm2
	{
		private readonly MainController mainController;
		private DevExpress.XtraEditors.PanelControl panelImage;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private Selratia.Database.ctrlUserAdministration ctrlUserAdministration1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public UserAdministrationForm():base()
		{
		}
		public UserAdministrationForm(MainController mainController):base()
		{
			this.mainController = mainController;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The image panel and icon can only be set after InitializeComponent has created
			// panelImage, so these lines must stay below that call.
			ImageLoader loader = ImageLoader.Instance;
			panelImage.ContentImage = loader.GetAdministrationImage();
			Icon = loader.GetAdministrationIcon();
			
			Text = Literals.Instance.GetLiteral("UserAdministration");

			if (ctrlUserAdministration1 != null)
			{
				ctrlUserAdministration1.Init();
				ctrlUserAdministration1.MainController = mainController;				
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// ApplySettings receives the controller stored by the other constructor; a form built
			// with the parameterless constructor leaves that field null.
			ctrlRoleAdministration.ApplySettings(mainController);
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAdministrationForm));
			panelImage = new DevExpress.XtraEditors.PanelControl();
			btnClose = new DevExpress.XtraEditors.SimpleButton();
			ctrlUserAdministration1 = new Selratia.Database.ctrlUserAdministration();
			((System.ComponentModel.ISupportInitialize)panelImage).BeginInit();
			SuspendLayout();
			// 
			// panelImage
			// 
			panelImage.Appearance.BackColor = System.Drawing.Color.White;
			panelImage.Appearance.Options.UseBackColor = true;
			panelImage.ContentImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			resources.ApplyResources(panelImage, "panelImage");
			panelImage.Name = "panelImage";
			// 
			// btnClose
			// 
			resources.ApplyResources(btnClose, "btnClose");
			btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnClose.Name = "btnClose";
			btnClose.Click += new System.EventHandler(btnCancel_Click);
			// 
			// ctrlUserAdministration1
			// 
			resources.ApplyResources(ctrlUserAdministration1, "ctrlUserAdministration1");
			ctrlUserAdministration1.Name = "ctrlUserAdministration1";
			// 
			// UserAdministrationForm
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(ctrlUserAdministration1);
			Controls.Add(btnClose);
			Controls.Add(panelImage);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "UserAdministrationForm";
			ShowInTaskbar = false;
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)panelImage).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
