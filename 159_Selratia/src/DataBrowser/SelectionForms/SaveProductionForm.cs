/*
 * A dialog that saves a recipe. The upper split pane shows the data browser for choosing the
 * folder, and the lower pane shows the recipe name and the custom properties editor. The caller
 * supplies CustomProperties and RecipeName and subscribes to ValidateSelection and
 * SaveButtonClicked. On Save, the properties control must first collect its data. Then
 * ValidateSelection handlers may veto, and if none does, SaveButtonClicked fires before the form
 * closes. This order lets handlers read RecipeName and FolderID while the controls still exist.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Selratia.DataBrowser;
using Selratia.Ui.Message;
using Selratia.Ui.Validators;
using Selratia.Ui.Message.Windows;
using Selratia.Images;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using CtrlDataBrowserProp = Selratia.DataBrowser.CtrlDataBrowser;
using DevExpress.XtraEditors;

namespace Selratia.DataBrowser.SelectionForms
{
    public class SaveProductionForm : Selratia.Controls.UI.RootForm2
    {
        internal Selratia.DataBrowser.CtrlDataBrowser ctrlDataBrowser;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.TextEdit textEditRecipeName;
        private DevExpress.XtraEditors.LabelControl label1;
        private SplitContainerControl splitContainerControl1;
        private Selratia.Controls.UI.CustomPropertiesControl customPropertiesControl;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private readonly System.ComponentModel.Container components = null;

        /// <summary>
        /// A handler sets Cancel on the CancelEventArgs to keep the form open; with no subscribers
        /// the save proceeds.
        /// </summary>
        public event CancelEventHandler ValidateSelection;
        public event EventHandler SaveButtonClicked;

        public SaveProductionForm()
        {
            InitializeComponent();

            ImageLoader imgLoader = ImageLoader.Instance;
            this.Icon = imgLoader.GetTintingIcon();
        }

        private void simpleButtonSave_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // When CollectData returns false, no event is raised and the form stays open.
            if (customPropertiesControl.CollectData())
            {
                CancelEventArgs cev = new CancelEventArgs();

                if (ValidateSelection != null)
                {
                    ValidateSelection(this, cev);
                }

                if (cev.Cancel == false)
                {
                    if (SaveButtonClicked != null)
                    {
                        // Raised with null EventArgs, and before Close so the handler still sees
                        // the form's controls.
                        SaveButtonClicked(this, null);
                    }
                    Close();
                }
            }

            Cursor = Cursors.Default;
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Write-only. The object is assigned first, private-property validation is switched on,
        /// and only then are the values pushed into the controls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertiesBO CustomProperties
        {
            set
            {
                customPropertiesControl.PropertiesBO = value;
                customPropertiesControl.ValidatePrivateProperties = true;
                customPropertiesControl.PropagateData();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String RecipeName
        {
            [DebuggerStepThrough]
            get
            {
                return textEditRecipeName.Text;
            }
            [DebuggerStepThrough]
            set
            {
                textEditRecipeName.Text = value;
            }
        }

        /// <summary>
        /// Returns Guid.Empty when the tree's selection is not a folder row, including when nothing
        /// is selected.
        /// </summary>
        public Guid FolderID
        {
            get
            {
                var selectedFolder = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
                return (selectedFolder != null ? selectedFolder.Folder_OID : Guid.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveProductionForm));
            DevExpress.XtraEditors.PanelControl panelControlCustomProperties;
            this.customPropertiesControl = new Selratia.Controls.UI.CustomPropertiesControl();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.textEditRecipeName = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            panelControlCustomProperties = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(panelControlCustomProperties)).BeginInit();
            panelControlCustomProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRecipeName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlCustomProperties
            // 
            panelControlCustomProperties.Appearance.Options.UseBackColor = true;
            panelControlCustomProperties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlCustomProperties.Controls.Add(this.customPropertiesControl);
            panelControlCustomProperties.Controls.Add(this.panelControl1);
            resources.ApplyResources(panelControlCustomProperties, "panelControlCustomProperties");
            panelControlCustomProperties.Name = "panelControlCustomProperties";
            // 
            // customPropertiesControl
            // 
            resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
            this.customPropertiesControl.Name = "customPropertiesControl";
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.ctrlDataBrowser);
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.splitContainerControl1.Panel2.Controls.Add(panelControlCustomProperties);
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 250;
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseRecipe = true;
            this.ctrlDataBrowser.BrowseSpectrometer = true;
            this.ctrlDataBrowser.DefaultActiveFilterString = "";
            this.ctrlDataBrowser.EnableLastItemSelection = true;
            this.ctrlDataBrowser.FolderToSelect = null;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.WhereIsFocus = Selratia.DataBrowser.CtrlDataBrowser.WhereIsFocusEnum.FocusUnknown;
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.textEditRecipeName);
            this.panelControl1.Controls.Add(this.label1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // textEditRecipeName
            // 
            resources.ApplyResources(this.textEditRecipeName, "textEditRecipeName");
            this.textEditRecipeName.Name = "textEditRecipeName";
            this.textEditRecipeName.TabStop = false;
            // 
            // label1
            // 
            this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // SaveProductionForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonSave);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveProductionForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(panelControlCustomProperties)).EndInit();
            panelControlCustomProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRecipeName.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
