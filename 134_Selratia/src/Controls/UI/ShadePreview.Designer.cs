namespace Selratia.Controls.UI
{
    partial class ShadePreview
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShadePreview));
            panelBackingWhite = new System.Windows.Forms.Panel();
            panelStandardWhite = new System.Windows.Forms.Panel();
            panelPhysicalSampleWhite = new System.Windows.Forms.Panel();
            panelPredictedWhite = new System.Windows.Forms.Panel();
            panelBackingBlack = new System.Windows.Forms.Panel();
            panelStandardBlack = new System.Windows.Forms.Panel();
            panelPredictedBlack = new System.Windows.Forms.Panel();
            panelPhysicalSampleBlack = new System.Windows.Forms.Panel();
            toolTipShadePreview = new System.Windows.Forms.ToolTip(components);

            panelBackingWhite.SuspendLayout();
            panelBackingBlack.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBackingWhite
            // 
            resources.ApplyResources(panelBackingWhite, "panelBackingWhite");
            panelBackingWhite.BackColor = System.Drawing.Color.White;
            panelBackingWhite.Controls.Add(panelStandardWhite);
            panelBackingWhite.Name = "panelBackingWhite";
            panelBackingWhite.DoubleClick += ShadePreview_DoubleClick;
            // 
            // panelStandardWhite
            // 
            resources.ApplyResources(panelStandardWhite, "panelStandardWhite");
            panelStandardWhite.BackColor = System.Drawing.Color.Red;
            panelStandardWhite.Name = "panelStandardWhite";
            toolTipShadePreview.SetToolTip(panelStandardWhite, resources.GetString("panelStandardWhite.ToolTip"));
            panelStandardWhite.DoubleClick += ShadePreview_DoubleClick;
            // 
            // panelPhysicalSampleWhite
            // 
            resources.ApplyResources(panelPhysicalSampleWhite, "panelPhysicalSampleWhite");
            panelPhysicalSampleWhite.BackColor = System.Drawing.Color.Orange;
            panelPhysicalSampleWhite.Name = "panelPhysicalSampleWhite";
            toolTipShadePreview.SetToolTip(panelPhysicalSampleWhite, resources.GetString("panelPhysicalSampleWhite.ToolTip"));
            panelPhysicalSampleWhite.DoubleClick += ShadePreview_DoubleClick;
            panelPhysicalSampleWhite.Paint += panelPhysicalSampleWhite_Paint;
            // 
            // panelPredictedWhite
            // 
            resources.ApplyResources(panelPredictedWhite, "panelPredictedWhite");
            panelPredictedWhite.BackColor = System.Drawing.Color.Gold;
            panelPredictedWhite.Name = "panelPredictedWhite";
            toolTipShadePreview.SetToolTip(panelPredictedWhite, resources.GetString("panelPredictedWhite.ToolTip"));
            panelPredictedWhite.DoubleClick += ShadePreview_DoubleClick;
            // 
            // panelBackingBlack
            // 
            resources.ApplyResources(panelBackingBlack, "panelBackingBlack");
            panelBackingBlack.BackColor = System.Drawing.Color.Black;
            panelBackingBlack.Controls.Add(panelStandardBlack);
            panelBackingBlack.Controls.Add(panelPredictedBlack);
            panelBackingBlack.Name = "panelBackingBlack";
            panelBackingBlack.DoubleClick += ShadePreview_DoubleClick;
            // 
            // panelStandardBlack
            // 
            resources.ApplyResources(panelStandardBlack, "panelStandardBlack");
            panelStandardBlack.BackColor = System.Drawing.Color.LimeGreen;
            panelStandardBlack.Name = "panelStandardBlack";
            toolTipShadePreview.SetToolTip(panelStandardBlack, resources.GetString("panelStandardBlack.ToolTip"));
            panelStandardBlack.DoubleClick += ShadePreview_DoubleClick;
            // 
            // panelPredictedBlack
            // 
            resources.ApplyResources(panelPredictedBlack, "panelPredictedBlack");
            panelPredictedBlack.BackColor = System.Drawing.Color.DodgerBlue;
            panelPredictedBlack.Name = "panelPredictedBlack";
            toolTipShadePreview.SetToolTip(panelPredictedBlack, resources.GetString("panelPredictedBlack.ToolTip"));
            panelPredictedBlack.DoubleClick += ShadePreview_DoubleClick;
            // 
            // panelPhysicalSampleBlack
            // 
            resources.ApplyResources(panelPhysicalSampleBlack, "panelPhysicalSampleBlack");
            panelPhysicalSampleBlack.BackColor = System.Drawing.Color.Magenta;
            panelPhysicalSampleBlack.Name = "panelPhysicalSampleBlack";
            toolTipShadePreview.SetToolTip(panelPhysicalSampleBlack, resources.GetString("panelPhysicalSampleBlack.ToolTip"));
            panelPhysicalSampleBlack.DoubleClick += ShadePreview_DoubleClick;
            panelPhysicalSampleBlack.Paint += panelPhysicalSampleBlack_Paint;
            // 
            // ShadePreview
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            Controls.Add(panelPhysicalSampleBlack);
            Controls.Add(panelPhysicalSampleWhite);
            Controls.Add(panelPredictedWhite);
            Controls.Add(panelBackingWhite);
            Controls.Add(panelBackingBlack);
            Name = "ShadePreview";
            DoubleClick += ShadePreview_DoubleClick;
            Resize += ShadePreview_Resize;
            this.Controls.SetChildIndex(panelBackingBlack, 0);
            this.Controls.SetChildIndex(panelBackingWhite, 0);
            this.Controls.SetChildIndex(panelPredictedWhite, 0);
            this.Controls.SetChildIndex(panelPhysicalSampleWhite, 0);
            this.Controls.SetChildIndex(panelPhysicalSampleBlack, 0);

            panelBackingWhite.ResumeLayout(false);
            panelBackingBlack.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
