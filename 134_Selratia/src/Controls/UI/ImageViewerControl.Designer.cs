using System.ComponentModel;

namespace Selratia.Controls.UI
{
	partial class ImageViewerControl
	{
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            DevExpress.XtraEditors.LabelControl labelControl1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Controls.UI.ImageViewerControl));
            DevExpress.XtraEditors.LabelControl labelControl2;
            labelBrigthness = new DevExpress.XtraEditors.LabelControl();
            labelContrast = new DevExpress.XtraEditors.LabelControl();
            pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            labelControl = new DevExpress.XtraEditors.LabelControl();
            trackBarBrightness = new DevExpress.XtraEditors.TrackBarControl();
            checkEditColored = new DevExpress.XtraEditors.CheckEdit();
            trackBarContrast = new DevExpress.XtraEditors.TrackBarControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarBrightness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditColored.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarContrast.Properties)).BeginInit();
            SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // labelBrigthness
            // 
            resources.ApplyResources(labelBrigthness, "labelBrigthness");
            labelBrigthness.Name = "labelBrigthness";
            // 
            // labelContrast
            // 
            resources.ApplyResources(labelContrast, "labelContrast");
            labelContrast.Name = "labelContrast";
            // 
            // pictureEdit
            // 
            resources.ApplyResources(pictureEdit, "pictureEdit");
            pictureEdit.Name = "pictureEdit";
            pictureEdit.Properties.Appearance.Options.UseBackColor = true;
            pictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            pictureEdit.Properties.ReadOnly = true;
            pictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            // 
            // labelControl
            // 
            resources.ApplyResources(labelControl, "labelControl");
            labelControl.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControl.Appearance.Font");
            labelControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControl.Name = "labelControl";
            // 
            // trackBarBrightness
            // 
            resources.ApplyResources(trackBarBrightness, "trackBarBrightness");
            trackBarBrightness.Name = "trackBarBrightness";
            trackBarBrightness.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            trackBarBrightness.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            trackBarBrightness.Properties.Maximum = 50;
            trackBarBrightness.Properties.Minimum = -50;
            trackBarBrightness.Properties.Orientation = (System.Windows.Forms.Orientation)resources.GetObject("trackBarBrightness.Properties.Orientation");
            trackBarBrightness.Properties.TickFrequency = 5;
            trackBarBrightness.EditValueChanged += trackBarBrightness_EditValueChanged;
            // 
            // checkEditColored
            // 
            resources.ApplyResources(checkEditColored, "checkEditColored");
            checkEditColored.Name = "checkEditColored";
            checkEditColored.Properties.Caption = resources.GetString("checkEditColored.Properties.Caption");
            checkEditColored.CheckedChanged += checkEditColored_CheckedChanged;
            // 
            // trackBarContrast
            // 
            resources.ApplyResources(trackBarContrast, "trackBarContrast");
            trackBarContrast.Name = "trackBarContrast";
            trackBarContrast.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            trackBarContrast.Properties.Maximum = 50;
            trackBarContrast.Properties.Minimum = -50;
            trackBarContrast.Properties.Orientation = (System.Windows.Forms.Orientation)resources.GetObject("trackBarContrast.Properties.Orientation");
            trackBarContrast.Properties.TickFrequency = 5;
            trackBarContrast.EditValueChanged += trackBarContrast_EditValueChanged;
            // 
            // ImageViewerControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelContrast);
            Controls.Add(labelBrigthness);
            Controls.Add(labelControl2);
            Controls.Add(labelControl1);
            Controls.Add(trackBarContrast);
            Controls.Add(checkEditColored);
            Controls.Add(trackBarBrightness);
            Controls.Add(labelControl);
            Controls.Add(pictureEdit);
            Name = "ImageViewerControl";
            Load += ImageViewerControl_Load;
            Controls.SetChildIndex(pictureEdit, 0);
            Controls.SetChildIndex(labelControl, 0);
            Controls.SetChildIndex(trackBarBrightness, 0);
            Controls.SetChildIndex(checkEditColored, 0);
            Controls.SetChildIndex(trackBarContrast, 0);
            Controls.SetChildIndex(labelControl1, 0);
            Controls.SetChildIndex(labelControl2, 0);
            Controls.SetChildIndex(labelBrigthness, 0);
            Controls.SetChildIndex(labelContrast, 0);
            ((System.ComponentModel.ISupportInitialize)(pictureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarBrightness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditColored.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarContrast.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(trackBarContrast)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

		#endregion

        private DevExpress.XtraEditors.PictureEdit pictureEdit;
        private DevExpress.XtraEditors.LabelControl labelControl;
        private DevExpress.XtraEditors.TrackBarControl trackBarBrightness;
        private DevExpress.XtraEditors.CheckEdit checkEditColored;
        private DevExpress.XtraEditors.TrackBarControl trackBarContrast;
        private DevExpress.XtraEditors.LabelControl labelBrigthness;
        private DevExpress.XtraEditors.LabelControl labelContrast;
	}
}
