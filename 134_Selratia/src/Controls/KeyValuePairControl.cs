/*
 * Shows a configuration's key/value pairs in a two-column grid inside a scrollable group box, with
 * keys translated for display and values editable. Setting Configuration rebinds the grid at once
 * through UpdateData. ApplyGridChanges commits a pending cell edit, so callers run it before
 * reading edited values back from the configuration.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.ExternalExtensions;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Literals = Selratia.Localization.Abstractions.Literals;

namespace Selratia.Controls
{
    public class KeyValuePairControl : ScrollableDockControl
    {
        /// <summary>
        /// Written only through the Configuration setter; a null value leaves the grid's current
        /// binding in place.
        /// </summary>
        private ColibriStatusKeyValueControllerBase _configuration;

        public KeyValuePairControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Write-only, and hidden from designer serialization so the designer never stores it in
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColibriStatusKeyValueControllerBase Configuration
        {
            set
            {
                _configuration = value;
                UpdateData();
            }
        }
        /// <summary>
        /// The grid binds to the configuration's KeyValuePair object, and DataMember selects the
        /// list of that name within it.
        /// </summary>
        public void UpdateData()
        {
            if (_configuration != null)
            {
                gridControlConfiguration.DataSource = _configuration.KeyValuePair;
                gridControlConfiguration.DataMember = "KeyValuePair";
            }
        }
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Matched by column name, only the Key column's display text is replaced by its
            // localized literal; the bound cell value stays as it is.
            if (e.Column.Name == gridColumnKey.Name)
            {
                e.DisplayText = Literals.Instance.GetLiteral(e.CellValue.ToString());
            }
        }
        /// <summary>
        /// CloseEditor posts the open editor's value to the data source and hides the editor, so
        /// the bound data holds the edit afterwards.
        /// </summary>
        public void ApplyGridChanges()
        {
            gridView1.RefreshEditor(false);
            gridView1.CloseEditor();
        }
        #region Disposable code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControlConfiguration = new GroupControl();
            this.gridControlConfiguration = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridView();
            this.gridColumnKey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnValue = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlConfiguration)).BeginInit();
            this.groupControlConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlConfiguration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.groupControlConfiguration);
            this.scrollableArea.MinimumSize = new System.Drawing.Size(150, 150);
            // 
            // groupControlConfiguration
            // 
            this.groupControlConfiguration.Controls.Add(this.gridControlConfiguration);
            this.groupControlConfiguration.Dock = DockStyle.Fill;
            this.groupControlConfiguration.Location = new System.Drawing.Point(0, 0);
            this.groupControlConfiguration.Name = "groupControlConfiguration";
            this.groupControlConfiguration.Size = new System.Drawing.Size(150, 150);
            this.groupControlConfiguration.TabIndex = 0;
            this.groupControlConfiguration.Text = "Configuration";
            // 
            // gridControlConfiguration
            // 
            this.gridControlConfiguration.Dock = DockStyle.Fill;
            this.gridControlConfiguration.Location = new System.Drawing.Point(2, 22);
            this.gridControlConfiguration.MainView = this.gridView1;
            this.gridControlConfiguration.Name = "gridControlConfiguration";
            this.gridControlConfiguration.Size = new System.Drawing.Size(146, 126);
            this.gridControlConfiguration.TabIndex = 0;
            this.gridControlConfiguration.ViewCollection.AddRange(new BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ActiveFilterEnabled = false;
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.gridColumnKey,
            this.gridColumnValue});
            this.gridView1.GridControl = this.gridControlConfiguration;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsFilter.AllowFilterEditor = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsPrint.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsPrint.EnableAppearanceOddRow = true;
            this.gridView1.OptionsSelection.UseIndicatorForSelection = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            // 
            // gridColumnKey
            // 
            this.gridColumnKey.Caption = "Key";
            this.gridColumnKey.FieldName = "Key";
            this.gridColumnKey.Name = "gridColumnKey";
            this.gridColumnKey.OptionsColumn.AllowEdit = false;
            this.gridColumnKey.OptionsColumn.ReadOnly = true;
            this.gridColumnKey.Visible = true;
            this.gridColumnKey.VisibleIndex = 0;
            // 
            // gridColumnValue
            // 
            this.gridColumnValue.Caption = "Value";
            this.gridColumnValue.FieldName = "Value";
            this.gridColumnValue.Name = "gridColumnValue";
            this.gridColumnValue.Visible = true;
            this.gridColumnValue.VisibleIndex = 1;
            // 
            // ConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlConfiguration)).EndInit();
            this.groupControlConfiguration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlConfiguration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupControl groupControlConfiguration;
        private DevExpress.XtraGrid.GridControl gridControlConfiguration;
        private GridView gridView1;
        /// <summary>
        /// Key is read-only and not editable, while Value can be edited in the grid.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnKey;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnValue;

        #endregion

    }

}
