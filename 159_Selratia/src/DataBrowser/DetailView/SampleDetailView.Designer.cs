namespace Selratia.DataBrowser.DetailView
{
    partial class SampleDetailView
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
            this.layoutControlSampleDetail = new DevExpress.XtraLayout.LayoutControl();
            this.panelControlColor = new DevExpress.XtraEditors.PanelControl();
            this.labelControlColor = new DevExpress.XtraEditors.LabelControl();
            this.pictureEditColor = new DevExpress.XtraEditors.PictureEdit();
            this.panelControlSubstrate = new DevExpress.XtraEditors.PanelControl();
            this.pictureEditSubstrate = new DevExpress.XtraEditors.PictureEdit();
            this.labelControlSubstrateName = new DevExpress.XtraEditors.LabelControl();
            this.labelControlName = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemSubstrate = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemColor = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.labelControlId = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlItemId = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlSampleDetail)).BeginInit();
            this.layoutControlSampleDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlColor)).BeginInit();
            this.panelControlColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSubstrate)).BeginInit();
            this.panelControlSubstrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditSubstrate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSubstrate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemId)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControlSampleDetail
            // 
            this.layoutControlSampleDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.layoutControlSampleDetail.Controls.Add(this.labelControlId);
            this.layoutControlSampleDetail.Controls.Add(this.panelControlColor);
            this.layoutControlSampleDetail.Controls.Add(this.panelControlSubstrate);
            this.layoutControlSampleDetail.Controls.Add(this.labelControlName);
            this.layoutControlSampleDetail.Location = new System.Drawing.Point(0, 0);
            this.layoutControlSampleDetail.Name = "layoutControlSampleDetail";
            this.layoutControlSampleDetail.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(818, 231, 250, 350);
            this.layoutControlSampleDetail.Root = this.layoutControlGroup;
            this.layoutControlSampleDetail.Size = new System.Drawing.Size(377, 125);
            this.layoutControlSampleDetail.TabIndex = 3;
            this.layoutControlSampleDetail.Text = "layoutControl1";
            // 
            // panelControlColor
            // 
            this.panelControlColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControlColor.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlColor.Controls.Add(this.labelControlColor);
            this.panelControlColor.Controls.Add(this.pictureEditColor);
            this.panelControlColor.Location = new System.Drawing.Point(84, 56);
            this.panelControlColor.Name = "panelControlColor";
            this.panelControlColor.Size = new System.Drawing.Size(281, 26);
            this.panelControlColor.TabIndex = 8;
            // 
            // labelControlColor
            // 
            this.labelControlColor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControlColor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControlColor.Location = new System.Drawing.Point(45, 4);
            this.labelControlColor.Name = "labelControlColor";
            this.labelControlColor.Size = new System.Drawing.Size(233, 20);
            this.labelControlColor.TabIndex = 3;
            this.labelControlColor.Text = "100%";
            // 
            // pictureEditColor
            // 
            this.pictureEditColor.Location = new System.Drawing.Point(0, 0);
            this.pictureEditColor.Name = "pictureEditColor";
            this.pictureEditColor.Size = new System.Drawing.Size(39, 20);
            this.pictureEditColor.TabIndex = 2;
            // 
            // panelControlSubstrate
            // 
            this.panelControlSubstrate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControlSubstrate.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlSubstrate.Controls.Add(this.pictureEditSubstrate);
            this.panelControlSubstrate.Controls.Add(this.labelControlSubstrateName);
            this.panelControlSubstrate.Location = new System.Drawing.Point(84, 86);
            this.panelControlSubstrate.Name = "panelControlSubstrate";
            this.panelControlSubstrate.Size = new System.Drawing.Size(281, 26);
            this.panelControlSubstrate.TabIndex = 7;
            // 
            // pictureEditSubstrate
            // 
            this.pictureEditSubstrate.Location = new System.Drawing.Point(0, 0);
            this.pictureEditSubstrate.Name = "pictureEditSubstrate";
            this.pictureEditSubstrate.Size = new System.Drawing.Size(39, 20);
            this.pictureEditSubstrate.TabIndex = 1;
            // 
            // labelControlSubstrateName
            // 
            this.labelControlSubstrateName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControlSubstrateName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControlSubstrateName.Location = new System.Drawing.Point(45, 4);
            this.labelControlSubstrateName.Name = "labelControlSubstrateName";
            this.labelControlSubstrateName.Size = new System.Drawing.Size(233, 20);
            this.labelControlSubstrateName.TabIndex = 0;
            // 
            // labelControlName
            // 
            this.labelControlName.Location = new System.Drawing.Point(84, 22);
            this.labelControlName.Name = "labelControlName";
            this.labelControlName.Size = new System.Drawing.Size(281, 13);
            this.labelControlName.StyleController = this.layoutControlSampleDetail;
            this.labelControlName.TabIndex = 4;
            // 
            // layoutControlGroup
            // 
            this.layoutControlGroup.CustomizationFormText = "layoutControlGroup";
            this.layoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup.GroupBordersVisible = false;
            this.layoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemName,
            this.layoutControlItemSubstrate,
            this.layoutControlItemColor,
            this.emptySpaceItem1,
            this.layoutControlItemId});
            this.layoutControlGroup.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup.Name = "layoutControlGroup";
            this.layoutControlGroup.Size = new System.Drawing.Size(377, 125);
            this.layoutControlGroup.Text = "layoutControlGroup";
            // 
            // layoutControlItemName
            // 
            this.layoutControlItemName.Control = this.labelControlName;
            this.layoutControlItemName.CustomizationFormText = "Name";
            this.layoutControlItemName.Location = new System.Drawing.Point(0, 10);
            this.layoutControlItemName.Name = "layoutControlItemName";
            this.layoutControlItemName.Size = new System.Drawing.Size(357, 17);
            this.layoutControlItemName.Text = "Name";
            this.layoutControlItemName.TextSize = new System.Drawing.Size(69, 13);
            // 
            // layoutControlItemSubstrate
            // 
            this.layoutControlItemSubstrate.Control = this.panelControlSubstrate;
            this.layoutControlItemSubstrate.CustomizationFormText = "Substrate";
            this.layoutControlItemSubstrate.Location = new System.Drawing.Point(0, 74);
            this.layoutControlItemSubstrate.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItemSubstrate.MinSize = new System.Drawing.Size(154, 30);
            this.layoutControlItemSubstrate.Name = "layoutControlItemSubstrate";
            this.layoutControlItemSubstrate.Size = new System.Drawing.Size(357, 31);
            this.layoutControlItemSubstrate.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemSubstrate.Text = "Substrate";
            this.layoutControlItemSubstrate.TextSize = new System.Drawing.Size(69, 13);
            // 
            // layoutControlItemColor
            // 
            this.layoutControlItemColor.Control = this.panelControlColor;
            this.layoutControlItemColor.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItemColor.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItemColor.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItemColor.MinSize = new System.Drawing.Size(154, 30);
            this.layoutControlItemColor.Name = "layoutControlItemColor";
            this.layoutControlItemColor.Size = new System.Drawing.Size(357, 30);
            this.layoutControlItemColor.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemColor.Text = "CIE L*, a*, b*";
            this.layoutControlItemColor.TextSize = new System.Drawing.Size(69, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(357, 10);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // labelControlId
            // 
            this.labelControlId.Location = new System.Drawing.Point(84, 39);
            this.labelControlId.Name = "labelControlId";
            this.labelControlId.Size = new System.Drawing.Size(281, 13);
            this.labelControlId.StyleController = this.layoutControlSampleDetail;
            this.labelControlId.TabIndex = 11;
            // 
            // layoutControlItemId
            // 
            this.layoutControlItemId.Control = this.labelControlId;
            this.layoutControlItemId.CustomizationFormText = "ID";
            this.layoutControlItemId.Location = new System.Drawing.Point(0, 27);
            this.layoutControlItemId.Name = "layoutControlItemId";
            this.layoutControlItemId.Size = new System.Drawing.Size(357, 17);
            this.layoutControlItemId.Text = "ID";
            this.layoutControlItemId.TextSize = new System.Drawing.Size(69, 13);
            // 
            // SampleDetailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControlSampleDetail);
            this.Name = "SampleDetailView";
            this.Size = new System.Drawing.Size(377, 125);
            this.Load += new System.EventHandler(this.SampleDetailView_Load);
            this.Controls.SetChildIndex(this.layoutControlSampleDetail, 0);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlSampleDetail)).EndInit();
            this.layoutControlSampleDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlColor)).EndInit();
            this.panelControlColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSubstrate)).EndInit();
            this.panelControlSubstrate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditSubstrate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSubstrate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemId)).EndInit();
            this.ResumeLayout(false);

        }

       
        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControlSampleDetail;
        private DevExpress.XtraEditors.PanelControl panelControlColor;
        private DevExpress.XtraEditors.PictureEdit pictureEditColor;
        private DevExpress.XtraEditors.PanelControl panelControlSubstrate;
        private DevExpress.XtraEditors.PictureEdit pictureEditSubstrate;
        private DevExpress.XtraEditors.LabelControl labelControlSubstrateName;
        private DevExpress.XtraEditors.LabelControl labelControlName;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemSubstrate;        
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemColor;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.LabelControl labelControlColor;
        private DevExpress.XtraEditors.LabelControl labelControlId;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemId;
    }
}
