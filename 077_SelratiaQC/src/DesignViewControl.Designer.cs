using DevExpress.XtraEditors;

namespace Selratia.QC
{
    partial class DesignViewControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.dataNavigator = new DevExpress.XtraEditors.DataNavigator();
            this.scrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).BeginInit();
            this.scrollableControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(21, 4);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(31, 13);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Name:";
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(76, 4);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(32, 13);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Design";
            // 
            // pictureEdit
            // 
            this.pictureEdit.Location = new System.Drawing.Point(0, 0);
            this.pictureEdit.Name = "pictureEdit";
            this.pictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit.Properties.ReadOnly = true;
            this.pictureEdit.Properties.ShowMenu = false;
            this.pictureEdit.Size = new System.Drawing.Size(298, 137);
            this.pictureEdit.TabIndex = 2;
            // 
            // dataNavigator
            // 
            this.dataNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataNavigator.Buttons.Append.Visible = false;
            this.dataNavigator.Buttons.CancelEdit.Visible = false;
            this.dataNavigator.Buttons.EndEdit.Visible = false;
            this.dataNavigator.Buttons.First.Visible = false;
            this.dataNavigator.Buttons.Last.Visible = false;
            this.dataNavigator.Buttons.NextPage.Visible = false;
            this.dataNavigator.Buttons.PrevPage.Visible = false;
            this.dataNavigator.Buttons.Remove.Visible = false;
            this.dataNavigator.Location = new System.Drawing.Point(321, 2);
            this.dataNavigator.Name = "dataNavigator";
            this.dataNavigator.Size = new System.Drawing.Size(74, 24);
            this.dataNavigator.TabIndex = 3;
            this.dataNavigator.Text = "Image Navigation";
            this.dataNavigator.TextStringFormat = "Image {0} of {1}";
            this.dataNavigator.ButtonClick += new DevExpress.XtraEditors.NavigatorButtonClickEventHandler(this.dataNavigator_ButtonClick);
            // 
            // scrollableControl
            // 
            this.scrollableControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollableControl.Controls.Add(this.pictureEdit);
            this.scrollableControl.Location = new System.Drawing.Point(4, 28);
            this.scrollableControl.Name = "scrollableControl";
            this.scrollableControl.Size = new System.Drawing.Size(388, 205);
            this.scrollableControl.TabIndex = 4;
            // 
            // DesignViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scrollableControl);
            this.Controls.Add(this.dataNavigator);
            this.Controls.Add(this.labelName);
            this.Controls.Add(labelControl1);
            this.Name = "DesignViewControl";
            this.Size = new System.Drawing.Size(395, 236);
            this.Controls.SetChildIndex(labelControl1, 0);
            this.Controls.SetChildIndex(this.labelName, 0);
            this.Controls.SetChildIndex(this.dataNavigator, 0);
            this.Controls.SetChildIndex(this.scrollableControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).EndInit();
            this.scrollableControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LabelControl labelName;
        private PictureEdit pictureEdit;
        private DataNavigator dataNavigator;
        private XtraScrollableControl scrollableControl;

    }
}
