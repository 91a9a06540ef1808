namespace Selratia.Report
{
	partial class HeaderFooterBlockEditorControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl labelControlText;
		private DevExpress.XtraEditors.TextEdit textEditText;
		private DevExpress.XtraEditors.LabelControl labelControlFontLabel;
		private DevExpress.XtraEditors.ButtonEdit buttonEditFont;
		private DevExpress.XtraEditors.GroupControl groupControlTitle;
		private DevExpress.XtraEditors.CheckEdit checkEditText;
		private DevExpress.XtraEditors.CheckEdit checkEditImage;
		private DevExpress.XtraEditors.CheckEdit checkEditDate;
		private DevExpress.XtraEditors.CheckEdit checkEditPageInfo;
		private DevExpress.XtraEditors.CheckEdit checkEditID;
		private DevExpress.XtraEditors.CheckEdit checkEditName;
		private DevExpress.XtraEditors.PictureEdit pictureEditImage;
		private DevExpress.XtraEditors.SimpleButton simpleButtonImage;
		private DevExpress.XtraEditors.CheckEdit checkEditNone;
		private DevExpress.XtraEditors.SpinEdit spinEditImageWidth;
		private DevExpress.XtraEditors.LabelControl labelControlImageWidth;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Report.HeaderFooterBlockEditorControl));
			this.labelControlText = new DevExpress.XtraEditors.LabelControl();
			this.textEditText = new DevExpress.XtraEditors.TextEdit();
			this.labelControlFontLabel = new DevExpress.XtraEditors.LabelControl();
			this.buttonEditFont = new DevExpress.XtraEditors.ButtonEdit();
			this.groupControlTitle = new DevExpress.XtraEditors.GroupControl();
			this.labelControlImageWidth = new DevExpress.XtraEditors.LabelControl();
			this.spinEditImageWidth = new DevExpress.XtraEditors.SpinEdit();
			this.checkEditNone = new DevExpress.XtraEditors.CheckEdit();
			this.simpleButtonImage = new DevExpress.XtraEditors.SimpleButton();
			this.pictureEditImage = new DevExpress.XtraEditors.PictureEdit();
			this.checkEditImage = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditDate = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditPageInfo = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditID = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditName = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditText = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
			this.scrollableArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditText.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditFont.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlTitle)).BeginInit();
			this.groupControlTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditImageWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditNone.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEditImage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditImage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditPageInfo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditID.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditText.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// scrollableArea
			// 
			this.scrollableArea.Controls.Add(this.groupControlTitle);
			this.scrollableArea.MinimumSize = new System.Drawing.Size(250, 357);
			resources.ApplyResources(this.scrollableArea, "scrollableArea");
			// 
			// labelControlText
			// 
			resources.ApplyResources(this.labelControlText, "labelControlText");
			this.labelControlText.Name = "labelControlText";
			// 
			// textEditText
			// 
			resources.ApplyResources(this.textEditText, "textEditText");
			this.textEditText.Name = "textEditText";
			// 
			// labelControlFontLabel
			// 
			resources.ApplyResources(this.labelControlFontLabel, "labelControlFontLabel");
			this.labelControlFontLabel.Name = "labelControlFontLabel";
			// 
			// buttonEditFont
			// 
			resources.ApplyResources(this.buttonEditFont, "buttonEditFont");
			this.buttonEditFont.Name = "buttonEditFont";
			this.buttonEditFont.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditFont.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditFont_ButtonClick);
			// 
			// groupControlTitle
			// 
			this.groupControlTitle.Controls.Add(this.labelControlImageWidth);
			this.groupControlTitle.Controls.Add(this.spinEditImageWidth);
			this.groupControlTitle.Controls.Add(this.checkEditNone);
			this.groupControlTitle.Controls.Add(this.simpleButtonImage);
			this.groupControlTitle.Controls.Add(this.pictureEditImage);
			this.groupControlTitle.Controls.Add(this.checkEditImage);
			this.groupControlTitle.Controls.Add(this.checkEditDate);
			this.groupControlTitle.Controls.Add(this.checkEditPageInfo);
			this.groupControlTitle.Controls.Add(this.checkEditID);
			this.groupControlTitle.Controls.Add(this.checkEditName);
			this.groupControlTitle.Controls.Add(this.checkEditText);
			this.groupControlTitle.Controls.Add(this.textEditText);
			this.groupControlTitle.Controls.Add(this.buttonEditFont);
			this.groupControlTitle.Controls.Add(this.labelControlText);
			this.groupControlTitle.Controls.Add(this.labelControlFontLabel);
			resources.ApplyResources(this.groupControlTitle, "groupControlTitle");
			this.groupControlTitle.MinimumSize = new System.Drawing.Size(246, 353);
			this.groupControlTitle.Name = "groupControlTitle";
			// 
			// labelControlImageWidth
			// 
			resources.ApplyResources(this.labelControlImageWidth, "labelControlImageWidth");
			this.labelControlImageWidth.Name = "labelControlImageWidth";
			// 
			// spinEditImageWidth
			// 
			resources.ApplyResources(this.spinEditImageWidth, "spinEditImageWidth");
			this.spinEditImageWidth.Name = "spinEditImageWidth";
			this.spinEditImageWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditImageWidth.Properties.DisplayFormat.FormatString = "n2";
			this.spinEditImageWidth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditImageWidth.ValueChanged += new System.EventHandler(this.spinEditImageWidth_EditValueChanged);
			// 
			// checkEditNone
			// 
			resources.ApplyResources(this.checkEditNone, "checkEditNone");
			this.checkEditNone.Name = "checkEditNone";
			this.checkEditNone.Properties.Caption = resources.GetString("checkEditNone.Properties.Caption");
			this.checkEditNone.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditNone.Properties.RadioGroupIndex = 0;
			this.checkEditNone.TabStop = false;
			// 
			// simpleButtonImage
			// 
			resources.ApplyResources(this.simpleButtonImage, "simpleButtonImage");
			this.simpleButtonImage.Name = "simpleButtonImage";
			this.simpleButtonImage.Click += new System.EventHandler(this.simpleButtonImage_Click);
			// 
			// pictureEditImage
			// 
			resources.ApplyResources(this.pictureEditImage, "pictureEditImage");
			this.pictureEditImage.Name = "pictureEditImage";
			this.pictureEditImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
			// 
			// checkEditImage
			// 
			resources.ApplyResources(this.checkEditImage, "checkEditImage");
			this.checkEditImage.Name = "checkEditImage";
			this.checkEditImage.Properties.Caption = resources.GetString("checkEditImage.Properties.Caption");
			this.checkEditImage.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditImage.Properties.RadioGroupIndex = 0;
			this.checkEditImage.TabStop = false;
			this.checkEditImage.CheckedChanged += new System.EventHandler(this.checkEditImage_CheckedChanged);
			// 
			// checkEditDate
			// 
			resources.ApplyResources(this.checkEditDate, "checkEditDate");
			this.checkEditDate.Name = "checkEditDate";
			this.checkEditDate.Properties.Caption = resources.GetString("checkEditDate.Properties.Caption");
			this.checkEditDate.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditDate.Properties.RadioGroupIndex = 0;
			this.checkEditDate.TabStop = false;
			this.checkEditDate.CheckedChanged += new System.EventHandler(this.checkEditDate_CheckedChanged);
			// 
			// checkEditPageInfo
			// 
			resources.ApplyResources(this.checkEditPageInfo, "checkEditPageInfo");
			this.checkEditPageInfo.Name = "checkEditPageInfo";
			this.checkEditPageInfo.Properties.Caption = resources.GetString("checkEditPageInfo.Properties.Caption");
			this.checkEditPageInfo.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditPageInfo.Properties.RadioGroupIndex = 0;
			this.checkEditPageInfo.TabStop = false;
			this.checkEditPageInfo.CheckedChanged += new System.EventHandler(this.checkEditPageInfo_CheckedChanged);
			// 
			// checkEditID
			// 
			resources.ApplyResources(this.checkEditID, "checkEditID");
			this.checkEditID.Name = "checkEditID";
			this.checkEditID.Properties.Caption = resources.GetString("checkEditID.Properties.Caption");
			this.checkEditID.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditID.Properties.RadioGroupIndex = 0;
			this.checkEditID.TabStop = false;
			this.checkEditID.CheckedChanged += new System.EventHandler(this.checkEditID_CheckedChanged);
			// 
			// checkEditName
			// 
			resources.ApplyResources(this.checkEditName, "checkEditName");
			this.checkEditName.Name = "checkEditName";
			this.checkEditName.Properties.Caption = resources.GetString("checkEditName.Properties.Caption");
			this.checkEditName.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditName.Properties.RadioGroupIndex = 0;
			this.checkEditName.TabStop = false;
			this.checkEditName.CheckedChanged += new System.EventHandler(this.checkEditName_CheckedChanged);
			// 
			// checkEditText
			// 
			resources.ApplyResources(this.checkEditText, "checkEditText");
			this.checkEditText.Name = "checkEditText";
			this.checkEditText.Properties.Caption = resources.GetString("checkEditText.Properties.Caption");
			this.checkEditText.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditText.Properties.RadioGroupIndex = 0;
			this.checkEditText.TabStop = false;
			// 
			// HeaderFooterBlockEditorControl
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "HeaderFooterBlockEditorControl";
			this.Load += new System.EventHandler(this.TitleConfigurationControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
			this.scrollableArea.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textEditText.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditFont.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlTitle)).EndInit();
			this.groupControlTitle.ResumeLayout(false);
			this.groupControlTitle.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditImageWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditNone.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEditImage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditImage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditPageInfo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditID.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditText.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
