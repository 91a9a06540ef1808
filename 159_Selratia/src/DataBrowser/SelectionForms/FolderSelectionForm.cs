/*
 * A dialog that lets the user pick a folder in a data browser tree and exposes its id, type, name
 * and path after closing. Tree selection events keep the folder fields and the path label in step
 * with the highlighted node. Picking the tree's root dataset clears the fields and shows the path
 * "/". On OK the choice is checked against two caller-set flags, NotRootFolder and
 * FolderShouldBeEmpty, which must be set before the dialog is shown. Cancel wipes every field, so
 * properties read afterwards describe no folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Images;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;


namespace Selratia.DataBrowser.SelectionForms
{
    public class FolderSelectionForm : RootForm2, IFolderSelectionForm
    {
	    private Guid folderGuid;
        private FolderType folderType;
        private string folderName;
        private string folderPath;
        private bool folderShouldBeEmpty = false;
        private bool notRootFolder = false;
        /// <summary>
        /// Row of the selected folder, or null when the root is selected or nothing is.
        /// RefreshFolderPath and the emptiness check both depend on it.
        /// </summary>
        private FolderDS.FolderRow folderRow = null;

        private SimpleButton okButton;
        private SimpleButton cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.LabelControl labelFolderPath;
        private CtrlDataBrowser ctrlDataBrowser;

        public FolderSelectionForm()
        {
	        //
	        // Required for Windows Form Designer support
	        //
	        InitializeComponent();

	        // The main window icon is assigned, yet IconOptions.ShowIcon keeps it hidden on the
	        // form itself.
	        ImageLoader iml = Selratia.Images.ImageLoader.Instance;
	        Icon = iml.GetColibriMainWindowIcon();			
            IconOptions.ShowIcon = false;
        }

        /// <summary>
        /// Any other kind of node leaves the previous folder in place and only re-displays its
        /// path.
        /// </summary>
        private void CtrlDataBrowser1_OnTreeItemSelectionChanged(object sender, SelratiaObjectEventArgs e)
        {
            object tag = e.SelectedSelratiaObject;
            if (tag is FolderDS.FolderRow)
            {
                folderRow = (FolderDS.FolderRow) tag;
                folderName = folderRow.Name;
                folderGuid = folderRow.Folder_OID;
                folderType = FolderType.GetFolderType(folderRow.FolderType);
                RefreshFolderPath();
            }
            else if (tag is FolderDS)
            {
                folderRow = null;
                folderName = null;
                folderGuid = Guid.Empty;
                folderType = FolderType.Unknown;
                folderPath = "/";
            }
            labelFolderPath.Text = folderPath;
        }

        /// <summary>
        /// Builds a FolderBO over the dataset that owns the selected row and uses it to resolve
        /// that folder's full path. Without a row, the path is the root "/".
        /// </summary>
        public void RefreshFolderPath()
        {
            if (folderRow != null)
            {
                FolderBO folderBO = new FolderBO((FolderDS)folderRow.Table.DataSet);
                folderPath = folderBO.GetFolderPath(folderRow.Folder_OID);
            }
            else
            {
                folderPath = "/";
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // With NotRootFolder set, confirming while the root is selected only shows a message
            // and keeps the dialog open.
            if (folderRow == null && notRootFolder)
            {
                MessageBoxHelper.Instance.Information("NOT_ROOT_FOLDER");
                return;
            }
            int nbrOfChilderen = 0;
            if (folderRow != null && folderShouldBeEmpty)
            {
                FolderBO folderBO = new FolderBO((FolderDS)folderRow.Table.DataSet);
                nbrOfChilderen = folderBO.GetNumberOfDirectChildren(folderGuid);
                // A folder with no child folders may still hold results, so those are counted too.
                // Either kind makes the folder non-empty.
                if (nbrOfChilderen == 0)
                {
                    // Misschien wel iets in de folder zitten, maar dan alleen recipes!
                    ResultDO vdo = new ResultDO();
                    ResultDS vds = new ResultDS();
                    vdo.GetResult(folderGuid, vds);
                    nbrOfChilderen = vds.Result.Count;
                }
            }
            if (folderShouldBeEmpty)
            {
                // A non-empty folder, or the root (Guid.Empty), passes only after the user answers
                // Yes. Answering No keeps the dialog open for another choice.
                if (nbrOfChilderen > 0 || folderGuid == Guid.Empty)
                {
                     if (MessageBoxHelper.Instance.YesNoQuestion("FOLDER_NOT_EMPTY") == DialogResult.No)
                     {
                         return;
                     }
                }
            }
            // Setting OK before Close makes ShowDialog report OK. The path is recomputed so that
            // FolderPath matches the confirmed folder.
            DialogResult = DialogResult.OK;
            RefreshFolderPath();
            Close();
        }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel, so ShowDialog returns Cancel
        /// after the fields are cleared.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            folderRow = null;
            folderName = null;
            folderGuid = Guid.Empty;
            folderType = FolderType.Unknown;
            folderPath = null;
            Close();
        }

        public Guid FolderGuid
        {
            [DebuggerStepThrough()]
            get
            {
                return folderGuid;
            }
        }
        public FolderType FolderType
        {
            [DebuggerStepThrough()]
            get
            {
                return folderType;
            }
        }
        public string FolderName
        {
            [DebuggerStepThrough()]
            get
            {
                return folderName;
            }
        }

        public string FolderPath
        {
            [DebuggerStepThrough()]
            get
            {
                return folderPath;
            }
        }

        [DefaultValue(false)]
        public bool FolderShouldBeEmpty
        {
            [DebuggerStepThrough()]
            set
            {
                folderShouldBeEmpty = value;
            }
            [DebuggerStepThrough()]
            get
            {
                return folderShouldBeEmpty;
            }
        }

        [DefaultValue(false)]
        public bool NotRootFolder
        {
            [DebuggerStepThrough()]
            set
            {
                notRootFolder = value;
            }
            [DebuggerStepThrough()]
            get
            {
                return notRootFolder;
            }
        }

        public CtrlDataBrowser CtrlDataBrowser
        {
            get { return ctrlDataBrowser; }
        }

        #region IFolderSelectionForm implementation

        /// <summary>
        /// These explicit interface members let callers that hold only IFolderSelectionForm show
        /// the dialog modally and read its result.
        /// </summary>
        DialogResult IFolderSelectionForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IFolderSelectionForm.DialogResult
        {
            get
            {
                return DialogResult;
            }
        }

        public void CtrlDataBrowserRefreshAll()
        {
            CtrlDataBrowser.RefreshAll();
        }

        public void BrowseOnly(params FolderType[] myFolderTypes)
        {
            CtrlDataBrowser.BrowseOnly(myFolderTypes);
        }

        public SelratiaNode ColibriNode
        {
            get
            {
                return ctrlDataBrowser.CurrentTreeNode;
            }
        }

        #endregion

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
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderSelectionForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            this.labelFolderPath = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.OnTreeItemSelectionChanged += new ColibriTreeObjectEventHandler(this.CtrlDataBrowser1_OnTreeItemSelectionChanged);
            this.ctrlDataBrowser.BrowseRecipe = true;
            this.ctrlDataBrowser.MultiSelect = false;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            // 
            // labelFolderPath
            // 
            resources.ApplyResources(this.labelFolderPath, "labelFolderPath");
            this.labelFolderPath.Name = "labelFolderPath";
            // 
            // FolderSelectionForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.labelFolderPath);
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "FolderSelectionForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
