/*
 * Lets the user choose which trend chart attributes are visible and how tolerances and lines are
 * drawn, and keeps the choices in a TrendChartSettingsDS. Setting TrendChartSettingsDs rebuilds
 * the attribute list from the QC display data, binds it to the grid and loads the first settings
 * row into the check boxes and line style combo. Apply works the other way: it clears the dataset,
 * then writes one attributes row per listed attribute plus a single settings row. ApplyGridChanges
 * closes the grid's active editor, so a cell still being edited can reach the bound list before
 * Apply reads it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.QC.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.Report
{
    public class TrendChartConfigurationControl : ReportConfigurationControl
    {
        private TrendChartSettingsDS trendChartSettingsDs = new TrendChartSettingsDS();
        private BindingList<QCTableColumn> trendChartAttributes; 
        
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControlTrendAttributes;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewTrendAttributes;
        private DevExpress.XtraEditors.CheckEdit checkEditGroupBreakdowns;
        private DevExpress.XtraEditors.CheckEdit checkEditTolerances;
        private DevExpress.XtraEditors.LabelControl labelControlTolerances;
        private DevExpress.XtraEditors.CheckEdit checkEditLine;
        private DevExpress.XtraEditors.CheckEdit checkEditFilledArea;
        private DevExpress.XtraEditors.CheckEdit checkEditBorderline;
        private DevExpress.XtraEditors.CheckEdit checkEditMarkDots;
        private DevExpress.XtraEditors.LabelControl labelControlDisplay;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLineStyle;
        private GridColumn gridColumnLabel;
        private GridColumn gridColumnVisible;

        public TrendChartConfigurationControl()
        {
            InitializeComponent();

            // The combo is filled and set to its first entry here, so Apply always has a selected
            // LineStyle to cast even if no settings are ever loaded.
            comboBoxEditLineStyle.Properties.Items.AddRange(Selratia.Domain.Constants.LineStyle.LineStyles);
            comboBoxEditLineStyle.SelectedIndex = 0;
        }

        public override void ApplyGridChanges()
        {
            gridViewTrendAttributes.RefreshEditor(false);
            gridViewTrendAttributes.CloseEditor();
        }

        public override void Apply()
        {
            base.Apply();

            // Both tables are emptied first, so each Apply replaces the earlier contents instead
            // of adding to them.
            trendChartSettingsDs.Attributes.Clear();
            trendChartSettingsDs.TrendChartSettings.Clear();

            foreach (QCTableColumn attribute in TrendChartAttributes)
            {
                trendChartSettingsDs.Attributes.AddAttributesRow(attribute.Name, attribute.Visible);
            }

            // Each Apply gives the settings row a new sequential GUID. The line style is stored as
            // the Code of the selected LineStyle.
            trendChartSettingsDs.TrendChartSettings.AddTrendChartSettingsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                checkEditGroupBreakdowns.Checked,
                checkEditTolerances.Checked,
                checkEditBorderline.Checked,
                checkEditMarkDots.Checked,
                checkEditFilledArea.Checked,
                ((Selratia.Domain.Constants.LineStyle)comboBoxEditLineStyle.SelectedItem).Code, true);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TrendChartSettingsDS TrendChartSettingsDs
        {
            get { return trendChartSettingsDs; }
            set 
            { 
                trendChartSettingsDs = value;

                GenerateAttributeList();
                gridControlTrendAttributes.DataSource = TrendChartAttributes;

                // With no settings rows, the check boxes and combo keep their current states, and
                // only the attribute list is rebuilt and rebound.
                if (trendChartSettingsDs.TrendChartSettings.Count > 0)
                {
                    TrendChartSettingsDS.TrendChartSettingsRow row = trendChartSettingsDs.TrendChartSettings[0];
                    // A null column falls back to a default: group breakdowns off, while
                    // tolerances, borderline, mark dots and filled area are on.
                    checkEditGroupBreakdowns.Checked = !row.IsGroupByBreakdownsNull() && row.GroupByBreakdowns;
                    checkEditTolerances.Checked = row.IsShowTolerancesNull() || row.ShowTolerances;
                    checkEditBorderline.Checked = row.IsShowBorderlineNull() || row.ShowBorderline;
                    checkEditMarkDots.Checked = row.IsMarkDotsNull() || row.MarkDots;
                    checkEditFilledArea.Checked = row.IsFillTolerancesNull() || row.FillTolerances;
                    // Line and filled area share radio group 0, so the line option is always set
                    // to the opposite of filled area.
                    checkEditLine.Checked = !checkEditFilledArea.Checked;
                    comboBoxEditLineStyle.SelectedIndex = row.IsLineStyleNull() ? 0 : row.LineStyle;
                }
            }
        }

        private BindingList<QCTableColumn> TrendChartAttributes
        {
            get
            {
                // Built on first read, so Apply works even if the dataset setter has never run.
                if (trendChartAttributes == null)
                {
                    GenerateAttributeList();
                }

                return trendChartAttributes;
            }
        }

        private void GenerateAttributeList()
        {
            trendChartAttributes = new BindingList<QCTableColumn>();

            // Each QC trend attribute is copied and starts hidden. It becomes visible only if an
            // Attributes row has the same name, and when several rows match, the last one wins.
            foreach (QCTableColumn attribute in Selratia.QC.Model.QcDisplayData.TrendChartAttributes)
            {
                QCTableColumn newColumn = new QCTableColumn(attribute);
                newColumn.Visible = false;

                foreach (TrendChartSettingsDS.AttributesRow row in trendChartSettingsDs.Attributes)
                {
                    if (row.Name == newColumn.Name)
                    {
                        newColumn.Visible = row.Visible;
                    }
                }

                trendChartAttributes.Add(newColumn);
            }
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrendChartConfigurationControl));
            this.gridControlTrendAttributes = new DevExpress.XtraGrid.GridControl();
            this.gridViewTrendAttributes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnLabel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnVisible = new DevExpress.XtraGrid.Columns.GridColumn();
            this.checkEditGroupBreakdowns = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditTolerances = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlTolerances = new DevExpress.XtraEditors.LabelControl();
            this.checkEditLine = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditFilledArea = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditBorderline = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditMarkDots = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlDisplay = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditLineStyle = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTrendAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTrendAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGroupBreakdowns.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTolerances.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFilledArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBorderline.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMarkDots.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLineStyle.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.comboBoxEditLineStyle);
            this.scrollableArea.Controls.Add(this.labelControlDisplay);
            this.scrollableArea.Controls.Add(this.checkEditMarkDots);
            this.scrollableArea.Controls.Add(this.checkEditBorderline);
            this.scrollableArea.Controls.Add(this.checkEditFilledArea);
            this.scrollableArea.Controls.Add(this.checkEditLine);
            this.scrollableArea.Controls.Add(this.labelControlTolerances);
            this.scrollableArea.Controls.Add(this.checkEditTolerances);
            this.scrollableArea.Controls.Add(this.checkEditGroupBreakdowns);
            this.scrollableArea.Controls.Add(this.gridControlTrendAttributes);
            this.scrollableArea.MinimumSize = new System.Drawing.Size(408, 381);
            resources.ApplyResources(this.scrollableArea, "scrollableArea");
            // 
            // gridControlTrendAttributes
            // 
            resources.ApplyResources(this.gridControlTrendAttributes, "gridControlTrendAttributes");
            this.gridControlTrendAttributes.MainView = this.gridViewTrendAttributes;
            this.gridControlTrendAttributes.Name = "gridControlTrendAttributes";
            this.gridControlTrendAttributes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTrendAttributes});
            // 
            // gridViewTrendAttributes
            // 
            this.gridViewTrendAttributes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnLabel,
            this.gridColumnVisible});
            this.gridViewTrendAttributes.GridControl = this.gridControlTrendAttributes;
            this.gridViewTrendAttributes.Name = "gridViewTrendAttributes";
            this.gridViewTrendAttributes.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewTrendAttributes.OptionsFilter.AllowFilterEditor = false;
            this.gridViewTrendAttributes.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewTrendAttributes.OptionsMenu.EnableColumnMenu = false;
            this.gridViewTrendAttributes.OptionsMenu.EnableFooterMenu = false;
            this.gridViewTrendAttributes.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewTrendAttributes.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewTrendAttributes.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewTrendAttributes.OptionsView.ShowColumnHeaders = false;
            this.gridViewTrendAttributes.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewTrendAttributes.OptionsView.ShowGroupPanel = false;
            this.gridViewTrendAttributes.OptionsView.ShowIndicator = false;
            // 
            // gridColumnLabel
            // 
            resources.ApplyResources(this.gridColumnLabel, "gridColumnLabel");
            this.gridColumnLabel.FieldName = "ColumnCaption";
            this.gridColumnLabel.Name = "gridColumnLabel";
            this.gridColumnLabel.OptionsColumn.AllowEdit = false;
            this.gridColumnLabel.OptionsColumn.AllowFocus = false;
            // 
            // gridColumnVisible
            // 
            resources.ApplyResources(this.gridColumnVisible, "gridColumnVisible");
            this.gridColumnVisible.FieldName = "Visible";
            this.gridColumnVisible.Name = "gridColumnVisible";
            // 
            // checkEditGroupBreakdowns
            // 
            resources.ApplyResources(this.checkEditGroupBreakdowns, "checkEditGroupBreakdowns");
            this.checkEditGroupBreakdowns.Name = "checkEditGroupBreakdowns";
            this.checkEditGroupBreakdowns.Properties.Caption = resources.GetString("checkEditGroupBreakdowns.Properties.Caption");
            // 
            // checkEditTolerances
            // 
            resources.ApplyResources(this.checkEditTolerances, "checkEditTolerances");
            this.checkEditTolerances.Name = "checkEditTolerances";
            this.checkEditTolerances.Properties.Caption = resources.GetString("checkEditTolerances.Properties.Caption");
            // 
            // labelControlTolerances
            // 
            resources.ApplyResources(this.labelControlTolerances, "labelControlTolerances");
            this.labelControlTolerances.Appearance.Options.UseTextOptions = true;
            this.labelControlTolerances.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlTolerances.Name = "labelControlTolerances";
            // 
            // checkEditLine
            // 
            resources.ApplyResources(this.checkEditLine, "checkEditLine");
            this.checkEditLine.Name = "checkEditLine";
            this.checkEditLine.Properties.Caption = resources.GetString("checkEditLine.Properties.Caption");
            this.checkEditLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditLine.Properties.RadioGroupIndex = 0;
            this.checkEditLine.TabStop = false;
            // 
            // checkEditFilledArea
            // 
            resources.ApplyResources(this.checkEditFilledArea, "checkEditFilledArea");
            this.checkEditFilledArea.Name = "checkEditFilledArea";
            this.checkEditFilledArea.Properties.Caption = resources.GetString("checkEditFilledArea.Properties.Caption");
            this.checkEditFilledArea.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditFilledArea.Properties.RadioGroupIndex = 0;
            // 
            // checkEditBorderline
            // 
            resources.ApplyResources(this.checkEditBorderline, "checkEditBorderline");
            this.checkEditBorderline.Name = "checkEditBorderline";
            this.checkEditBorderline.Properties.Caption = resources.GetString("checkEditBorderline.Properties.Caption");
            // 
            // checkEditMarkDots
            // 
            resources.ApplyResources(this.checkEditMarkDots, "checkEditMarkDots");
            this.checkEditMarkDots.Name = "checkEditMarkDots";
            this.checkEditMarkDots.Properties.Caption = resources.GetString("checkEditMarkDots.Properties.Caption");
            // 
            // labelControlDisplay
            // 
            resources.ApplyResources(this.labelControlDisplay, "labelControlDisplay");
            this.labelControlDisplay.Name = "labelControlDisplay";
            // 
            // comboBoxEditLineStyle
            // 
            resources.ApplyResources(this.comboBoxEditLineStyle, "comboBoxEditLineStyle");
            this.comboBoxEditLineStyle.Name = "comboBoxEditLineStyle";
            this.comboBoxEditLineStyle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditLineStyle.Properties.Buttons"))))});
            // 
            // TrendChartConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TrendChartConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            this.scrollableArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTrendAttributes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTrendAttributes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGroupBreakdowns.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTolerances.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFilledArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBorderline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMarkDots.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLineStyle.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
