/*
 * Defines a read-only DevExpress grid for recipe results. It has five columns: a colour preview,
 * Name, Sequence, colorant set and modification date. These bind to the Result table of the
 * ResultDS dataset passed to SetDataSource. The preview column is painted by a shared DevExpress
 * helper instead of showing its value as text. The grid and its view are exposed so that detail
 * controls can attach event handlers and read the focused row.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.Windows.Forms;
using System.ComponentModel;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.Explorer.DataView
{
    public class RecipeResultGrid : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// These are the dataset column names that the grid columns bind to, and each one also
        /// serves as the column's Name.
        /// </summary>
        public static readonly string COLUMN_COLOR_PREVIEW = "ColorPreview";
        public static readonly string COLUMN_NAME = "Name";
        public static readonly string COLUMN_SEQUENCE = "Sequence";
        public static readonly string COLUMN_COLORANT_SET = "ColorantsetName";
        public static readonly string COLUMN_MODIFIED = "ModificationDate";

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

        public RecipeResultGrid()
        {
            this.InitializeComponent();
            gridView1.CustomDrawCell += gridView1_CustomDrawCell;            
            
            // Each Init call increments index, so the columns appear in order at positions 0 to 4.
            int index = 0;

            RecipeGridColumn column = new RecipeGridColumn();
            // Empty caption and a fixed 30-pixel width that the user cannot resize, since this
            // column holds only the painted preview.
            column.Init(RecipeResultGrid.COLUMN_COLOR_PREVIEW, index++, "");
            column.Width = 30;
            column.OptionsColumn.AllowSize = false;            
            gridView1.Columns.Add(column);

            column = new RecipeGridColumn();
            column.Init(RecipeResultGrid.COLUMN_NAME, index++, Literals.Instance.GetLiteral("NAME"));
            gridView1.Columns.Add(column);

            column = new RecipeGridColumn();
            // The Sequence, colorant set and modification columns use the raw field name as their
            // caption, while Name uses a localized literal.
            column.Init(RecipeResultGrid.COLUMN_SEQUENCE, index++, RecipeResultGrid.COLUMN_SEQUENCE);
            column.Width = 30;            
            gridView1.Columns.Add(column);

            column = new RecipeGridColumn();
            column.Init(RecipeResultGrid.COLUMN_COLORANT_SET, index++, RecipeResultGrid.COLUMN_COLORANT_SET);
            gridView1.Columns.Add(column);            

            column = new RecipeGridColumn();
            column.Init(RecipeResultGrid.COLUMN_MODIFIED, index++, RecipeResultGrid.COLUMN_MODIFIED);
            gridView1.Columns.Add(column);

            // DataMember picks the Result table from the dataset that SetDataSource assigns later.
            this.gridControl1.DataMember = "Result";
        }

        #region Public Properties
        public DevExpress.XtraGrid.GridControl Grid
        {
            get
            {
                return this.gridControl1;
            }
        }

        public DevExpress.XtraGrid.Views.Grid.GridView GridView
        {
            get
            {
                return this.gridView1;
            }
        }
        #endregion



        /// <summary>
        /// Replaces any previous dataset; the DataMember set in the constructor makes the grid show
        /// its Result table.
        /// </summary>
        public void SetDataSource(Selratia.Biz.Datasets.ResultDS resultDS)
        {
            gridControl1.DataSource = resultDS;
        }

        /// <summary>
        /// Setting Handled stops the grid from also drawing the cell's default text over the
        /// preview.
        /// </summary>
        private void gridView1_CustomDrawCell(Object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == COLUMN_COLOR_PREVIEW)
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer code: the grid fills the control, its main view is gridView1, and the group
        /// panel and row indicator are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = true;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(403, 322);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            // 
            // RecipeResultGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Name = "RecipeResultGrid";
            this.Size = new System.Drawing.Size(403, 322);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        
        /// <summary>
        /// Init sets the caption as both the header and the tooltip, uses the field name as the
        /// column Name, and makes the column visible, read-only and not focusable.
        /// </summary>
        public class RecipeGridColumn 
            : GridColumn
        {
            public void Init(String fieldName, int index, String caption)
            {
                this.Caption = caption;
                this.FieldName = fieldName;
                this.Name = fieldName;
                this.Visible = true;
                this.VisibleIndex = index;
                ToolTip = caption;
                OptionsColumn.AllowEdit = false;
                OptionsColumn.AllowFocus = false;
                OptionsColumn.AllowIncrementalSearch = false;
            }
        }
    }
}
