namespace Selratia.Report
{
	partial class HeaderFooterBlockControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Report.HeaderFooterBlockControl));
			groupControlTitle = new DevExpress.XtraEditors.GroupControl();
			pictureEditImage = new DevExpress.XtraEditors.PictureEdit();
			textEditText = new DevExpress.XtraEditors.TextEdit();
			simpleButtonEdit = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(groupControlTitle)).BeginInit();
			groupControlTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureEditImage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(textEditText.Properties)).BeginInit();
			SuspendLayout();
			// 
			// groupControlTitle
			// 
			resources.ApplyResources(groupControlTitle, "groupControlTitle");
			groupControlTitle.Controls.Add(pictureEditImage);
			groupControlTitle.Controls.Add(textEditText);
			groupControlTitle.Controls.Add(simpleButtonEdit);
			groupControlTitle.Name = "groupControlTitle";
			// 
			// pictureEditImage
			// 
			resources.ApplyResources(pictureEditImage, "pictureEditImage");
			pictureEditImage.Name = "pictureEditImage";
			pictureEditImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
			// 
			// textEditText
			// 
			resources.ApplyResources(textEditText, "textEditText");
			textEditText.Name = "textEditText";
			// 
			// simpleButtonEdit
			// 
			resources.ApplyResources(simpleButtonEdit, "simpleButtonEdit");
			simpleButtonEdit.Name = "simpleButtonEdit";
			simpleButtonEdit.Click += simpleButtonEdit_Click;
			// 
			// HeaderFooterBlockControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(groupControlTitle);
			MinimumSize = new System.Drawing.Size(109, 61);
			Name = "HeaderFooterBlockControl";
			((System.ComponentModel.ISupportInitialize)(groupControlTitle)).EndInit();
			groupControlTitle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pictureEditImage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(textEditText.Properties)).EndInit();
			ResumeLayout(false);
		}

		#endregion

		private DevExpress.XtraEditors.GroupControl groupControlTitle;
		private DevExpress.XtraEditors.SimpleButton simpleButtonEdit;
		private DevExpress.XtraEditors.TextEdit textEditText;
		private DevExpress.XtraEditors.PictureEdit pictureEditImage;
	}
}
