/*
 * A dialog that lets the user pick a stored backing or measure a new one into a chosen folder. On
 * load, the data browser is limited to backing and calibration-backing folders and refreshed, and
 * the form's sample type is passed to the measurement control. The OK button and the grid
 * selection event share one path. With a TaskController, the selected sample is set on its
 * Backing. Without one, the sample is reloaded through the business layer and exposed through
 * SampleBO. SampleType must be set before the form loads, because it is read only in the Load
 * handler.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Selratia.Images;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.BackingMeasurement;
using Selratia.DataBrowser;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;


namespace Selratia.RecipeCalculation.PopupDialogs
{
	/// <summary>
	/// Lets the user select an existing backing or measure a new one.
	/// </summary>
	public class BackingSelectionForm : BaseForm
    {
        private SampleBO               sampleBo;

        private CtrlDataBrowser        ctrlDataBrowser;
        private DevExpress.XtraEditors.PanelControl panelButtons;
        private DevExpress.XtraEditors.SimpleButton btnMeasure;
        private DevExpress.XtraEditors.GroupControl groupBoxAddBacking;
        private DevExpress.XtraEditors.PanelControl panelNewBacking;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private BackingMeasurementControl ctrlBackingMeasurement;
        private System.ComponentModel.Container components;

        public BackingSelectionForm()
		{
            // Set before InitializeComponent so it matches the DefaultValue on SampleType. The
            // designer's SAMPLE setting on the measurement control is later replaced by this value
            // in Load.
            sampleType = SAMPLE_TYPE.Predicted;
            InitializeComponent();

            // The resources frequently used in the control are predefined in a holder object. 
            ImageLoader imageLoader = ImageLoader.Instance;
            this.Icon = imageLoader.GetBackingIcon();


        }

		private SAMPLE_TYPE sampleType;

		private void BackingSelectionForm_Load(object sender, System.EventArgs e)
		{
            // The designer skips this step, so the browser is not restricted or refreshed at
            // design time.
            if (!DesignMode)
            {
                ctrlDataBrowser.BrowseOnly(new FolderType[] { FolderType.Backing, FolderType.CalibrationBacking });
                ctrlDataBrowser.RefreshAll();
                // This copy happens only once, so a SampleType change after load does not reach
                // the measurement control.
                ctrlBackingMeasurement.SampleType = sampleType;
            }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
            // A TaskController makes a selection required and routes the result to it. Otherwise
            // the result stays in sampleBo for the caller.
            if (TaskController != null)
            {
                if (ctrlDataBrowser.SelectedItem == null)
                {
                    Literals literals = Literals.Instance;
                    MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_SUBSTRATE"), literals.GetLiteral("NO_SUBSTRATE_SELECTED"), 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Resetting DialogResult to None keeps the dialog open after the warning, so
                    // the user can still choose.
                    this.DialogResult = DialogResult.None;
                    return;
                }

                TaskController.Backing.Set(new SampleBO((DataSet)(ctrlDataBrowser.SelectedItem as SampleDS)));
                this.Close();
            }
            else
            {
                // Without a controller, the selected dataset is reloaded through the business
                // layer and kept until the caller reads SampleBO.
                sampleBo = BusinessLayer.Samples.Reload((SampleDS)ctrlDataBrowser.SelectedItem);
                this.Close();
            }
		}

        private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            // Only a non-null grid object reuses the OK logic, so the same checks and result
            // handling apply.
            if (e.SelectedSelratiaObject != null)
            {
                buttonOK_Click(this, new EventArgs());
            }
        }

        private void btnMeasure_Click(object sender, System.EventArgs e)
        {
            // Find folder where to save
            Literals literals = Literals.Instance;
            // A new measurement needs a destination folder, so an empty tree selection stops here.
            if (ctrlDataBrowser.SelectedTreeItem == null)
            {
                MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_SUBSTRATE_FOLDER"), literals.GetLiteral("NO_SUBSTRATE_FOLDER_SELECTED"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            FolderDS.FolderRow folderRow = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
            // A tree item that is not a folder row gets the same warning as no selection.
            if (folderRow == null)
            {
                MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_SUBSTRATE_FOLDER"), literals.GetLiteral("NO_SUBSTRATE_FOLDER_SELECTED"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Guid.Empty means nothing was saved. Any other id is passed to the grid refresh.
            Guid idInserted = this.ctrlBackingMeasurement.MeasureAndSave(folderRow.Folder_OID);
            if (idInserted != Guid.Empty)
            {
                // Refresh the grid.
                this.ctrlDataBrowser.RefreshGridView(idInserted);
            }

        }

        /// <summary>
        /// Stays null unless OK completed without a TaskController.
        /// </summary>
        public SampleBO SampleBO
        {
            get { return sampleBo; }
        }

        [DefaultValue(SAMPLE_TYPE.Predicted)]
        public SAMPLE_TYPE SampleType
        {
            get { return sampleType; }
            set { sampleType = value; }
        }


        /// <summary>
        /// Unhooks the grid selection handler and clears the browser field before the designer
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ctrlDataBrowser != null)
                {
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


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackingSelectionForm));
            this.ctrlDataBrowser = new CtrlDataBrowser();
            this.panelButtons = new DevExpress.XtraEditors.PanelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.panelNewBacking = new DevExpress.XtraEditors.PanelControl();
            this.groupBoxAddBacking = new DevExpress.XtraEditors.GroupControl();
            this.ctrlBackingMeasurement = new BackingMeasurement.BackingMeasurementControl();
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
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new Selratia.DataBrowser.ColibriGridObjectEventHandler(this.ctrlDataBrowser_OnSelectGridItem);
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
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
            this.panelNewBacking.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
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
            this.ctrlBackingMeasurement.SampleType = Selratia.Domain.Constants.SAMPLE_TYPE.SAMPLE;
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
        #endregion
    }
}
