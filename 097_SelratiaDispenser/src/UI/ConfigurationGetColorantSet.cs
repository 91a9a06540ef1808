/*
 * Lets the user pick one colorant set from a caller-supplied data browser hosted in the dialog,
 * and exposes its GUID and name through properties. On Load the browser shows only the ColorantSet
 * folder with single selection and is reloaded. OK, or a double-click in the browser, reads the
 * first row of the selected ColorantSetDS, and only then does the dialog close with OK. Discard
 * sets the GUID to Guid.Empty and the name to null, and closes with OK. On closing, the handlers
 * are detached and the browser is removed from the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.UI
{
	public class ConfigurationGetColorantSet : RootForm2
	{
		private System.ComponentModel.IContainer components;
		private readonly IDataBrowser dataBrowser;

		private Guid colorantSetOID;
		private string name;
		private System.Windows.Forms.BindingSource usp_Select_ColorantSetBindingSource;
		private DevExpress.XtraGrid.GridControl usp_Select_ColorantSetGridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colColorantSet_OID;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraEditors.SimpleButton buttonOk;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.PanelControl panelBrowser;
        private DevExpress.XtraEditors.SimpleButton buttonDiscard;


		#region constructor

		public ConfigurationGetColorantSet(IDataBrowser dataBrowser)
		{
			this.dataBrowser = dataBrowser;
			InitializeComponent();

			var gui = dataBrowser as UserControl;
			// A double-click runs the same path as the OK button.
			this.dataBrowser.DoubleClickItem += new System.EventHandler(DataBrowserOnDoubleClickItem);
			gui.Dock = DockStyle.Fill;
			this.panelBrowser.Controls.Add(gui);
			
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ConfigurationGetColorantSet_Closed);
		}

		private void DataBrowserOnDoubleClickItem(object sender, EventArgs eventArgs)
		{
			this.buttonOk_Click(null, null);
		}

		private void ConfigurationGetColorantSet_Closed(object sender, EventArgs e)
		{
			this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(ConfigurationGetColorantSet_Closed);
			this.dataBrowser.DoubleClickItem -= new System.EventHandler(DataBrowserOnDoubleClickItem);
			// Removing the caller's browser here keeps it from being disposed with the form.
			this.panelBrowser.Controls.Remove(dataBrowser as UserControl);

		}

		#endregion

		#region properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ColorantSetName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Guid ColorantSetOID
		{
			get { return this.colorantSetOID; }
			set { this.colorantSetOID = value; }
		}
		#endregion

		#region methods

		private void ConfigurationGetColorantSet_Load(object sender, EventArgs e)
		{
		    // Set browser visible folders
		    var types = new[] {FolderType.ColorantSet};
            dataBrowser.BrowseOnly(types);
			dataBrowser.MultiSelect = false;
			// Refresh - load from db
			dataBrowser.RefreshAll();

			// The button results are assigned here rather than in InitializeComponent, and the OK
			// handler can still reset the form's result to None.
			buttonOk.DialogResult = DialogResult.OK;
			buttonCancel.DialogResult = DialogResult.Cancel;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// None keeps the dialog open when no colorant set is selected, and the earlier OID and
			// name are then left unchanged.
			DialogResult = DialogResult.None;
			
			var ds = dataBrowser.SelectedItem as ColorantSetDS;
			// Only the first row of the selected dataset is used.
			if (ds != null && ds.ColorantSet.Rows.Count > 0)
			{
				DialogResult = DialogResult.OK;
				ColorantSetOID = ds.ColorantSet[0].ColorantSet_OID;
				ColorantSetName = ds.ColorantSet[0].Name;
			}
		}

		private void buttonDiscard_Click(object sender, EventArgs e)
        {
            ColorantSetOID = System.Guid.Empty;
            // Unlike the OID, the name is cleared to null, not to an empty string.
            ColorantSetName = null;
        }
		#endregion

        #region DisposeAndInitialize

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationGetColorantSet));
			this.usp_Select_ColorantSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.usp_Select_ColorantSetGridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colColorantSet_OID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.panelBrowser = new DevExpress.XtraEditors.PanelControl();
            this.buttonDiscard = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.usp_Select_ColorantSetBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.usp_Select_ColorantSetGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// usp_Select_ColorantSetBindingSource
			// 
			this.usp_Select_ColorantSetBindingSource.DataMember = "usp_Select_ColorantSet";
			// 
			// usp_Select_ColorantSetGridControl
			// 
			resources.ApplyResources(this.usp_Select_ColorantSetGridControl, "usp_Select_ColorantSetGridControl");
			this.usp_Select_ColorantSetGridControl.DataSource = this.usp_Select_ColorantSetBindingSource;
			this.usp_Select_ColorantSetGridControl.MainView = this.gridView1;
			this.usp_Select_ColorantSetGridControl.Name = "usp_Select_ColorantSetGridControl";
			this.usp_Select_ColorantSetGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
			// 
			// gridView1
			// 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colColorantSet_OID,
            this.colName});
			this.gridView1.GridControl = this.usp_Select_ColorantSetGridControl;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsCustomization.AllowGroup = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsView.ShowIndicator = false;
			// 
			// colColorantSet_OID
			// 
			resources.ApplyResources(this.colColorantSet_OID, "colColorantSet_OID");
            this.colColorantSet_OID.FieldName = "ColorantSet_OID";
            this.colColorantSet_OID.Name = "colColorantSet_OID";
			this.colColorantSet_OID.OptionsFilter.AllowFilter = false;
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.FieldName = "Name";
            this.colName.Name = "colName";
			this.colName.OptionsFilter.AllowFilter = false;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonOk.Appearance.Options.UseFont = true;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.Appearance.Options.UseFont = true;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// panelBrowser
			// 
			resources.ApplyResources(this.panelBrowser, "panelBrowser");
			this.panelBrowser.Name = "panelBrowser";
            // 
            // buttonDiscard
            // 
            resources.ApplyResources(this.buttonDiscard, "buttonDiscard");
            this.buttonDiscard.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDiscard.Appearance.Options.UseFont = true;
            this.buttonDiscard.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonDiscard.Name = "buttonDiscard";
            this.buttonDiscard.Click += new System.EventHandler(this.buttonDiscard_Click);
			// 
			// ConfigurationGetColorantSet
			// 
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonDiscard);
			this.Controls.Add(this.panelBrowser);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.usp_Select_ColorantSetGridControl);
			this.Name = "ConfigurationGetColorantSet";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.ConfigurationGetColorantSet_Load);
			((System.ComponentModel.ISupportInitialize)(this.usp_Select_ColorantSetBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.usp_Select_ColorantSetGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion
	}
}
