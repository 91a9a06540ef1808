/*
 * Presents a dialog for choosing a sample from catalogs, QC jobs, recipes, standards and standard
 * templates, and fills SampleBO with the choice. okButton_Click handles three kinds of selection.
 * A SampleDS is reloaded. A ResultDS asks for one of its samples, optionally render-corrected. A
 * folder list whose first item is a job opens a job sample picker. Grid selection events go
 * through the same handler. The handler fills SampleBO through Set and never creates it, so a
 * caller must assign SampleBO before OK runs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Message;
using Selratia.Spectrometer.Abstractions;

namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// The CatalogShadeSelectionForm.
	/// </summary>
	public class CatalogShadeSelectionForm : RootForm2
	{
		#region Private members
		/// <summary>
		/// Only read in the ResultDS branch of okButton_Click.
		/// </summary>
		private bool autoApplyRenderCorrection;
		private SampleBO sampleBO;
		private SimpleButton okButton;
		private SimpleButton cancelButton;
		private readonly System.ComponentModel.Container components;
		private CtrlDataBrowser ctrlDataBrowser;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public CatalogShadeSelectionForm()
		{
			InitializeComponent();
			ImageLoader c = ImageLoader.Instance;
			this.Icon = c.GetCatalogIcon();
		}
		#endregion

		#region Form handlers

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			if (e.SelectedSelratiaObject != null)
			{
				okButton_Click(this, new EventArgs());
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			var objectFolder = ctrlDataBrowser.SelectedItem;
			var colibriObjectSelected = objectFolder as SampleDS;

			if (colibriObjectSelected != null)
			{
				// Replaces the contents of SampleBO with a fresh reload of the selected sample. No
				// rows after the reload means the load failed.
				SampleBO.Set(Samples.Reload(colibriObjectSelected));
				if (SampleBO.Sample.Count == 0)
				{
					// The failure message uses the name of the first row of the original
					// selection, or "<?>" when there is no row or the name is null.
					var colibriObjectSelectedSample = colibriObjectSelected?.Sample;
					var colibriObject = colibriObjectSelectedSample?.FirstOrDefault();
					MessageBoxHelper.Instance.Information(string.Format(LiteralsResx.FAILED_TO_LOAD, colibriObject == null || colibriObject.IsNameNull() ? "<?>" : colibriObject.Name));
					// Returns without closing, so the user can pick again.
					return;
				}
				else
				{
					// An empty name is replaced before the changes are accepted.
					if (SampleBO.Sample[0].Name == string.Empty)
					{
						SampleBO.Sample[0].Name = "no name";
					}
					SampleBO.AcceptChanges();
				}
			}
			else if (objectFolder is ResultDS)
			{
				// from batchcalculator
				var result = (ResultDS)objectFolder;
				// With no result rows nothing is assigned, yet the form still closes with OK
				// below.
				if (result.Result.Count > 0)
				{
					var selectedSampleId = BatchCalculator.StandardSelectionForm.AskForSample(result);
					// Guid.Empty from the sample prompt leaves the form open.
					if (selectedSampleId == Guid.Empty)
					{
						return;
					}
					var selectedSample = Samples.GetSample(selectedSampleId);
					// The render correction uses the last result row, while the name fallback uses
					// the first. With three rows, index 2 and index 0 are used.
					var resultRow = result.Result[result.Result.Count - 1];
					if (autoApplyRenderCorrection)
					{
						selectedSample = BatchCalculator.StandardSelectionForm.ApplyRenderCorrection(selectedSample, resultRow);
					}
					if (selectedSample.Sample[0].Name == string.Empty)
					{
						selectedSample.Sample[0].Name = result.Result[0].Name;
					}
					SampleBO.Set(selectedSample);
				}
			}
			else if (objectFolder is BindingList<IFolder>)
			{
				// every folders
				var list = (BindingList<IFolder>)objectFolder;
				if (list.Count > 0)
				{
					// Only the first item of the list is checked. Other folder lists, or a
					// cancelled picker, leave SampleBO unchanged.
					if (list[0] is IJob)
					{
						// is qc job
						var form = new JobSamplePickerForm();
						form.Job = (IJob)list[0];
						DialogResult result = form.ShowDialog(this);
						form.Dispose();
						if (result == DialogResult.OK)
						{
							SampleBO.Set(form.SampleDS);
						}
					}
				}
			}
			// Each path that reaches this line closes with OK, whether or not SampleBO was
			// changed.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#endregion

		#region Properties
		/// <summary>
		/// The selected SampleBO.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		public SampleBO SampleBO
		{
			get { return sampleBO; }
			set
			{
				// Assigns only when the reference differs.
				if (sampleBO != value)
				{
					sampleBO = value;
				}
			}
		}

		/// <summary>
		/// When true, samples picked from a ResultDS pass through ApplyRenderCorrection before they
		/// are stored.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(true)]
		public bool AutoApplyRenderCorrection
		{
			get { return autoApplyRenderCorrection; }
			set
			{
				autoApplyRenderCorrection = value;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (ctrlDataBrowser != null)
				{
					// Detaches the designer-attached handler and drops the reference so repeated
					// Dispose calls skip it.
					ctrlDataBrowser.OnSelectGridItem -= new ColibriGridObjectEventHandler(ctrlDataBrowser1_OnSelectGridItem);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogShadeSelectionForm));
			this.okButton = new DevExpress.XtraEditors.SimpleButton();
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ctrlDataBrowser
			// 
			resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
			this.ctrlDataBrowser.BrowseBrand = false;
			this.ctrlDataBrowser.BrowseCatalog = true;
			this.ctrlDataBrowser.BrowseQcJob = true;
			this.ctrlDataBrowser.BrowseRecipe = true;
			this.ctrlDataBrowser.BrowseStandard = true;
			this.ctrlDataBrowser.BrowseStandardTemplate = true;
			this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
			this.ctrlDataBrowser.Name = "ctrlDataBrowser";
			this.ctrlDataBrowser.PreferPredictedInPreview = false;
			this.ctrlDataBrowser.SelectedTreeItem = null;
			this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
			// 
			// CatalogShadeSelectionForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ctrlDataBrowser);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Name = "CatalogShadeSelectionForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
