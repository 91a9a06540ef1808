/*
 * A dialog that browses only import templates. It returns the chosen template dataset in the
 * public templateDS field once OK is confirmed.
 */
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using System.Windows.Forms;
using Selratia.Controls.UI;
using System;
using Selratia.Images;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// Summary description for OpenImportTemplateForm.
	/// </summary>
	public class OpenImportTemplateForm : RootForm2
	{
	    private PanelControl panelButtons;
        /// <summary>
        /// Updated on every grid selection and again on OK. It is null whenever the selected item
        /// is not a ResultDS.
        /// </summary>
        public ResultDS templateDS;
        private SimpleButton buttonOK;
        private SimpleButton buttonCancel;
        private CtrlDataBrowser ctrlDataBrowser;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OpenImportTemplateForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		   	Selratia.Images.ImageLoader iml = Images.ImageLoader.Instance;
		    Icon = iml.GetColorantSetIcon();
            // The browser is filled at construction, so the tree is ready when the form is first
            // shown.
            ctrlDataBrowser.RefreshAll();
        }

        private void buttonOK_Click(object sender, EventArgs e)
		{
            // With nothing selected, the dialog stays open: the user is prompted and DialogResult
            // is kept at None.
            if (ctrlDataBrowser.SelectedItem == null)
            {
                MessageBoxHelper.Instance.Information("PLEASE_SELECT_TEMPLATE");              
                DialogResult = DialogResult.None;
                return;
            }
            templateDS = ctrlDataBrowser.SelectedItem as ResultDS;
            DialogResult = DialogResult.OK;
        }

		/// <summary>
		/// Only tracks the selection. Unlike OK, it does not close the form or check for an empty
		/// selection.
		/// </summary>
		private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
            templateDS = ctrlDataBrowser.SelectedItem as ResultDS;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenImportTemplateForm));
            this.panelButtons = new DevExpress.XtraEditors.PanelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ctrlDataBrowser
            // 
            this.ctrlDataBrowser.BrowseBacking = false;
            this.ctrlDataBrowser.BrowseCalibrationBacking = false;
            this.ctrlDataBrowser.BrowseCan = false;
            this.ctrlDataBrowser.BrowseCatalog = false;
            this.ctrlDataBrowser.BrowseColorantSet = false;
            this.ctrlDataBrowser.BrowseRecipe = false;
            this.ctrlDataBrowser.BrowseStandard = false;
            this.ctrlDataBrowser.BrowseTemplate = true;
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.MultiSelect = false;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser_OnSelectGridItem);
            // 
            // OpenImportTemplateForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.panelButtons);
            this.Name = "OpenImportTemplateForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
