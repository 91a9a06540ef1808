/*
 * Presents a dialog for choosing a backing sample from a data browser that is limited to backing
 * and calibration-backing folders, or for measuring a new backing into the selected folder. On
 * load the browser is restricted and refreshed, and the measurement control is given the form's
 * SampleType. Confirming, through the OK button or a grid selection event, wraps the selected
 * SampleDS in a SampleBO and exposes it through Backing. When nothing is selected, the form shows
 * a warning and stays open. Measuring saves into the selected tree folder and then refreshes the
 * grid on the new sample id.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using Selratia.BackingMeasurement;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using Selratia.Ui.Message.Windows;


namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// The BackingSelectionForm.
	/// </summary>
	public class BackingSelectionForm : RootForm2
	{
		#region Private members
		private SampleBO sampleBo;
		private CtrlDataBrowser ctrlDataBrowser;
		private PanelControl panelButtons;
		private SimpleButton btnMeasure;
		private GroupControl groupBoxAddBacking;
		private PanelControl panelNewBacking;
		private SimpleButton btnCancel;
		private SimpleButton btnOK;
		private BackingMeasurementControl ctrlBackingMeasurement;
		private System.ComponentModel.Container components;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public BackingSelectionForm()
		{
			// Set before InitializeComponent. The designer code gives the measurement control
			// COLOR, and the Load handler later replaces that with this value.
			SampleType = Selratia.Domain.Constants.SAMPLE_TYPE.Backing;
			InitializeComponent();
			ImageLoader imageLoader = ImageLoader.Instance;
			this.Icon = imageLoader.GetBackingIcon();
		}
		#endregion

		#region Form handlers


		private void BackingSelectionForm_Load(object sender, EventArgs e)
		{
			// Skipped in the designer so that browsing and refreshing the data do not run at
			// design time.
			if (!DesignMode)
			{
				ctrlDataBrowser.BrowseOnly(Selratia.Domain.Constants.FolderType.Backing, Selratia.Domain.Constants.FolderType.CalibrationBacking);
				ctrlDataBrowser.RefreshAll();
				ctrlBackingMeasurement.SampleType = SampleType;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (ctrlDataBrowser.SelectedItem==null)
			{
				Literals literals = Literals.Instance;
				MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_SUBSTRATE"), literals.GetLiteral("NO_SUBSTRATE_SELECTED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Resetting DialogResult to None keeps the dialog open so the user can select an
				// item.
				this.DialogResult = DialogResult.None;
				return; // The message box may enable some callers to close us. Therefore, return.
			}
			// The explicit cast throws InvalidCastException if the selected item is not a
			// SampleDS.
			sampleBo = new SampleBO((SampleDS)ctrlDataBrowser.SelectedItem);
			this.Close();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The selected Backing.
		/// </summary>
		public SampleBO Backing
		{
			// Null until buttonOK_Click succeeds with a selected item.
			get { return sampleBo; }
		}

		[DefaultValue(Domain.Constants.SAMPLE_TYPE.Backing)]
		public Domain.Constants.SAMPLE_TYPE SampleType { get; set; }

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (ctrlDataBrowser != null)
				{
					// Detaches the handler that the designer code attached, then drops the
					// reference so later Dispose calls skip this step.
					ctrlDataBrowser.OnSelectGridItem -= new ColibriGridObjectEventHandler(ctrlDataBrowser_OnSelectGridItem);
					ctrlDataBrowser = null;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackingSelectionForm));
			this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.panelNewBacking = new DevExpress.XtraEditors.PanelControl();
			this.groupBoxAddBacking = new DevExpress.XtraEditors.GroupControl();
			this.ctrlBackingMeasurement = new Selratia.BackingMeasurement.BackingMeasurementControl();
			this.btnMeasure = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelNewBacking)).BeginInit();
			this.panelNewBacking.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAddBacking)).BeginInit();
			this.groupBoxAddBacking.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctrlDataBrowser
			// 
			resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
			this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
			this.ctrlDataBrowser.MultiSelect = true;
			this.ctrlDataBrowser.BrowseBacking = true;
			this.ctrlDataBrowser.Name = "ctrlDataBrowser";
			this.ctrlDataBrowser.PreferPredictedInPreview = false;
			this.ctrlDataBrowser.SelectedTreeItem = null;
			this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser_OnSelectGridItem);
			// 
			// panelButtons
			// 
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Name = "panelButtons";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelNewBacking
			// 
			resources.ApplyResources(this.panelNewBacking, "panelNewBacking");
			this.panelNewBacking.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.panelNewBacking.Appearance.Options.UseBackColor = true;
			this.panelNewBacking.Controls.Add(this.groupBoxAddBacking);
			this.panelNewBacking.Name = "panelNewBacking";
			// 
			// groupBoxAddBacking
			// 
			resources.ApplyResources(this.groupBoxAddBacking, "groupBoxAddBacking");
			this.groupBoxAddBacking.Controls.Add(this.ctrlBackingMeasurement);
			this.groupBoxAddBacking.Controls.Add(this.btnMeasure);
			this.groupBoxAddBacking.Name = "groupBoxAddBacking";
			// 
			// ctrlBackingMeasurement
			// 
			resources.ApplyResources(this.ctrlBackingMeasurement, "ctrlBackingMeasurement");
			this.ctrlBackingMeasurement.Name = "ctrlBackingMeasurement";
			this.ctrlBackingMeasurement.SampleType = Domain.Constants.SAMPLE_TYPE.COLOR;
			// 
			// btnMeasure
			// 
			resources.ApplyResources(this.btnMeasure, "btnMeasure");
			this.btnMeasure.Name = "btnMeasure";
			this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
			// 
			// BackingSelectionForm
			// 
			this.AcceptButton = this.btnOK;
			this.Appearance.Options.UseBackColor = true;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.ctrlDataBrowser);
			this.Controls.Add(this.panelNewBacking);
			this.MaximizeBox = false;
			this.Name = "BackingSelectionForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BackingSelectionForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelNewBacking)).EndInit();
			this.panelNewBacking.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAddBacking)).EndInit();
			this.groupBoxAddBacking.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Routes a grid selection through the same path as the OK button. Null selections are
		/// ignored.
		/// </summary>
		private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			if (e.SelectedSelratiaObject != null)
			{
				buttonOK_Click(this, new EventArgs());
			}
		}

		/// <summary>
		/// A measurement needs a tree item that is a FolderDS.FolderRow. An empty selection and a
		/// non-folder item both show the same warning.
		/// </summary>
		private void btnMeasure_Click(object sender, EventArgs e)
		{
			Literals literals = Literals.Instance;
			if (ctrlDataBrowser.SelectedTreeItem==null)
			{
				MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_SUBSTRATE_FOLDER"), literals.GetLiteral("NO_SUBSTRATE_FOLDER_SELECTED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			FolderDS.FolderRow folderRow = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
			if (folderRow==null)
			{
				MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_SUBSTRATE_FOLDER"), literals.GetLiteral("NO_SUBSTRATE_FOLDER_SELECTED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Guid.Empty means nothing was saved. Any other id is the new sample, and the grid
			// refreshes on it.
			Guid result = ctrlBackingMeasurement.MeasureAndSave(folderRow.Folder_OID);
			if (result!=Guid.Empty)
			{
				ctrlDataBrowser.RefreshGridView(result);
			}
		}
	}
}
