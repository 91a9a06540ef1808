/*
 * Lets a user edit how a report's tables are styled: border flags for a header row and a content
 * grid, plus colours for the table, key-value and spectrum-data sections. Assigning ReportImpl
 * copies the report's border rows and colours into the checkboxes and into colour swatch panels,
 * whose BackColor is the only place an edited colour is kept. Apply later copies them back and
 * rebuilds the Borders table as twelve rows keyed by cell type. DrawBorderPreview paints a sample
 * table from the current checkbox and colour state, and it runs again after each checkbox change
 * and each table colour pick. ReportType must be set before the Load event, which uses it to
 * choose which groups are visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors.Controls;
using Selratia.Framework.SequentialGuids;
using BordersRow = Selratia.Biz.Datasets.ReportDS.BordersRow;

namespace Selratia.Report
{
    /// <summary>
    /// This Windows UI component will allow users to configure Table Style details
    /// </summary>
    public class ReportStyleConfigurationControl : ReportConfigurationControl
    {
        /// <summary>
        /// Read only by the Load handler. Until ReportType is assigned it holds the enum's default
        /// value, which the switch treats like any other value.
        /// </summary>
        private ReportTypeEnum reportType;
        /// <summary>
        /// The report being edited. The setter replaces this initial instance when it runs outside
        /// design mode, and Apply writes into whichever instance is held at that time.
        /// </summary>
        private ReportImpl reportImpl = new ReportImpl();
        
        #region Begin Windows Generated Code
        /// <summary> 
        /// Designer variables.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton simpleButtonHeaderBackground;
        private DevExpress.XtraEditors.SimpleButton simpleButtonHeaderForeground;
        /// <summary>
        /// The colour panels here and below act as swatches. Their BackColor carries the chosen
        /// colour from the setter, through the colour buttons, to Apply, so resetting a panel's
        /// BackColor discards that colour.
        /// </summary>
        private System.Windows.Forms.Panel panelHeaderBackground;
        private System.Windows.Forms.Panel panelHeaderForeground;
        private DevExpress.XtraEditors.LabelControl labelControlHeaderForeground;
        private DevExpress.XtraEditors.LabelControl labelControlHeaderBackground;
        /// <summary>
        /// Receives the bitmap built by DrawBorderPreview. Its Width and Height set the bitmap
        /// size, but the drawing coordinates are fixed.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxBorderPreview;
        private DevExpress.XtraEditors.CheckEdit checkEditHeaderVerticalLines;
        private DevExpress.XtraEditors.CheckEdit checkEditHeaderBottom;
        private DevExpress.XtraEditors.CheckEdit checkEditHeaderTop;
        private DevExpress.XtraEditors.CheckEdit checkEditHeaderRight;
        private DevExpress.XtraEditors.CheckEdit checkEditHeaderLeft;
        private DevExpress.XtraEditors.LabelControl labelControlHeaderGridlines;
        private DevExpress.XtraEditors.LabelControl labelControlHeaderFrame;
        private DevExpress.XtraEditors.CheckEdit checkEditContentHorizontalLines;
        private DevExpress.XtraEditors.CheckEdit checkEditContentVerticalLines;
        private DevExpress.XtraEditors.CheckEdit checkEditContentBottom;
        private DevExpress.XtraEditors.CheckEdit checkEditContentTop;
        private DevExpress.XtraEditors.CheckEdit checkEditContentRight;
        private DevExpress.XtraEditors.CheckEdit checkEditContentLeft;
        private DevExpress.XtraEditors.LabelControl labelControlContentGridLines;
        private DevExpress.XtraEditors.LabelControl labelControlContentFrame;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAlternatingRowBackground;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAlternatingRowForeground;
        private System.Windows.Forms.Panel panelAlternatingRowBackground;
        private System.Windows.Forms.Panel panelAlternatingRowForeground;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Holds the header, content and alternating-row controls and the preview. The other two
        /// groups each hold one pair of colour swatches and buttons, and the Load handler sets the
        /// visibility of all three.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl groupControlTableStyle;
        private DevExpress.XtraEditors.GroupControl groupControlKeyValuePairStyle;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAltRowForegroundKVP;
        private System.Windows.Forms.Panel panelAltRowForegroundKVP;
        private DevExpress.XtraEditors.LabelControl labelControlAltRowForegroundKVP;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAltRowBackgroundKVP;
        private System.Windows.Forms.Panel panelAltRowBackgroundKVP;
        private DevExpress.XtraEditors.LabelControl labelControlAltRowBackgroundKVP;
        private DevExpress.XtraEditors.GroupControl groupControlSpectrumData;
        private DevExpress.XtraEditors.SimpleButton simpleButtonHeaderBackgroundSPS;
        private DevExpress.XtraEditors.SimpleButton simpleButtonHeaderForegroundSPS;
        private System.Windows.Forms.Panel panelHeaderBackgroundSPS;
        private DevExpress.XtraEditors.LabelControl labelControlHeaderBackgroundSPS;
        private System.Windows.Forms.Panel panelHeaderForegroundSPS;
        private DevExpress.XtraEditors.LabelControl labelControlHeaderForegroundSPS;

        public ReportStyleConfigurationControl()
        {
            // Builds the designer layout only; no report data is shown until the ReportImpl setter
            // runs.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on managed disposal; base.Dispose runs in
            // every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies their layout and captions from the resource file. It
        /// also wires the events: the five header checkboxes share one CheckedChanged handler, the
        /// six content checkboxes share another, each colour button gets its own Click handler, and
        /// Load goes to TableStyleConfigurationControl_Load. The three group controls are placed in
        /// the inherited scrollableArea. Each BeginInit and SuspendLayout near the top is paired
        /// with an EndInit and ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportStyleConfigurationControl));
            this.simpleButtonHeaderBackground = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonHeaderForeground = new DevExpress.XtraEditors.SimpleButton();
            this.panelHeaderBackground = new System.Windows.Forms.Panel();
            this.panelHeaderForeground = new System.Windows.Forms.Panel();
            this.labelControlHeaderForeground = new DevExpress.XtraEditors.LabelControl();
            this.labelControlHeaderBackground = new DevExpress.XtraEditors.LabelControl();
            this.pictureBoxBorderPreview = new System.Windows.Forms.PictureBox();
            this.checkEditHeaderVerticalLines = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHeaderBottom = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHeaderTop = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHeaderRight = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHeaderLeft = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlHeaderGridlines = new DevExpress.XtraEditors.LabelControl();
            this.labelControlHeaderFrame = new DevExpress.XtraEditors.LabelControl();
            this.checkEditContentHorizontalLines = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditContentVerticalLines = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditContentBottom = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditContentTop = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditContentRight = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditContentLeft = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlContentGridLines = new DevExpress.XtraEditors.LabelControl();
            this.labelControlContentFrame = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonAlternatingRowBackground = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAlternatingRowForeground = new DevExpress.XtraEditors.SimpleButton();
            this.panelAlternatingRowBackground = new System.Windows.Forms.Panel();
            this.panelAlternatingRowForeground = new System.Windows.Forms.Panel();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.groupControlTableStyle = new DevExpress.XtraEditors.GroupControl();
            this.groupControlKeyValuePairStyle = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonAltRowBackgroundKVP = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAltRowForegroundKVP = new DevExpress.XtraEditors.SimpleButton();
            this.panelAltRowBackgroundKVP = new System.Windows.Forms.Panel();
            this.labelControlAltRowBackgroundKVP = new DevExpress.XtraEditors.LabelControl();
            this.panelAltRowForegroundKVP = new System.Windows.Forms.Panel();
            this.labelControlAltRowForegroundKVP = new DevExpress.XtraEditors.LabelControl();
            this.groupControlSpectrumData = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonHeaderBackgroundSPS = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonHeaderForegroundSPS = new DevExpress.XtraEditors.SimpleButton();
            this.panelHeaderBackgroundSPS = new System.Windows.Forms.Panel();
            this.labelControlHeaderBackgroundSPS = new DevExpress.XtraEditors.LabelControl();
            this.panelHeaderForegroundSPS = new System.Windows.Forms.Panel();
            this.labelControlHeaderForegroundSPS = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBorderPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderVerticalLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderBottom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderTop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentHorizontalLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentVerticalLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentBottom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentTop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTableStyle)).BeginInit();
            this.groupControlTableStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlKeyValuePairStyle)).BeginInit();
            this.groupControlKeyValuePairStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumData)).BeginInit();
            this.groupControlSpectrumData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.groupControlSpectrumData);
            this.scrollableArea.Controls.Add(this.groupControlKeyValuePairStyle);
            this.scrollableArea.Controls.Add(this.groupControlTableStyle);
            resources.ApplyResources(this.scrollableArea, "scrollableArea");
            // 
            // simpleButtonHeaderBackground
            // 
            resources.ApplyResources(this.simpleButtonHeaderBackground, "simpleButtonHeaderBackground");
            this.simpleButtonHeaderBackground.Name = "simpleButtonHeaderBackground";
            this.simpleButtonHeaderBackground.Click += new System.EventHandler(this.simpleButtonHeaderBackground_Click);
            // 
            // simpleButtonHeaderForeground
            // 
            resources.ApplyResources(this.simpleButtonHeaderForeground, "simpleButtonHeaderForeground");
            this.simpleButtonHeaderForeground.Name = "simpleButtonHeaderForeground";
            this.simpleButtonHeaderForeground.Click += new System.EventHandler(this.simpleButtonHeaderForeground_Click);
            // 
            // panelHeaderBackground
            // 
            this.panelHeaderBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelHeaderBackground, "panelHeaderBackground");
            this.panelHeaderBackground.Name = "panelHeaderBackground";
            // 
            // panelHeaderForeground
            // 
            this.panelHeaderForeground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelHeaderForeground, "panelHeaderForeground");
            this.panelHeaderForeground.Name = "panelHeaderForeground";
            // 
            // labelControlHeaderForeground
            // 
            resources.ApplyResources(this.labelControlHeaderForeground, "labelControlHeaderForeground");
            this.labelControlHeaderForeground.Name = "labelControlHeaderForeground";
            // 
            // labelControlHeaderBackground
            // 
            resources.ApplyResources(this.labelControlHeaderBackground, "labelControlHeaderBackground");
            this.labelControlHeaderBackground.Name = "labelControlHeaderBackground";
            // 
            // pictureBoxBorderPreview
            // 
            this.pictureBoxBorderPreview.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pictureBoxBorderPreview, "pictureBoxBorderPreview");
            this.pictureBoxBorderPreview.Name = "pictureBoxBorderPreview";
            this.pictureBoxBorderPreview.TabStop = false;
            // 
            // checkEditHeaderVerticalLines
            // 
            resources.ApplyResources(this.checkEditHeaderVerticalLines, "checkEditHeaderVerticalLines");
            this.checkEditHeaderVerticalLines.Name = "checkEditHeaderVerticalLines";
            this.checkEditHeaderVerticalLines.Properties.Caption = resources.GetString("checkEditHeaderVerticalLines.Properties.Caption");
            this.checkEditHeaderVerticalLines.CheckedChanged += new System.EventHandler(this.checkEditHeader_CheckedChanged);
            // 
            // checkEditHeaderBottom
            // 
            this.checkEditHeaderBottom.AllowDrop = true;
            resources.ApplyResources(this.checkEditHeaderBottom, "checkEditHeaderBottom");
            this.checkEditHeaderBottom.Name = "checkEditHeaderBottom";
            this.checkEditHeaderBottom.Properties.Caption = resources.GetString("checkEditHeaderBottom.Properties.Caption");
            this.checkEditHeaderBottom.CheckedChanged += new System.EventHandler(this.checkEditHeader_CheckedChanged);
            // 
            // checkEditHeaderTop
            // 
            this.checkEditHeaderTop.AllowDrop = true;
            resources.ApplyResources(this.checkEditHeaderTop, "checkEditHeaderTop");
            this.checkEditHeaderTop.Name = "checkEditHeaderTop";
            this.checkEditHeaderTop.Properties.Caption = resources.GetString("checkEditHeaderTop.Properties.Caption");
            this.checkEditHeaderTop.CheckedChanged += new System.EventHandler(this.checkEditHeader_CheckedChanged);
            // 
            // checkEditHeaderRight
            // 
            resources.ApplyResources(this.checkEditHeaderRight, "checkEditHeaderRight");
            this.checkEditHeaderRight.Name = "checkEditHeaderRight";
            this.checkEditHeaderRight.Properties.Caption = resources.GetString("checkEditHeaderRight.Properties.Caption");
            this.checkEditHeaderRight.CheckedChanged += new System.EventHandler(this.checkEditHeader_CheckedChanged);
            // 
            // checkEditHeaderLeft
            // 
            this.checkEditHeaderLeft.AllowDrop = true;
            resources.ApplyResources(this.checkEditHeaderLeft, "checkEditHeaderLeft");
            this.checkEditHeaderLeft.Name = "checkEditHeaderLeft";
            this.checkEditHeaderLeft.Properties.Caption = resources.GetString("checkEditHeaderLeft.Properties.Caption");
            this.checkEditHeaderLeft.CheckedChanged += new System.EventHandler(this.checkEditHeader_CheckedChanged);
            // 
            // labelControlHeaderGridlines
            // 
            resources.ApplyResources(this.labelControlHeaderGridlines, "labelControlHeaderGridlines");
            this.labelControlHeaderGridlines.Name = "labelControlHeaderGridlines";
            // 
            // labelControlHeaderFrame
            // 
            resources.ApplyResources(this.labelControlHeaderFrame, "labelControlHeaderFrame");
            this.labelControlHeaderFrame.Name = "labelControlHeaderFrame";
            // 
            // checkEditContentHorizontalLines
            // 
            this.checkEditContentHorizontalLines.AllowDrop = true;
            resources.ApplyResources(this.checkEditContentHorizontalLines, "checkEditContentHorizontalLines");
            this.checkEditContentHorizontalLines.Name = "checkEditContentHorizontalLines";
            this.checkEditContentHorizontalLines.Properties.Caption = resources.GetString("checkEditContentHorizontalLines.Properties.Caption");
            this.checkEditContentHorizontalLines.CheckedChanged += new System.EventHandler(this.checkEditContent_CheckedChanged);
            // 
            // checkEditContentVerticalLines
            // 
            this.checkEditContentVerticalLines.AllowDrop = true;
            resources.ApplyResources(this.checkEditContentVerticalLines, "checkEditContentVerticalLines");
            this.checkEditContentVerticalLines.Name = "checkEditContentVerticalLines";
            this.checkEditContentVerticalLines.Properties.Caption = resources.GetString("checkEditContentVerticalLines.Properties.Caption");
            this.checkEditContentVerticalLines.CheckedChanged += new System.EventHandler(this.checkEditContent_CheckedChanged);
            // 
            // checkEditContentBottom
            // 
            this.checkEditContentBottom.AllowDrop = true;
            resources.ApplyResources(this.checkEditContentBottom, "checkEditContentBottom");
            this.checkEditContentBottom.Name = "checkEditContentBottom";
            this.checkEditContentBottom.Properties.Caption = resources.GetString("checkEditContentBottom.Properties.Caption");
            this.checkEditContentBottom.CheckedChanged += new System.EventHandler(this.checkEditContent_CheckedChanged);
            // 
            // checkEditContentTop
            // 
            this.checkEditContentTop.AllowDrop = true;
            resources.ApplyResources(this.checkEditContentTop, "checkEditContentTop");
            this.checkEditContentTop.Name = "checkEditContentTop";
            this.checkEditContentTop.Properties.Caption = resources.GetString("checkEditContentTop.Properties.Caption");
            this.checkEditContentTop.CheckedChanged += new System.EventHandler(this.checkEditContent_CheckedChanged);
            // 
            // checkEditContentRight
            // 
            resources.ApplyResources(this.checkEditContentRight, "checkEditContentRight");
            this.checkEditContentRight.Name = "checkEditContentRight";
            this.checkEditContentRight.Properties.Caption = resources.GetString("checkEditContentRight.Properties.Caption");
            this.checkEditContentRight.CheckedChanged += new System.EventHandler(this.checkEditContent_CheckedChanged);
            // 
            // checkEditContentLeft
            // 
            this.checkEditContentLeft.AllowDrop = true;
            resources.ApplyResources(this.checkEditContentLeft, "checkEditContentLeft");
            this.checkEditContentLeft.Name = "checkEditContentLeft";
            this.checkEditContentLeft.Properties.Caption = resources.GetString("checkEditContentLeft.Properties.Caption");
            this.checkEditContentLeft.CheckedChanged += new System.EventHandler(this.checkEditContent_CheckedChanged);
            // 
            // labelControlContentGridLines
            // 
            resources.ApplyResources(this.labelControlContentGridLines, "labelControlContentGridLines");
            this.labelControlContentGridLines.Name = "labelControlContentGridLines";
            // 
            // labelControlContentFrame
            // 
            resources.ApplyResources(this.labelControlContentFrame, "labelControlContentFrame");
            this.labelControlContentFrame.Name = "labelControlContentFrame";
            // 
            // simpleButtonAlternatingRowBackground
            // 
            resources.ApplyResources(this.simpleButtonAlternatingRowBackground, "simpleButtonAlternatingRowBackground");
            this.simpleButtonAlternatingRowBackground.Name = "simpleButtonAlternatingRowBackground";
            this.simpleButtonAlternatingRowBackground.Click += new System.EventHandler(this.simpleButtonAlternatingRowBackground_Click);
            // 
            // simpleButtonAlternatingRowForeground
            // 
            resources.ApplyResources(this.simpleButtonAlternatingRowForeground, "simpleButtonAlternatingRowForeground");
            this.simpleButtonAlternatingRowForeground.Name = "simpleButtonAlternatingRowForeground";
            this.simpleButtonAlternatingRowForeground.Click += new System.EventHandler(this.simpleButtonAlternatingRowForeground_Click);
            // 
            // panelAlternatingRowBackground
            // 
            this.panelAlternatingRowBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelAlternatingRowBackground, "panelAlternatingRowBackground");
            this.panelAlternatingRowBackground.Name = "panelAlternatingRowBackground";
            // 
            // panelAlternatingRowForeground
            // 
            this.panelAlternatingRowForeground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelAlternatingRowForeground, "panelAlternatingRowForeground");
            this.panelAlternatingRowForeground.Name = "panelAlternatingRowForeground";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // groupControlTableStyle
            // 
            resources.ApplyResources(this.groupControlTableStyle, "groupControlTableStyle");
            this.groupControlTableStyle.Controls.Add(this.pictureBoxBorderPreview);
            this.groupControlTableStyle.Controls.Add(this.simpleButtonAlternatingRowBackground);
            this.groupControlTableStyle.Controls.Add(this.labelControlContentFrame);
            this.groupControlTableStyle.Controls.Add(this.simpleButtonAlternatingRowForeground);
            this.groupControlTableStyle.Controls.Add(this.labelControlContentGridLines);
            this.groupControlTableStyle.Controls.Add(this.panelAlternatingRowBackground);
            this.groupControlTableStyle.Controls.Add(this.checkEditContentLeft);
            this.groupControlTableStyle.Controls.Add(this.panelAlternatingRowForeground);
            this.groupControlTableStyle.Controls.Add(this.checkEditContentRight);
            this.groupControlTableStyle.Controls.Add(this.labelControl2);
            this.groupControlTableStyle.Controls.Add(this.checkEditContentTop);
            this.groupControlTableStyle.Controls.Add(this.labelControl1);
            this.groupControlTableStyle.Controls.Add(this.checkEditContentBottom);
            this.groupControlTableStyle.Controls.Add(this.simpleButtonHeaderBackground);
            this.groupControlTableStyle.Controls.Add(this.checkEditContentVerticalLines);
            this.groupControlTableStyle.Controls.Add(this.simpleButtonHeaderForeground);
            this.groupControlTableStyle.Controls.Add(this.checkEditContentHorizontalLines);
            this.groupControlTableStyle.Controls.Add(this.panelHeaderBackground);
            this.groupControlTableStyle.Controls.Add(this.labelControlHeaderFrame);
            this.groupControlTableStyle.Controls.Add(this.panelHeaderForeground);
            this.groupControlTableStyle.Controls.Add(this.labelControlHeaderGridlines);
            this.groupControlTableStyle.Controls.Add(this.labelControlHeaderForeground);
            this.groupControlTableStyle.Controls.Add(this.checkEditHeaderLeft);
            this.groupControlTableStyle.Controls.Add(this.labelControlHeaderBackground);
            this.groupControlTableStyle.Controls.Add(this.checkEditHeaderRight);
            this.groupControlTableStyle.Controls.Add(this.checkEditHeaderTop);
            this.groupControlTableStyle.Controls.Add(this.checkEditHeaderVerticalLines);
            this.groupControlTableStyle.Controls.Add(this.checkEditHeaderBottom);
            this.groupControlTableStyle.Name = "groupControlTableStyle";
            // 
            // groupControlKeyValuePairStyle
            // 
            resources.ApplyResources(this.groupControlKeyValuePairStyle, "groupControlKeyValuePairStyle");
            this.groupControlKeyValuePairStyle.Controls.Add(this.simpleButtonAltRowBackgroundKVP);
            this.groupControlKeyValuePairStyle.Controls.Add(this.simpleButtonAltRowForegroundKVP);
            this.groupControlKeyValuePairStyle.Controls.Add(this.panelAltRowBackgroundKVP);
            this.groupControlKeyValuePairStyle.Controls.Add(this.labelControlAltRowBackgroundKVP);
            this.groupControlKeyValuePairStyle.Controls.Add(this.panelAltRowForegroundKVP);
            this.groupControlKeyValuePairStyle.Controls.Add(this.labelControlAltRowForegroundKVP);
            this.groupControlKeyValuePairStyle.Name = "groupControlKeyValuePairStyle";
            // 
            // simpleButtonAltRowBackgroundKVP
            // 
            resources.ApplyResources(this.simpleButtonAltRowBackgroundKVP, "simpleButtonAltRowBackgroundKVP");
            this.simpleButtonAltRowBackgroundKVP.Name = "simpleButtonAltRowBackgroundKVP";
            this.simpleButtonAltRowBackgroundKVP.Click += new System.EventHandler(this.simpleButtonAltRowBackgroundKVP_Click);
            // 
            // simpleButtonAltRowForegroundKVP
            // 
            resources.ApplyResources(this.simpleButtonAltRowForegroundKVP, "simpleButtonAltRowForegroundKVP");
            this.simpleButtonAltRowForegroundKVP.Name = "simpleButtonAltRowForegroundKVP";
            this.simpleButtonAltRowForegroundKVP.Click += new System.EventHandler(this.simpleButtonAltRowForegroundKVP_Click);
            // 
            // panelAltRowBackgroundKVP
            // 
            this.panelAltRowBackgroundKVP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelAltRowBackgroundKVP, "panelAltRowBackgroundKVP");
            this.panelAltRowBackgroundKVP.Name = "panelAltRowBackgroundKVP";
            // 
            // labelControlAltRowBackgroundKVP
            // 
            resources.ApplyResources(this.labelControlAltRowBackgroundKVP, "labelControlAltRowBackgroundKVP");
            this.labelControlAltRowBackgroundKVP.Name = "labelControlAltRowBackgroundKVP";
            // 
            // panelAltRowForegroundKVP
            // 
            this.panelAltRowForegroundKVP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelAltRowForegroundKVP, "panelAltRowForegroundKVP");
            this.panelAltRowForegroundKVP.Name = "panelAltRowForegroundKVP";
            // 
            // labelControlAltRowForegroundKVP
            // 
            resources.ApplyResources(this.labelControlAltRowForegroundKVP, "labelControlAltRowForegroundKVP");
            this.labelControlAltRowForegroundKVP.Name = "labelControlAltRowForegroundKVP";
            // 
            // groupControlSpectrumData
            // 
            resources.ApplyResources(this.groupControlSpectrumData, "groupControlSpectrumData");
            this.groupControlSpectrumData.Controls.Add(this.simpleButtonHeaderBackgroundSPS);
            this.groupControlSpectrumData.Controls.Add(this.simpleButtonHeaderForegroundSPS);
            this.groupControlSpectrumData.Controls.Add(this.panelHeaderBackgroundSPS);
            this.groupControlSpectrumData.Controls.Add(this.labelControlHeaderBackgroundSPS);
            this.groupControlSpectrumData.Controls.Add(this.panelHeaderForegroundSPS);
            this.groupControlSpectrumData.Controls.Add(this.labelControlHeaderForegroundSPS);
            this.groupControlSpectrumData.Name = "groupControlSpectrumData";
            // 
            // simpleButtonHeaderBackgroundSPS
            // 
            resources.ApplyResources(this.simpleButtonHeaderBackgroundSPS, "simpleButtonHeaderBackgroundSPS");
            this.simpleButtonHeaderBackgroundSPS.Name = "simpleButtonHeaderBackgroundSPS";
            this.simpleButtonHeaderBackgroundSPS.Click += new System.EventHandler(this.simpleButtonHeaderBackgroundSPS_Click);
            // 
            // simpleButtonHeaderForegroundSPS
            // 
            resources.ApplyResources(this.simpleButtonHeaderForegroundSPS, "simpleButtonHeaderForegroundSPS");
            this.simpleButtonHeaderForegroundSPS.Name = "simpleButtonHeaderForegroundSPS";
            this.simpleButtonHeaderForegroundSPS.Click += new System.EventHandler(this.simpleButtonHeaderForegroundSPS_Click);
            // 
            // panelHeaderBackgroundSPS
            // 
            this.panelHeaderBackgroundSPS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelHeaderBackgroundSPS, "panelHeaderBackgroundSPS");
            this.panelHeaderBackgroundSPS.Name = "panelHeaderBackgroundSPS";
            // 
            // labelControlHeaderBackgroundSPS
            // 
            resources.ApplyResources(this.labelControlHeaderBackgroundSPS, "labelControlHeaderBackgroundSPS");
            this.labelControlHeaderBackgroundSPS.Name = "labelControlHeaderBackgroundSPS";
            // 
            // panelHeaderForegroundSPS
            // 
            this.panelHeaderForegroundSPS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelHeaderForegroundSPS, "panelHeaderForegroundSPS");
            this.panelHeaderForegroundSPS.Name = "panelHeaderForegroundSPS";
            // 
            // labelControlHeaderForegroundSPS
            // 
            resources.ApplyResources(this.labelControlHeaderForegroundSPS, "labelControlHeaderForegroundSPS");
            this.labelControlHeaderForegroundSPS.Name = "labelControlHeaderForegroundSPS";
            // 
            // ReportStyleConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumScrollSize = new System.Drawing.Size(597, 291);
            this.Name = "ReportStyleConfigurationControl";
            this.Load += new System.EventHandler(this.TableStyleConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBorderPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderVerticalLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderBottom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderTop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHeaderLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentHorizontalLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentVerticalLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentBottom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentTop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTableStyle)).EndInit();
            this.groupControlTableStyle.ResumeLayout(false);
            this.groupControlTableStyle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlKeyValuePairStyle)).EndInit();
            this.groupControlKeyValuePairStyle.ResumeLayout(false);
            this.groupControlKeyValuePairStyle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumData)).EndInit();
            this.groupControlSpectrumData.ResumeLayout(false);
            this.groupControlSpectrumData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        /// <summary>
        /// Setup for this page, based on the type of Report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableStyleConfigurationControl_Load(object sender, System.EventArgs e)
        {
            // Picks the visible groups from reportType as it stands when the control loads.
            // Assigning ReportType after Load changes nothing on screen.
            switch (reportType)
            {
                // Constant is the only report type that shows the spectrum-data colour group.
                case ReportTypeEnum.Constant:
                    groupControlTableStyle.Visible = true;
                    groupControlKeyValuePairStyle.Visible = true;
                    groupControlSpectrumData.Visible = true;
                    break;

                // Log and DataLogger reports get identical visibility: the table and key-value
                // groups are shown and the spectrum-data group is hidden.
                case ReportTypeEnum.Log:
                    groupControlTableStyle.Visible = true;
                    groupControlKeyValuePairStyle.Visible = true;
                    groupControlSpectrumData.Visible = false;
                    break;

                case ReportTypeEnum.DataLogger:
                    groupControlTableStyle.Visible = true;
                    groupControlKeyValuePairStyle.Visible = true;
                    groupControlSpectrumData.Visible = false;
                    break;

                // Any other report type keeps the visibility set by the designer resources.
                default:
                    break;
            }
        }

        /// <summary>
        /// Write the style settings into the report object
        /// </summary>
        public override void Apply()
        {
            // The base Apply runs first, and then this override writes its own values into
            // reportImpl.
            base.Apply();
            //Clear out the current list of borders.
            this.reportImpl.ReportDs.Borders.Clear();
            // Cells 0 to 2 are the header row. The four flags in each row are, in order, the
            // values the setter reads back as Left, Right, Top and Bottom, and the last argument
            // is the cell type. The header vertical-lines box fills the inner sides: the right
            // side of cell 0, both sides of cell 1 and the left side of cell 2.
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), checkEditHeaderLeft.Checked, checkEditHeaderVerticalLines.Checked, checkEditHeaderTop.Checked, checkEditHeaderBottom.Checked, 0);
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), checkEditHeaderVerticalLines.Checked, checkEditHeaderVerticalLines.Checked, checkEditHeaderTop.Checked, checkEditHeaderBottom.Checked, 1);
            // Only cell 2 carries the header's right frame flag, and the setter reads HeaderRight
            // back from this cell alone.
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), checkEditHeaderVerticalLines.Checked, checkEditHeaderRight.Checked, checkEditHeaderTop.Checked, checkEditHeaderBottom.Checked, 2);
            
            //Add in 9 more to each the outermost of the two tables
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), checkEditContentLeft.Checked, checkEditContentVerticalLines.Checked, checkEditContentTop.Checked, checkEditContentHorizontalLines.Checked, 3);
            // With the row above, cells 3 to 5 form the left content column. Only cell 3 takes the
            // content top flag and only cell 5 the content bottom flag, while cells 3 and 4 use
            // horizontal lines as their bottom. Example: with Top checked, Bottom unchecked and
            // HorizontalLines checked, cell 3 gets top true and bottom true, cell 4 gets top false
            // and bottom true, and cell 5 gets both false.
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), checkEditContentLeft.Checked, checkEditContentVerticalLines.Checked, false, checkEditContentHorizontalLines.Checked, 4);
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), checkEditContentLeft.Checked, checkEditContentVerticalLines.Checked, false, checkEditContentBottom.Checked, 5);
            // Cells 6 to 8 form the right column. Their left flag is always false and their right
            // flag is the content right frame; top and bottom follow the same pattern as cells 3
            // to 5.
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), false, checkEditContentRight.Checked, checkEditContentTop.Checked, checkEditContentHorizontalLines.Checked, 6);
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), false, checkEditContentRight.Checked, false, checkEditContentHorizontalLines.Checked, 7);
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), false, checkEditContentRight.Checked, false, checkEditContentBottom.Checked, 8);
            // Cells 9 to 11 are inner cells: left is always false and right carries the
            // vertical-lines flag. Cell type 11 is added before 10, and the order does not matter
            // because the setter finds each row by its CellType.
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), false, checkEditContentVerticalLines.Checked, checkEditContentTop.Checked, checkEditContentHorizontalLines.Checked, 9);
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), false, checkEditContentVerticalLines.Checked, false, checkEditContentHorizontalLines.Checked, 11);
            // Cell 10 is the only inner cell whose bottom takes the content bottom frame, which
            // matches the setter reading ContentBottom from cells 5, 10 and 8.
            this.reportImpl.ReportDs.Borders.AddBordersRow(SequentialGuidCreator.NewGuid(), false, checkEditContentVerticalLines.Checked, false, checkEditContentBottom.Checked, 10);
            
            //Save the style elements to the new properties.
            this.reportImpl.TableHeaderForeground = panelHeaderForeground.BackColor;
            // All eight colours are copied whatever groups the Load handler made visible, so a
            // hidden group still writes back the colour its swatch holds.
            this.reportImpl.TableHeaderBackground = panelHeaderBackground.BackColor;
            this.reportImpl.TableAlternatingRowForeground = panelAlternatingRowForeground.BackColor;
            this.reportImpl.TableAlternatingRowBackground = panelAlternatingRowBackground.BackColor;
            this.reportImpl.KeyValueAlternatingRowForeground = panelAltRowForegroundKVP.BackColor;
            this.reportImpl.KeyValueAlternatingRowBackground = panelAltRowBackgroundKVP.BackColor;
            this.reportImpl.SpectrumDataHeaderForeground = panelHeaderForegroundSPS.BackColor;
            this.reportImpl.SpectrumDataHeaderBackground = panelHeaderBackgroundSPS.BackColor;
        }

        /// <summary>
        /// Set the Report object
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportImpl ReportImpl
        {
            // Returns the held instance, which carries the edited values once Apply has run.
            get { return reportImpl; }
            set
            {
                // In design mode the whole body is skipped, so the designer neither stores the
                // value nor reads border rows or colours from it.
                if (!this.DesignMode)
                {
                    // Stored first so that Apply later writes into the same object whose values
                    // are shown here.
                    this.reportImpl = value;

                    //start with the tables since they can be blank
                    #region Borders Table Guidance
                    //There are 12 cells needed
                    //cell 0 - top left header of the main table
                    //cell 1 - header for the main table
                    //cell 2 - top right header of the main table
                    //cell 3 - top left content of the main table
                    //cell 4 - main table content (gets repeated down, so first cell)
                    //cell 5 - bottom left content of the main table
                    //cell 6 - far right content of the main table (gets repeated down, so first cell)
                    //cell 7 - main table content (right cell), (gets repeated down, so first cell)
                    //cell 8 - bottom right content of the main table
                    //cell 9 - content of the data table (gets repeated down and right, so first cell)
                    //cell 10 - bottom left content of the data table
                    //cell 11 - bottom content of the data table (gets repeated right, so the first cell)
                    #endregion

                    BordersRow cell0 = null;
                    BordersRow cell1 = null;
                    BordersRow cell2 = null;
                    BordersRow cell3 = null;
                    BordersRow cell4 = null;
                    BordersRow cell5 = null;
                    BordersRow cell6 = null;
                    BordersRow cell7 = null;
                    BordersRow cell8 = null;
                    BordersRow cell9 = null;
                    BordersRow cell10 = null;
                    BordersRow cell11 = null;

                    //Defaults will be all checked
                    if (reportImpl.BordersRows.Count == 0)
                    {
                        // An empty set of border rows means no saved style. Every frame box and
                        // vertical-lines box starts checked, and only content horizontal lines
                        // start unchecked. Each Checked assignment raises CheckedChanged, so the
                        // preview is redrawn after every line.
                        checkEditHeaderLeft.Checked = true;
                        checkEditHeaderRight.Checked = true;
                        checkEditHeaderTop.Checked = true;
                        checkEditHeaderBottom.Checked = true;
                        checkEditHeaderVerticalLines.Checked = true;
                        checkEditContentLeft.Checked = true;
                        checkEditContentRight.Checked = true;
                        checkEditContentTop.Checked = true;
                        checkEditContentBottom.Checked = true;
                        checkEditContentVerticalLines.Checked = true;
                        checkEditContentHorizontalLines.Checked = false;
                    }
                    else
                    {
                        //Read in the borders
                        foreach (BordersRow borderRow in this.reportImpl.BordersRows)
                        {
                            // Each row is kept under its CellType. A later row with the same type
                            // replaces the earlier one, and types outside 0 to 11 are ignored. All
                            // twelve variables are dereferenced below, so a non-empty set is
                            // expected to contain every type from 0 to 11.
                            switch (borderRow.CellType)
                            {
                                case 0:
                                    cell0 = borderRow;
                                    break;
                                case 1:
                                    cell1 = borderRow;
                                    break;
                                case 2:
                                    cell2 = borderRow;
                                    break;
                                case 3:
                                    cell3 = borderRow;
                                    break;
                                case 4:
                                    cell4 = borderRow;
                                    break;
                                case 5:
                                    cell5 = borderRow;
                                    break;
                                case 6:
                                    cell6 = borderRow;
                                    break;
                                case 7:
                                    cell7 = borderRow;
                                    break;
                                case 8:
                                    cell8 = borderRow;
                                    break;
                                case 9:
                                    cell9 = borderRow;
                                    break;
                                case 10:
                                    cell10 = borderRow;
                                    break;
                                case 11:
                                    cell11 = borderRow;
                                    break;
                                default:
                                    break;
                            }
                        }

                        //Set the defaults for the gui
                        checkEditHeaderTop.Checked = cell0.Top && cell1.Top && cell2.Top;
                        // A checkbox is checked only when every cell sharing that edge has the
                        // flag set, which reverses how Apply spreads one checkbox over several
                        // cells. Example: if cell 1 bottom is false while cells 0 and 2 are true,
                        // HeaderBottom shows unchecked, and the next Apply writes false to all
                        // three cells.
                        checkEditHeaderBottom.Checked = cell0.Bottom && cell1.Bottom && cell2.Bottom;
                        checkEditHeaderLeft.Checked = cell0.Left;
                        checkEditHeaderRight.Checked = cell2.Right;
                        // Header vertical lines are read from the right side of cells 0 and 1
                        // only. The left sides of cells 1 and 2, which Apply also sets, are not
                        // consulted.
                        checkEditHeaderVerticalLines.Checked = cell0.Right && cell1.Right;
                        checkEditContentTop.Checked = cell3.Top && cell9.Top && cell6.Top;
                        checkEditContentBottom.Checked = cell5.Bottom && cell10.Bottom && cell8.Bottom;
                        checkEditContentLeft.Checked = cell3.Left && cell4.Left && cell5.Left;
                        checkEditContentRight.Checked = cell6.Right && cell7.Right && cell8.Right;
                        // The inner vertical and horizontal checks gather every cell that Apply
                        // gives that flag. A row set written by Apply therefore reads back to the
                        // same checkbox states.
                        checkEditContentVerticalLines.Checked = cell3.Right && cell4.Right && cell5.Right && cell9.Right && cell10.Right && cell11.Right;
                        checkEditContentHorizontalLines.Checked = cell3.Bottom && cell4.Bottom && cell9.Bottom && cell11.Bottom && cell6.Bottom && cell7.Bottom;
                    }

                    //Now we can render the color style of the tables
                    panelHeaderForeground.BackColor = reportImpl.TableHeaderForeground;
                    // The swatches are filled before DrawBorderPreview so that its shading uses
                    // the loaded header and alternating-row backgrounds. The redraws raised by the
                    // checkbox changes above used the previous swatch colours.
                    panelHeaderBackground.BackColor = reportImpl.TableHeaderBackground;
                    panelAlternatingRowForeground.BackColor = reportImpl.TableAlternatingRowForeground;
                    panelAlternatingRowBackground.BackColor = reportImpl.TableAlternatingRowBackground;
                    DrawBorderPreview();
                    // The key-value and spectrum colours play no part in the preview, so they can
                    // be set after it is drawn.
                    panelAltRowForegroundKVP.BackColor = reportImpl.KeyValueAlternatingRowForeground;
                    panelAltRowBackgroundKVP.BackColor = reportImpl.KeyValueAlternatingRowBackground;
                    panelHeaderForegroundSPS.BackColor = reportImpl.SpectrumDataHeaderForeground;
                    panelHeaderBackgroundSPS.BackColor = reportImpl.SpectrumDataHeaderBackground;
                    
                }
            }
        }

        /// <summary>
        /// Set the Report Type
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportTypeEnum ReportType
        {
            get { return reportType; }
            // A plain field write with no redraw; the value takes effect only when the Load
            // handler reads it.
            set { reportType = value; }
        }
        /// <summary>
        /// Since we're changing a lot of stuff in the Table Style form.
        /// We can't just wait for the Changed event to strut in and fix
        /// the bottom left corner.
        /// </summary>
        public void DrawBorderPreview()
        {
            //Create an empty Bitmap.
            Bitmap myBitmap = new Bitmap(pictureBoxBorderPreview.Width, pictureBoxBorderPreview.Height);

            //Create a graphics object from the bitmap.
            Graphics graphics = Graphics.FromImage(myBitmap);

            //Make some pens
            Pen PenDarkLine = new Pen(Color.Black);
            // The dark pen marks a checked border and the light dash-dot pen an unchecked one.
            // Every edge is drawn either way, so the preview shows each line position in both
            // states.
            Pen PenLightLine = new Pen(Color.LightGray);
            PenLightLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;

            //Create some Brushes
            SolidBrush SolidBrushHeader = new SolidBrush(panelHeaderBackground.BackColor);
            // Only the two background colours are painted; foreground colours do not appear in the
            // preview.
            SolidBrush SolidBrushOdd = new SolidBrush(panelAlternatingRowBackground.BackColor);

            //Fill two rectangles to create the shading.
            graphics.FillRectangle(SolidBrushHeader, 5, 5, 90, 30);
            // The sample is a 90 by 120 pixel grid starting at (5, 5). It has a header band from y
            // 5 to 35, then three content rows of 30 pixels ending at y 125. This brush shades the
            // middle content row, from y 65 to 95, as the alternating row.
            graphics.FillRectangle(SolidBrushOdd, 5, 65, 90, 30);

            //cell 0 - top left header of the main table
            //cell 1 - header for the main table
            //cell 2 - top right header of the main table
            //cell 3 - top left content of the main table
            //cell 4 - main table content (gets repeated down, so first cell)
            //cell 5 - bottom left content of the main table
            //cell 6 - far right content of the main table (gets repeated down, so first cell)
            //cell 7 - main table content (right cell), (gets repeated down, so first cell)
            //cell 8 - bottom right content of the main table
            //cell 9 - content of the data table (gets repeated down and right, so first cell)
            //cell 10 - bottom left content of the data table
            //cell 11 - bottom content of the data table (gets repeated right, so the first cell)

            if (checkEditHeaderTop.Checked)
                graphics.DrawLine(PenDarkLine, 5, 5, 95, 5);
            else
                graphics.DrawLine(PenLightLine, 5, 5, 95, 5);
            // The header bottom is drawn at y 34, one pixel above the content top at y 35, so the
            // two lines show as separate strokes in the preview.
            if (checkEditHeaderBottom.Checked)
                graphics.DrawLine(PenDarkLine, 5, 34, 95, 34);
            else
                graphics.DrawLine(PenLightLine, 5, 34, 95, 34);
            if (checkEditHeaderLeft.Checked)
                graphics.DrawLine(PenDarkLine, 5, 5, 5, 35);
            else
                graphics.DrawLine(PenLightLine, 5, 5, 5, 35);
            if (checkEditHeaderRight.Checked)
                graphics.DrawLine(PenDarkLine, 95, 5, 95, 35);
            else
                graphics.DrawLine(PenLightLine, 95, 5, 95, 35);

            // Columns are 30 pixels wide, so the inner dividers fall at x 35 and 65 within the 5
            // to 95 span, and one checkbox draws both of them.
            if (checkEditHeaderVerticalLines.Checked)
            {
                graphics.DrawLine(PenDarkLine, 35, 5, 35, 35);
                graphics.DrawLine(PenDarkLine, 65, 5, 65, 35);
                
            }
            else
            {
                graphics.DrawLine(PenLightLine, 35, 5, 35, 35);
                graphics.DrawLine(PenLightLine, 65, 5, 65, 35);
            }

            //Draw the next six lines of the sample table based on the Checked boxes all top, bottom, left, right bars are connceted
            //so the corners are predicated on the default lines being black.
            if (checkEditContentTop.Checked)
                graphics.DrawLine(PenDarkLine, 5, 35, 95, 35);
            else
                graphics.DrawLine(PenLightLine, 5, 35, 95, 35);
            // The content frame spans y 35 to 125, and its top line runs along the lower edge of
            // the header band.
            if (checkEditContentBottom.Checked)
                graphics.DrawLine(PenDarkLine, 5, 125, 95, 125);
            else
                graphics.DrawLine(PenLightLine, 5, 125, 95, 125);
            if (checkEditContentLeft.Checked)
                graphics.DrawLine(PenDarkLine, 5, 35, 5, 125);
            else
                graphics.DrawLine(PenLightLine, 5, 35, 5, 125);
            if (checkEditContentRight.Checked)
                graphics.DrawLine(PenDarkLine, 95, 35, 95, 125);
            else
                graphics.DrawLine(PenLightLine, 95, 35, 95, 125);

            // Uses the same x positions as the header dividers, extended down through the three
            // content rows.
            if (checkEditContentVerticalLines.Checked)
            {
                graphics.DrawLine(PenDarkLine, 35, 35, 35, 125);
                graphics.DrawLine(PenDarkLine, 65, 35, 65, 125);
                
            }
            else
            {
                graphics.DrawLine(PenLightLine, 35, 35, 35, 125);
                graphics.DrawLine(PenLightLine, 65, 35, 65, 125);
            }

            // The row dividers at y 65 and 95 split the content into three 30 pixel rows, and they
            // also bound the shaded alternating row.
            if (checkEditContentHorizontalLines.Checked)
            {
                //Draw Row divider lines.
                graphics.DrawLine(PenDarkLine, 5, 65, 95, 65);
                graphics.DrawLine(PenDarkLine, 5, 95, 95, 95);
            }
            else
            {
                //Draw Row divider lines.
                graphics.DrawLine(PenLightLine, 5, 65, 95, 65);
                graphics.DrawLine(PenLightLine, 5, 95, 95, 95);
            }

            //Set the Image property of the PictureBox to the Bitmap.
            pictureBoxBorderPreview.Image = myBitmap;
        }
        /// <summary>
        /// Trigger the redraw of the border preview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkEditHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            // Shared by all five header checkboxes. The preview is rebuilt from every control, not
            // just the one that changed.
            DrawBorderPreview();
        }
        /// <summary>
        /// Trigger the redraw of the border preview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkEditContent_CheckedChanged(object sender, System.EventArgs e)
        {
            // Shared by all six content checkboxes and, like the header handler, rebuilds the
            // whole preview.
            DrawBorderPreview();
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonAlternatingRowForeground_Click(object sender, System.EventArgs e)
        {
            // The dialog opens on the swatch's current colour, and the swatch takes whatever
            // colour it returns before the preview is rebuilt.
            panelAlternatingRowForeground.BackColor = SelectColor(this.panelAlternatingRowForeground.BackColor);
            DrawBorderPreview();
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonAlternatingRowBackground_Click(object sender, System.EventArgs e)
        {
            panelAlternatingRowBackground.BackColor = SelectColor(this.panelAlternatingRowBackground.BackColor);
            DrawBorderPreview();
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonHeaderForeground_Click(object sender, System.EventArgs e)
        {
            panelHeaderForeground.BackColor = SelectColor(this.panelHeaderForeground.BackColor);
            DrawBorderPreview();
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonHeaderBackground_Click(object sender, System.EventArgs e)
        {
            panelHeaderBackground.BackColor = SelectColor(this.panelHeaderBackground.BackColor);
            DrawBorderPreview();
        }

        /// <summary>
        /// Create a standard dialog for color options
        /// </summary>
        /// <param name="initialColor"></param>
        /// <returns></returns>
        private static System.Drawing.Color SelectColor(System.Drawing.Color initialColor)
        {
            // A new dialog is created on each call and opens fully expanded, with custom colours
            // allowed.
            System.Windows.Forms.ColorDialog oColorDialog = new System.Windows.Forms.ColorDialog();
            oColorDialog.AllowFullOpen = true;
            oColorDialog.AnyColor = true;
            oColorDialog.SolidColorOnly = false;
            oColorDialog.ShowHelp = true;
            oColorDialog.FullOpen = true;
            oColorDialog.Color = initialColor;
            // Afterwards the method returns the dialog's Color property, which was preset to
            // initialColor.
            oColorDialog.ShowDialog();
            return oColorDialog.Color;
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonAltRowForegroundKVP_Click(object sender, EventArgs e)
        {
            // Only the swatch changes here; key-value colours are not part of the preview, so no
            // redraw follows.
            this.panelAltRowForegroundKVP.BackColor = SelectColor(this.panelAltRowForegroundKVP.BackColor);
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonAltRowBackgroundKVP_Click(object sender, EventArgs e)
        {
            this.panelAltRowBackgroundKVP.BackColor = SelectColor(this.panelAltRowBackgroundKVP.BackColor);
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonHeaderForegroundSPS_Click(object sender, EventArgs e)
        {
            // Only the swatch changes here; spectrum-data colours are not part of the preview, so
            // no redraw follows.
            this.panelHeaderForegroundSPS.BackColor = SelectColor(this.panelHeaderForegroundSPS.BackColor);
        }
        /// <summary>
        /// Show the users color options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonHeaderBackgroundSPS_Click(object sender, EventArgs e)
        {
            this.panelHeaderBackgroundSPS.BackColor = SelectColor(this.panelHeaderBackgroundSPS.BackColor);
        }
    }
}
