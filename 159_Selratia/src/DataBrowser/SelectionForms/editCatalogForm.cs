/*
 * Provides an administration form for editing either catalogs or standards, depending on the
 * SAMPLE_TYPE given to the constructor. CatalogShade browses catalogs, and every other type
 * browses standards. Selecting a grid item opens the browser's property editor, but only if the
 * current user holds a read or write permission for that folder type. The Measure button measures
 * a shade into the selected folder with the form's sample type and refreshes the grid on the new
 * sample.
 */
using System;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Legacy.UI;
using DevExpress.XtraEditors;
using Selratia.Domain.Localization;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.SelectionForms
{
    /// <summary>
    /// The EditCatalogForm.
    /// </summary>
    public class EditCatalogForm : RootForm2
    {
        #region Private members
        private CtrlDataBrowser ctrlCatalogBrowser;
        private ShadeMeasurementControl shadeMeasurementCatalog;
        /// <summary>
        /// Fixed at construction. It chooses the browse mode and is passed to every measurement.
        /// </summary>
        private readonly Domain.Constants.SAMPLE_TYPE sampleType;
        private Panel panelImage;
        private SimpleButton btnCancel;
        private SimpleButton btnMeasure;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditCatalogForm()
            : this(Domain.Constants.SAMPLE_TYPE.COLOR)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditCatalogForm(Domain.Constants.SAMPLE_TYPE sampleType)
        {
            // Stored before InitializeComponent because the rest of the constructor branches on
            // it.
            this.sampleType = sampleType;
            InitializeComponent();
            ImageLoader imageLoader = ImageLoader.Instance;
            panelImage.BackgroundImage = imageLoader.GetAdministrationImage();
            // These browse flags and the grid handler are set after the designer code, between
            // BeginInit and EndInit, so the browser receives them as one ISupportInitialize batch.
            ctrlCatalogBrowser.BeginInit();
            // Any type other than CatalogShade, including the COLOR default, takes the standards
            // branch.
            if (sampleType == Domain.Constants.SAMPLE_TYPE.CatalogShade)
            {
                this.Text = LiteralsResx.EDIT_CATALOGS;
                this.Icon = imageLoader.GetAdministrationIcon();
                ctrlCatalogBrowser.BrowseCatalog = true;
            }
            else
            {
                this.Text = String.Format(LiteralsResx.Edit0, CustomizedLiterals.Standards);
                this.Icon = imageLoader.GetStandardIcon();
                ctrlCatalogBrowser.BrowseStandard = true;
            }
            ctrlCatalogBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(ctrlDataBrowser_OnSelectGridItem);
            ctrlCatalogBrowser.EndInit();
        }
        #endregion

        #region Form handlers

        private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Assumes the selected tree node is a SelratiaNode.
            SelratiaNode node = (SelratiaNode)ctrlCatalogBrowser.TreeDb.SelectedNode;
            // Reads the current user's claims principal from the user state supplied by the
            // service locator.
            ClaimsPrincipal user = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            // Folder types are compared as int ids. Catalogs need CatalogW or CatalogR. Standards
            // and standard templates need StandardRw or StandardR. Other folder types, or a
            // missing permission, open nothing.
            switch ((int)node.FolderType)
            {
                case Domain.Constants.FolderType.CatalogId:
                    if (user.HasColibriPermission(Permission.CatalogW) ||
                        user.HasColibriPermission(Permission.CatalogR))
                        ctrlCatalogBrowser.CmdPropertiesItemClick(null, null);
                    break;
                case Domain.Constants.FolderType.StandardId:
                case Domain.Constants.FolderType.StandardTemplateId:
                    if (user.HasColibriPermission(Permission.StandardRw) ||
                        user.HasColibriPermission(Permission.StandardR))
                        ctrlCatalogBrowser.CmdPropertiesItemClick(null, null);
                    break;
            }
            this.Cursor = Cursors.Default;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnMeasure_Click(object sender, EventArgs e)
        {
            if (ctrlCatalogBrowser.SelectedTreeItem == null)
            {
                // Both an empty tree selection and a non-folder item show this warning.
                MessageBoxHelper.Instance.Warning("SELECT_A_FOLDER");
                return;
            }
            FolderDS.FolderRow folderRow = ctrlCatalogBrowser.SelectedTreeItem as FolderDS.FolderRow;
            if (folderRow == null)
            {
                MessageBoxHelper.Instance.Warning("SELECT_A_FOLDER");
                return;
            }
            // Saves the measurement into the selected folder. Guid.Empty means nothing was saved,
            // so the grid is left as it is.
            Guid sampleId = shadeMeasurementCatalog.MeasureAndSave(folderRow, sampleType);
            if (sampleId != Guid.Empty)
            {
                ctrlCatalogBrowser.RefreshGridView(sampleId);
            }
        }

        #endregion

        /// <summary>
        /// The grid-selection handler is not attached here. The constructor attaches it after this
        /// method runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditCatalogForm));
            this.panelImage = new System.Windows.Forms.Panel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnMeasure = new DevExpress.XtraEditors.SimpleButton();
            this.shadeMeasurementCatalog = new Selratia.Spectrometer.Legacy.UI.ShadeMeasurementControl();
            this.ctrlCatalogBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlCatalogBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // panelImage
            // 
            resources.ApplyResources(this.panelImage, "panelImage");
            this.panelImage.Name = "panelImage";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnMeasure
            // 
            resources.ApplyResources(this.btnMeasure, "btnMeasure");
            this.btnMeasure.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // shadeMeasurementCatalog
            // 
            resources.ApplyResources(this.shadeMeasurementCatalog, "shadeMeasurementCatalog");
            this.shadeMeasurementCatalog.Name = "shadeMeasurementCatalog";
            // 
            // ctrlCatalogBrowser
            // 
            resources.ApplyResources(this.ctrlCatalogBrowser, "ctrlCatalogBrowser");
            this.ctrlCatalogBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlCatalogBrowser.MultiSelect = true;
            this.ctrlCatalogBrowser.Name = "ctrlCatalogBrowser";
            this.ctrlCatalogBrowser.PreferPredictedInPreview = false;
            this.ctrlCatalogBrowser.SelectedTreeItem = null;
            // 
            // EditCatalogForm
            // 
            this.AcceptButton = this.btnMeasure;
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlCatalogBrowser);
            this.Controls.Add(this.shadeMeasurementCatalog);
            this.Controls.Add(this.btnMeasure);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panelImage);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditCatalogForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlCatalogBrowser)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
