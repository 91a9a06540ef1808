namespace Selratia.Admin
{
    partial class SpectrumChartControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumChartControl));
            this.panelLegend = new DevExpress.XtraEditors.PanelControl();
            this.checkBoxShowPredicted = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxShowOverBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxShowOverWhite = new DevExpress.XtraEditors.CheckEdit();
            this.labelPercent = new DevExpress.XtraEditors.LabelControl();
            this.labelNm = new DevExpress.XtraEditors.LabelControl();
            this.spinEditYMax = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditYMin = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditXMax = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditXMin = new Selratia.Controls.UI.SnapSpinEdit();
            this.checkBoxShowSelected = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditExpand = new DevExpress.XtraEditors.CheckEdit();
            this.chart = new Selratia.Controls.UI.SpectrumChart();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelLegend)).BeginInit();
            this.panelLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowPredicted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowOverBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowOverWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLegend
            // 
            this.panelLegend.Controls.Add(this.checkBoxShowPredicted);
            this.panelLegend.Controls.Add(this.checkBoxShowOverBlack);
            this.panelLegend.Controls.Add(this.checkBoxShowOverWhite);
            this.panelLegend.Controls.Add(this.labelPercent);
            this.panelLegend.Controls.Add(this.labelNm);
            this.panelLegend.Controls.Add(this.spinEditYMax);
            this.panelLegend.Controls.Add(this.spinEditYMin);
            this.panelLegend.Controls.Add(this.spinEditXMax);
            this.panelLegend.Controls.Add(this.spinEditXMin);
            this.panelLegend.Controls.Add(this.checkBoxShowSelected);
            resources.ApplyResources(this.panelLegend, "panelLegend");
            this.panelLegend.Name = "panelLegend";
            // 
            // checkBoxShowPredicted
            // 
            resources.ApplyResources(this.checkBoxShowPredicted, "checkBoxShowPredicted");
            this.checkBoxShowPredicted.Name = "checkBoxShowPredicted";
            this.checkBoxShowPredicted.Properties.Caption = resources.GetString("checkBoxShowPredicted.Properties.Caption");
            this.checkBoxShowPredicted.CheckedChanged += new System.EventHandler(this.checkBoxShowPredicted_CheckedChanged);
            // 
            // checkBoxShowOverBlack
            // 
            resources.ApplyResources(this.checkBoxShowOverBlack, "checkBoxShowOverBlack");
            this.checkBoxShowOverBlack.Name = "checkBoxShowOverBlack";
            this.checkBoxShowOverBlack.Properties.Caption = resources.GetString("checkBoxShowOverBlack.Properties.Caption");
            this.checkBoxShowOverBlack.CheckedChanged += new System.EventHandler(this.checkBoxShowOverBlack_CheckedChanged);
            // 
            // checkBoxShowOverWhite
            // 
            resources.ApplyResources(this.checkBoxShowOverWhite, "checkBoxShowOverWhite");
            this.checkBoxShowOverWhite.Name = "checkBoxShowOverWhite";
            this.checkBoxShowOverWhite.Properties.Caption = resources.GetString("checkBoxShowOverWhite.Properties.Caption");
            this.checkBoxShowOverWhite.CheckedChanged += new System.EventHandler(this.checkBoxShowOverWhite_CheckedChanged);
            // 
            // labelPercent
            // 
            resources.ApplyResources(this.labelPercent, "labelPercent");
            this.labelPercent.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelPercent.Appearance.Font")));
            this.labelPercent.Name = "labelPercent";
            // 
            // labelNm
            // 
            resources.ApplyResources(this.labelNm, "labelNm");
            this.labelNm.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelNm.Appearance.Font")));
            this.labelNm.Name = "labelNm";
            // 
            // spinEditYMax
            // 
            resources.ApplyResources(this.spinEditYMax, "spinEditYMax");
            this.spinEditYMax.DoubleValue = 100D;
            this.spinEditYMax.IntValue = 100;
            this.spinEditYMax.Name = "spinEditYMax";
            this.spinEditYMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditYMax.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditYMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMax.Properties.EditFormat.FormatString = "f0";
            this.spinEditYMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMax.Properties.IsFloatValue = false;
            this.spinEditYMax.Properties.Mask.EditMask = resources.GetString("spinEditYMax.Properties.Mask.EditMask");
            this.spinEditYMax.Properties.MaxValue = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.spinEditYMax.EditValueChanged += new System.EventHandler(this.spinEditYMax_EditValueChanged);
            // 
            // spinEditYMin
            // 
            resources.ApplyResources(this.spinEditYMin, "spinEditYMin");
            this.spinEditYMin.DoubleValue = 0D;
            this.spinEditYMin.Name = "spinEditYMin";
            this.spinEditYMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditYMin.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditYMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMin.Properties.EditFormat.FormatString = "f0";
            this.spinEditYMin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMin.Properties.IsFloatValue = false;
            this.spinEditYMin.Properties.Mask.EditMask = resources.GetString("spinEditYMin.Properties.Mask.EditMask");
            this.spinEditYMin.Properties.MaxValue = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.spinEditYMin.EditValueChanged += new System.EventHandler(this.spinEditYMin_EditValueChanged);
            // 
            // spinEditXMax
            // 
            resources.ApplyResources(this.spinEditXMax, "spinEditXMax");
            this.spinEditXMax.DoubleValue = 730D;
            this.spinEditXMax.IntValue = 730;
            this.spinEditXMax.Name = "spinEditXMax";
            this.spinEditXMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditXMax.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditXMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMax.Properties.EditFormat.FormatString = "f0";
            this.spinEditXMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMax.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditXMax.Properties.IsFloatValue = false;
            this.spinEditXMax.Properties.Mask.EditMask = resources.GetString("spinEditXMax.Properties.Mask.EditMask");
            this.spinEditXMax.Properties.MaxValue = new decimal(new int[] {
            750,
            0,
            0,
            0});
            this.spinEditXMax.Properties.MinValue = new decimal(new int[] {
            410,
            0,
            0,
            0});
            this.spinEditXMax.EditValueChanged += new System.EventHandler(this.spinEditXMax_EditValueChanged);
            // 
            // spinEditXMin
            // 
            resources.ApplyResources(this.spinEditXMin, "spinEditXMin");
            this.spinEditXMin.DoubleValue = 380D;
            this.spinEditXMin.IntValue = 380;
            this.spinEditXMin.Name = "spinEditXMin";
            this.spinEditXMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditXMin.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditXMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMin.Properties.EditFormat.FormatString = "f0";
            this.spinEditXMin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMin.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditXMin.Properties.IsFloatValue = false;
            this.spinEditXMin.Properties.Mask.EditMask = resources.GetString("spinEditXMin.Properties.Mask.EditMask");
            this.spinEditXMin.Properties.MaxValue = new decimal(new int[] {
            690,
            0,
            0,
            0});
            this.spinEditXMin.Properties.MinValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.spinEditXMin.EditValueChanged += new System.EventHandler(this.spinEditXMin_EditValueChanged);
            // 
            // checkBoxShowSelected
            // 
            resources.ApplyResources(this.checkBoxShowSelected, "checkBoxShowSelected");
            this.checkBoxShowSelected.Name = "checkBoxShowSelected";
            this.checkBoxShowSelected.Properties.Caption = resources.GetString("checkBoxShowSelected.Properties.Caption");
            this.checkBoxShowSelected.CheckedChanged += new System.EventHandler(this.checkBoxShowSelected_CheckedChanged);
            // 
            // checkEditExpand
            // 
            resources.ApplyResources(this.checkEditExpand, "checkEditExpand");
            this.checkEditExpand.Name = "checkEditExpand";
            this.checkEditExpand.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.checkEditExpand.Properties.Caption = resources.GetString("checkEditExpand.Properties.Caption");
            this.checkEditExpand.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style16;
            this.checkEditExpand.CheckedChanged += new System.EventHandler(this.checkEditExpand_CheckedChanged);
            // 
            // chart
            // 
            this.chart.AutoScaleAutoGeneratedAxes = false;
            this.chart.AutoScaleTitle = false;
            this.chart.BackColor = System.Drawing.Color.Transparent;
            this.chart.DateTimeToolTip = false;
            resources.ApplyResources(this.chart, "chart");
            this.chart.Legend = null;
            this.chart.LegendZOrder = -1;
            this.chart.Name = "chart";

            this.chart.PaddingBottom = 6;
            this.chart.PaddingLeft = 2;
            this.chart.PaddingRight = 2;
            this.chart.PaddingTop = 2;

            this.chart.RightMenu = null;
            this.chart.ShowCoordinates = false;
            this.chart.ShowLegend = false;
            this.chart.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            this.chart.Title = "";
            this.chart.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.chart.XAxis1 = null;
            this.chart.XAxis2 = null;
            this.chart.XData = null;
            this.chart.XMax = 0D;
            this.chart.XMin = 0D;
            this.chart.YAxis1 = null;
            this.chart.YAxis2 = null;
            this.chart.YMaxLeft = 0D;
            this.chart.YMaxRight = 100D;
            this.chart.YMinLeft = 0D;
            this.chart.YMinRight = 0D;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.checkEditExpand);
            this.panelControl1.Controls.Add(this.chart);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // SpectrumChartControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelLegend);
            this.Name = "SpectrumChartControl";
            this.Load += new System.EventHandler(this.SpectrumChartControl_Load);
            this.Controls.SetChildIndex(this.panelLegend, 0);
            this.Controls.SetChildIndex(this.panelControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.panelLegend)).EndInit();
            this.panelLegend.ResumeLayout(false);
            this.panelLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowPredicted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowOverBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowOverWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Selratia.Controls.UI.SpectrumChart chart;
        private DevExpress.XtraEditors.PanelControl panelLegend;
        private DevExpress.XtraEditors.LabelControl labelPercent;
        private DevExpress.XtraEditors.LabelControl labelNm;
        private Selratia.Controls.UI.SnapSpinEdit spinEditYMax;
        private Selratia.Controls.UI.SnapSpinEdit spinEditYMin;
        private Selratia.Controls.UI.SnapSpinEdit spinEditXMax;
        private Selratia.Controls.UI.SnapSpinEdit spinEditXMin;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowSelected;
        private DevExpress.XtraEditors.CheckEdit checkEditExpand;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowOverWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowOverBlack;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowPredicted;
    }
}
