/*
 * A dialog that browses production data and recipes and lets the user pick either one production
 * data record or one result. Confirming by the OK button or by selecting a grid item records the
 * first selected production data row or the first result row, never both. It then raises
 * ValidateSelection so the caller can veto the choice. A vetoed choice clears both ids and shows a
 * message, while an accepted one closes the form; the outcome is read from the id and row
 * properties.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.DataBrowser.SelectionForms
{
    public class ProductionDataSelectionForm : RootForm2
    {
        private Guid productionDataOid;
        private Guid resultOid;

	    private TintingDS.ProductionDataRow productionDataRow;
        private ResultDS.ResultRow resultRow;

        private SimpleButton okButton;
        private SimpleButton cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private CtrlDataBrowser ctrlDataBrowser;

        public ProductionDataSelectionForm()
        {
            productionDataOid = Guid.Empty;
            resultOid = Guid.Empty;

	        //
	        // Required for Windows Form Designer support
	        //
	        InitializeComponent();

	        ImageLoader iml = Selratia.Images.ImageLoader.Instance;;
	        Icon = iml.GetTintingIcon();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            productionDataOid = Guid.Empty;
            Close();
        }

        /// <summary>
        /// Selecting a non-null grid item runs the same confirmation as the OK button.
        /// </summary>
        private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
	        if (e.SelectedSelratiaObject != null)
	        {
		        okButton_Click(this, new EventArgs());
	        }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
			Cursor = Cursors.WaitCursor;
	        // SelectedItem is either an array of production data rows or a result dataset.
	        // Whichever one matches fills its own fields and clears the other kind, so at most one
	        // id is non-empty. Only element 0 of the array and row 0 of the dataset are used.
	        TintingDS.ProductionDataRow[] rowArray = ctrlDataBrowser.SelectedItem as TintingDS.ProductionDataRow[];
	        if (rowArray != null)
	        {
		        if (rowArray.Length != 0)
		        {
			        productionDataRow = rowArray[0];
			        productionDataOid = productionDataRow.ProductionData_OID;
					resultRow = null;
					resultOid = Guid.Empty;
		        }
	        }
	        ResultDS resultDS = ctrlDataBrowser.SelectedItem as ResultDS;
	        if (resultDS != null && resultDS.Result.Count > 0)
	        {
		        productionDataRow = null;
		        productionDataOid = Guid.Empty;
		        resultRow = resultDS.Result[0];
		        resultOid = resultRow.Result_OID;
	        }

	        // With neither id set, nothing happens and the dialog stays open.
	        if (productionDataOid != Guid.Empty  || resultOid != Guid.Empty)
	        {
		        // Handlers may set Cancel to reject the selection. With no subscriber, the
		        // selection is always accepted.
		        CancelEventArgs args = new CancelEventArgs();
		        if (ValidateSelection != null)
		        {
			        ValidateSelection(this,args);
		        }
		        if (args.Cancel)
		        {
			        productionDataOid = Guid.Empty;
					resultOid = Guid.Empty;
			        MessageBoxHelper.Instance.Information("VALIDATION_FAILED");
		        }
				else
				{
					// Close leaves DialogResult unset, which a modal form reports as Cancel, so
					// the ids and rows are what mark a confirmed choice.
					Close();
				}
	        }
			// The wait cursor is reset on every path, including a failed validation.
			Cursor = Cursors.Default;
		}

        public Guid ProductionDataOID 
        {
            [DebuggerStepThrough()]
            get
            {
                return productionDataOid;
            }
        }

        public TintingDS.ProductionDataRow ProductionDataRow
        {
            [DebuggerStepThrough()]
            get
            {
                return productionDataRow;
            }
        }

		public Guid ResultOID
		{
			[DebuggerStepThrough()]
			get
			{
				return resultOid;
			}
		}

		public ResultDS.ResultRow ResultRow
		{
			[DebuggerStepThrough()]
			get
			{
				return resultRow;
			}
		}

        public event CancelEventHandler ValidateSelection;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
	        if (disposing && components != null)
	        {
		        components.Dispose();
	        }

	        base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionDataSelectionForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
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
            this.ctrlDataBrowser.BrowseProductionData = true;
            this.ctrlDataBrowser.BrowseRecipe = true;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser_OnSelectGridItem);
            // 
            // ProductionDataSelectionForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "ProductionDataSelectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
