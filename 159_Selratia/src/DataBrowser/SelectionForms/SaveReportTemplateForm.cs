/*
 * Modal dialog that collects a name and a destination folder for saving a report template. The
 * caller may preset ReportTemplateName; Load copies it into the text box and clears FolderOid.
 * Save accepts only a non-empty name, a folder row selected in the embedded data browser, and a
 * name that matches no row of the ReportSettingsDS bound to the browser's grid; it then records
 * that folder's OID and closes with OK. Afterwards the caller reads ReportTemplateName and
 * FolderOid. With HideOnClose set, closing only hides the form so the same instance can be shown
 * again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Validators;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using Selratia.DataBrowser;

namespace Selratia.DataBrowser.SelectionForms
{
	public class SaveReportTemplateForm : RootForm2, ISaveReportTemplateForm
	{
		/// <summary>
		/// Holds the preset name before Load and the typed name after Save; Save overwrites it
		/// before validating, so it changes even when the save is then refused.
		/// </summary>
		private string reportTemplateName;
		/// <summary>
		/// Guid.Empty unless Save succeeded; Load and Cancel both reset it, so a value set through
		/// FolderOid before showing the form is discarded.
		/// </summary>
		private Guid folderOid;

		private RequiredFieldValidator requiredFieldReportTemplateName;
		/// <summary>
		/// Write-only through HideOnClose and read only in OnFormClosing.
		/// </summary>
		private bool hideOnClose;

		CtrlDataBrowser ctrlDataBrowser;
		SimpleButton simpleButtonSave;
		SimpleButton simpleButtonCancel;
		TextEdit textEditReportTemplateName;
		LabelControl label1;
		LabelControl label2;


		public SaveReportTemplateForm()
		{
			InitializeComponent();

			ImageLoader imageLoader = ImageLoader.Instance;			
			this.Icon = imageLoader.GetReportTemplateIcon();
		}

		private void SaveReportTemplateForm_Load(object sender, EventArgs e)
		{			
			this.folderOid = Guid.Empty;

			textEditReportTemplateName.Text = this.reportTemplateName;

			textEditReportTemplateName.Focus();
		}

		private void SaveReportTemplateForm_Shown(object sender, EventArgs e)
		{

			// Focus is requested again here because during Load the form is not yet visible and
			// the text box may not accept focus.
			textEditReportTemplateName.Focus();
		}

		private void simpleButtonSave_Click(object sender, EventArgs e)
		{
			reportTemplateName = (string)(textEditReportTemplateName.EditValue);
			// A null or empty name returns silently, with no warning and the dialog left open.
			if (!string.IsNullOrEmpty(reportTemplateName))
			{
				// Only a folder row counts as a destination; any other selected item is treated as
				// no selection.
				FolderDS.FolderRow folder = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
				if (folder != null)
				{
					bool nameApproved = true;
					var dataView = ((GridView)ctrlDataBrowser.gridDb.DefaultView).DataSource as DataView;

					// The duplicate check runs only when the grid is bound to a DataView over a
					// ReportSettingsDS; otherwise any name is approved. The == comparison is exact
					// and case-sensitive, so "report" is approved even if "Report" exists.
					if (dataView != null && dataView.Table.DataSet is ReportSettingsDS)
					{
						ReportSettingsDS browbeingReportSettings = (ReportSettingsDS)dataView.Table.DataSet;
						foreach (ReportSettingsDS.ReportSettingsRow browbeignReportSettingsRow in browbeingReportSettings.ReportSettings)
						{
							if (browbeignReportSettingsRow.Name == reportTemplateName)
							{
								nameApproved = false;
							}
						}
					}

					if (nameApproved)
					{
						folderOid = folder.Folder_OID;
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else
					{
		                MessageBoxHelper.Instance.Warning("NAME_EXISTS");
					}
				}
				else
				{
	                MessageBoxHelper.Instance.Warning("SELECT_A_REPORT_TEMPLATE_FOLDER");
				}
			}
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.folderOid = Guid.Empty;
			this.Close();
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ReportTemplateName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.reportTemplateName; }
			[System.Diagnostics.DebuggerStepThrough]
			set { this.reportTemplateName = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Guid FolderOid
		{
			get { return this.folderOid; }
			set { this.folderOid = value; }
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HideOnClose
		{
			set { this.hideOnClose = value; }
		}
		#endregion

		/// <summary>
		/// When hideOnClose is set, the close is cancelled and the form hidden, so it is not
		/// disposed and can be reused; base.OnFormClosing is skipped, so FormClosing subscribers
		/// are not notified in that case.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (this.hideOnClose)
			{
				this.Hide();
				e.Cancel = true;
				return;
			}

			base.OnFormClosing(e);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveReportTemplateForm));
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.textEditReportTemplateName = new DevExpress.XtraEditors.TextEdit();
			this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.requiredFieldReportTemplateName = new Selratia.Ui.Validators.RequiredFieldValidator();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.ctrlDataBrowser = new DataBrowser.CtrlDataBrowser();
			((System.ComponentModel.ISupportInitialize)(this.textEditReportTemplateName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.requiredFieldReportTemplateName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
			this.label1.Name = "label1";
			// 
			// textEditReportTemplateName
			// 
			resources.ApplyResources(this.textEditReportTemplateName, "textEditReportTemplateName");
			this.textEditReportTemplateName.Name = "textEditReportTemplateName";
			// 
			// simpleButtonSave
			// 
			resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
			this.simpleButtonSave.Name = "simpleButtonSave";
			this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
			// 
			// requiredFieldReportTemplateName
			// 
			this.requiredFieldReportTemplateName.ControlToValidate = this.textEditReportTemplateName;
			this.requiredFieldReportTemplateName.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldReportTemplateName.Icon")));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
			this.label2.Name = "label2";
			// 
			// ctrlDataBrowser
			// 
			resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
			this.ctrlDataBrowser.BrowseAdvancedJobReportTemplate = true;
			this.ctrlDataBrowser.BrowseAdvancedRecipeReportTemplate = true;
			this.ctrlDataBrowser.BrowseAdvancedStandardReportTemplate = true;
			this.ctrlDataBrowser.BrowseJobReportTemplate = true;
			this.ctrlDataBrowser.BrowseRecipeReportTemplate = true;
			this.ctrlDataBrowser.BrowseSpectrometer = true;
			this.ctrlDataBrowser.BrowseStandardReportTemplate = true;
			this.ctrlDataBrowser.DataBrowserDisplaySettings = null;
			this.ctrlDataBrowser.DefaultActiveFilterString = "";
			this.ctrlDataBrowser.EnableLastItemSelection = true;
			this.ctrlDataBrowser.FolderToSelect = null;
			this.ctrlDataBrowser.FolderTypeToSelect = FolderType.Unknown;
			this.ctrlDataBrowser.MultiSelect = true;
			this.ctrlDataBrowser.Name = "ctrlDataBrowser";
			this.ctrlDataBrowser.PreferPredictedInPreview = false;
			this.ctrlDataBrowser.SelectedTreeItem = null;
			this.ctrlDataBrowser.WhereIsFocus = CtrlDataBrowser.WhereIsFocusEnum.FocusUnknown;
			// 
			// SaveReportTemplateForm
			// 
			this.AcceptButton = this.simpleButtonSave;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.simpleButtonCancel;
			this.Controls.Add(this.ctrlDataBrowser);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textEditReportTemplateName);
			this.Controls.Add(this.simpleButtonCancel);
			this.Controls.Add(this.simpleButtonSave);
			this.MaximizeBox = false;
			this.Name = "SaveReportTemplateForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SaveReportTemplateForm_Load);
			this.Shown += new System.EventHandler(this.SaveReportTemplateForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.textEditReportTemplateName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.requiredFieldReportTemplateName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Explicit interface member so code holding only ISaveReportTemplateForm can show the
		/// dialog modally; it forwards to Form.ShowDialog.
		/// </summary>
		DialogResult Selratia.Biz.Interfaces.ISaveReportTemplateForm.ShowDialog()
		{
			return this.ShowDialog();
		}
	}

}
