/*
 * Builds a tickable list of the trend chart attributes for a Hoecker plot and writes the ticks
 * back into a HoeckerPlotSettingsDS. Assigning the settings rebuilds the list from
 * QcDisplayData.TrendChartAttributes. Each attribute is marked visible as its same-named settings
 * row says, and the grid is rebound to the new list. The grid edits the list entries in place, so
 * ApplyGridChanges must run before Apply to commit a pending tick. Apply then replaces every
 * settings row with one row per listed attribute.
 */
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Datasets;
using Selratia.QC.Model;

namespace Selratia.Report
{
    /// <summary>
    /// Chooses the attributes a job report's Hoecker plot shows. The plot draws one chart per visible
    /// attribute from the statistics (MIN_/MAX_/AVERAGE_/STD_DEV_ columns of the attribute), so the
    /// offered attributes are the same as the trend chart's. Apply rebuilds the Attributes table.
    /// </summary>
    public class HoeckerPlotConfigurationControl : ReportConfigurationControl
    {
        /// <summary>
        /// Starts empty, so until settings are assigned every offered attribute is listed as
        /// hidden.
        /// </summary>
        private HoeckerPlotSettingsDS hoeckerPlotSettingsDs = new HoeckerPlotSettingsDS();
        /// <summary>
        /// Once settings are assigned, the grid is bound to this list, so ticks in the grid change
        /// its entries' Visible flags directly.
        /// </summary>
        private BindingList<QCTableColumn> hoeckerPlotAttributes;

        private GridControl gridControlAttributes;
        private GridView gridViewAttributes;
        private GridColumn gridColumnLabel;
        private GridColumn gridColumnVisible;

        public HoeckerPlotConfigurationControl()
        {
            InitializeComponent();
        }

        public override void ApplyGridChanges()
        {
            // A tick still being edited reaches the attribute list before Apply reads it.
            gridViewAttributes.RefreshEditor(false);
            gridViewAttributes.CloseEditor();
        }

        public override void Apply()
        {
            base.Apply();

            // Clearing first drops settings rows for attributes the trend chart no longer offers;
            // hidden attributes are still written, with Visible false.
            hoeckerPlotSettingsDs.Attributes.Clear();
            foreach (QCTableColumn attribute in HoeckerPlotAttributes)
            {
                hoeckerPlotSettingsDs.Attributes.AddAttributesRow(attribute.Name, attribute.Visible);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HoeckerPlotSettingsDS HoeckerPlotSettingsDs
        {
            get { return hoeckerPlotSettingsDs; }
            set
            {
                hoeckerPlotSettingsDs = value;
                // The list is rebuilt before rebinding, so the grid shows the new settings and not
                // the previous ones.
                GenerateAttributeList();
                gridControlAttributes.DataSource = HoeckerPlotAttributes;
            }
        }

        private BindingList<QCTableColumn> HoeckerPlotAttributes
        {
            get
            {
                if (hoeckerPlotAttributes == null)
                {
                    GenerateAttributeList();
                }

                return hoeckerPlotAttributes;
            }
        }

        /// <summary>
        /// One entry per trend chart attribute; visible when the settings hold a visible row of that
        /// name, hidden otherwise.
        /// </summary>
        private void GenerateAttributeList()
        {
            hoeckerPlotAttributes = new BindingList<QCTableColumn>();

            foreach (QCTableColumn attribute in QcDisplayData.TrendChartAttributes)
            {
                // Visible is set on a new object, so ticking it here does not change the trend
                // chart's own attribute entry.
                QCTableColumn newColumn = new QCTableColumn(attribute);
                newColumn.Visible = false;

                // There is no break, so if several rows share the name, the last one decides.
                foreach (HoeckerPlotSettingsDS.AttributesRow row in hoeckerPlotSettingsDs.Attributes)
                {
                    if (row.Name == newColumn.Name)
                    {
                        newColumn.Visible = row.Visible;
                    }
                }

                hoeckerPlotAttributes.Add(newColumn);
            }
        }

        /// <summary>
        /// Binds the caption column to ColumnCaption and the tick column to Visible; only the tick
        /// column accepts edits, since the caption column can be neither edited nor focused.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlAttributes = new GridControl();
            this.gridViewAttributes = new GridView();
            this.gridColumnLabel = new GridColumn();
            this.gridColumnVisible = new GridColumn();
            ((ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((ISupportInitialize)(this.gridControlAttributes)).BeginInit();
            ((ISupportInitialize)(this.gridViewAttributes)).BeginInit();
            this.SuspendLayout();
            this.scrollableArea.Controls.Add(this.gridControlAttributes);
            this.scrollableArea.MinimumSize = new System.Drawing.Size(250, 300);
            this.gridControlAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlAttributes.MainView = this.gridViewAttributes;
            this.gridControlAttributes.Name = "gridControlAttributes";
            this.gridControlAttributes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewAttributes });
            this.gridViewAttributes.Columns.AddRange(new GridColumn[] { this.gridColumnLabel, this.gridColumnVisible });
            this.gridViewAttributes.GridControl = this.gridControlAttributes;
            this.gridViewAttributes.Name = "gridViewAttributes";
            this.gridViewAttributes.OptionsView.ShowColumnHeaders = false;
            this.gridViewAttributes.OptionsView.ShowGroupPanel = false;
            this.gridViewAttributes.OptionsView.ShowIndicator = false;
            this.gridColumnLabel.FieldName = "ColumnCaption";
            this.gridColumnLabel.Name = "gridColumnLabel";
            this.gridColumnLabel.OptionsColumn.AllowEdit = false;
            this.gridColumnLabel.OptionsColumn.AllowFocus = false;
            this.gridColumnLabel.Visible = true;
            this.gridColumnLabel.VisibleIndex = 0;
            this.gridColumnVisible.FieldName = "Visible";
            this.gridColumnVisible.Name = "gridColumnVisible";
            this.gridColumnVisible.Visible = true;
            this.gridColumnVisible.VisibleIndex = 1;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HoeckerPlotConfigurationControl";
            ((ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            ((ISupportInitialize)(this.gridControlAttributes)).EndInit();
            ((ISupportInitialize)(this.gridViewAttributes)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
