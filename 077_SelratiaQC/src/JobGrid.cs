/*
 * Shows a read-only, non-editable grid of four columns (color preview, name, modification text,
 * user name) over a list of IFolder items. SetData loads the list, and GetSelectedJob maps the
 * selected grid row back to a job fetched by OID. The color-preview column is painted by a custom
 * draw handler that is hooked in the constructor and unhooked in Dispose.
 */
using System.Collections.Generic;

using DevExpress.XtraEditors;

using Selratia.Domain.Constants;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;

using C5.Windows.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.QC
{
    public class JobGrid : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colorPreview;
        private DevExpress.XtraGrid.Columns.GridColumn name;
        private DevExpress.XtraGrid.Columns.GridColumn modifiedDate;
        private DevExpress.XtraGrid.Columns.GridColumn userName;

        public JobGrid()
        {
            InitializeComponent();
            // The hook is attached after InitializeComponent because gridView1 only exists once
            // that method has run.
            gridView1.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Columns are matched by Name; every column other than the color preview keeps default
            // drawing.
            if (e.Column.Name == this.colorPreview.Name)
                DevExpressHelperWin.DrawColorPreview(e);
        }
        #region Public Methods
        public void Clear()
        {
            gridControl1.DataSource = new List<IJob>();
        }

        /// <summary>
        /// Drains the enumerator from its current position into a new list. An element that is not
        /// an IFolder throws InvalidCastException.
        /// </summary>
        public void SetData(System.Collections.IEnumerator en)
        {
            var list = new List<IFolder>();

            while (en.MoveNext())
            {
                list.Add((IFolder)en.Current);
            }

            gridControl1.DataSource = list;
        }

        /// <summary>
        /// Uses only the first selected row. The row handle is converted to a data-source index so
        /// that sorting does not pick the wrong item, and that item's OID is used to fetch the job
        /// from the factory. With no selection, the result is null.
        /// </summary>
        public IJob GetSelectedJob()
        {
            int[] arr = this.gridView1.GetSelectedRows();

            for (int i = 0; i < arr.Length; i++)
            {
                int index = arr[i];
                int viewIndex = gridView1.GetDataSourceRowIndex(index);
                // The cast expects the data source to be the List<IFolder> that SetData assigned.
                return ColibriBusinessObjectFactory.GetJob(((IBO)((List<IFolder>)this.gridView1.DataSource)[viewIndex]).OID);
            }
            return null;
        }
        #endregion Public Methods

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
                // Detaches the handler attached in the constructor.
                if (gridView1 != null)
                {
                    gridView1.CustomDrawCell -= new RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
                }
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobGrid));
			gridControl1 = new DevExpress.XtraGrid.GridControl();
			gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			colorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
			name = new DevExpress.XtraGrid.Columns.GridColumn();
			modifiedDate = new DevExpress.XtraGrid.Columns.GridColumn();
			userName = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)gridControl1).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
			SuspendLayout();
			// 
			// gridControl1
			// 
			resources.ApplyResources(gridControl1, "gridControl1");
			// 
			// 
			// 
			gridControl1.EmbeddedNavigator.Name = "";
			gridControl1.MainView = gridView1;
			gridControl1.Name = "gridControl1";
			gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridView1});
			// 
			// gridView1
			// 
			gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            colorPreview,
            name,
            modifiedDate,
            userName});
			gridView1.GridControl = gridControl1;
			gridView1.Name = "gridView1";
			gridView1.OptionsBehavior.Editable = false;
			gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			gridView1.OptionsView.ShowGroupPanel = false;
			// 
			// colorPreview
			// 
			resources.ApplyResources(colorPreview, "colorPreview");
			colorPreview.FieldName = "ColorPreview";
			colorPreview.Name = "colorPreview";
			colorPreview.OptionsColumn.AllowEdit = false;
			colorPreview.OptionsColumn.AllowFocus = false;
			colorPreview.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			colorPreview.OptionsColumn.AllowIncrementalSearch = false;
			colorPreview.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			colorPreview.OptionsColumn.AllowMove = false;
			colorPreview.OptionsColumn.AllowSize = false;
			colorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			colorPreview.OptionsColumn.FixedWidth = true;
			colorPreview.OptionsColumn.ReadOnly = true;
			colorPreview.OptionsColumn.ShowCaption = false;
			colorPreview.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// name
			// 
			resources.ApplyResources(name, "name");
			name.FieldName = "Name";
			name.Name = "name";
			// 
			// modifiedDate
			// 
			resources.ApplyResources(modifiedDate, "modifiedDate");
			modifiedDate.FieldName = "ModifiedAsString";
			modifiedDate.Name = "modifiedDate";
			// 
			// userName
			// 
			resources.ApplyResources(userName, "userName");
			userName.FieldName = "UserName";
			userName.Name = "userName";
			// 
			// JobGrid
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(gridControl1);
			Name = "JobGrid";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)gridControl1).EndInit();
			((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
			ResumeLayout(false);
		}
        #endregion Component Designer generated code
    }
}
