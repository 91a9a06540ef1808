/*
 * Modal folder picker that docks an injected IDataBrowser into its panel, limits it to can folders
 * on load and returns the chosen tree folder's id and name. OK succeeds only when the selected
 * tree item is a folder with a non-empty id. Discard clears the result, and the browser is taken
 * out of the panel when the form closes.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Dispenser.UI
{
    public class ConfigurationGetCanFolder : RootForm2
    {
        private Guid folderGuid;
        private string folderName;
        private readonly IDataBrowser dataBrowser;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.SimpleButton buttonDiscard;
        private DevExpress.XtraEditors.PanelControl panelBrowser;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FolderName
        {
            get => folderName;
            set => folderName = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid FolderGuid
        {
            get => folderGuid;
            set => folderGuid = value;
        }

        public ConfigurationGetCanFolder(IDataBrowser dataBrowser)
        {
            this.dataBrowser = dataBrowser;
            InitializeComponent();

            if (dataBrowser != null)
            {
                var ctrl = dataBrowser as UserControl;
                ctrl.Dock = DockStyle.Fill;
                this.panelBrowser.Controls.Add(ctrl);
            }

            FormClosing += ConfigurationGetCanFolder_Closed;
        }

        private void ConfigurationGetCanFolder_Closed(object sender, EventArgs e)
        {
            // Unhooks itself and removes the browser from the panel, so disposing this form
            // doesn't dispose the injected browser with it.
            FormClosing -= ConfigurationGetCanFolder_Closed;
            if (dataBrowser != null)
            {
                this.panelBrowser.Controls.Remove(dataBrowser as UserControl);
            }
        }

        private void ConfigurationGetCanFolder_Load(object sender, EventArgs e)
        {
            dataBrowser.BrowseOnly(FolderType.Can);
            dataBrowser.RefreshAll();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // OK is assumed first and switched to None when no folder is chosen, which keeps the
            // modal dialog open.
            DialogResult = DialogResult.OK;

            if (!ChooseResult())
            {
                MessageBoxHelper.Instance.Warning("SELECT_A_FOLDER");
                DialogResult = DialogResult.None;
            }
        }

        private void buttonDiscard_Click(object sender, EventArgs e)
        {
            // Only clears the result. The designer gives this button DialogResult.OK, so the
            // caller sees OK with an empty FolderGuid.
            FolderGuid = Guid.Empty;
            FolderName = null;
        }

        private bool ChooseResult()
        {
            FolderGuid = Guid.Empty;
            FolderName = null;

            var selFolder = this.dataBrowser.SelectedTreeItem as FolderDS.FolderRow;
            if (selFolder != null)
            {
                FolderGuid = selFolder.Folder_OID;
                FolderName = selFolder.Name;
            }

            // A folder row whose id is Guid.Empty counts as no choice.
            return FolderGuid != Guid.Empty;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationGetCanFolder));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.buttonDiscard = new DevExpress.XtraEditors.SimpleButton();
            this.panelBrowser = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOk.Appearance.Options.UseFont = true;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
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
            // panelBrowser
            // 
            resources.ApplyResources(this.panelBrowser, "panelBrowser");
            this.panelBrowser.Name = "panelBrowser";
            // 
            // ConfigurationGetCanFolder
            // 
            this.AcceptButton = this.buttonOk;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBrowser);
            this.Controls.Add(this.buttonDiscard);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Name = "ConfigurationGetCanFolder";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.ConfigurationGetCanFolder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
