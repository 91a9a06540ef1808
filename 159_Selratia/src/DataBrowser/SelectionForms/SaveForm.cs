/*
 * A modal dialog that asks for a name and a destination folder, and hands both back to the caller
 * without saving anything itself. The caller can set ItemName beforehand, which Load puts into the
 * text box. It can also set the write-only Browse* flags to choose what the embedded browser
 * lists. After the dialog returns OK, the caller reads ItemName and FolderOid. Save requires a
 * non-empty name and a folder row selected in the browser tree. It also requires the name to be
 * absent from the grid's current data source, which is checked only when that source is a
 * ProductTemplate or IFolder list.
 */
using Selratia.Controls.UI;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Images;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;

namespace Selratia.DataBrowser.SelectionForms
{
    public class SaveForm : RootForm2
    {
        /// <summary>
        /// Holds the name shown on Load and, once Save is clicked, whatever was typed; ItemName
        /// exposes it.
        /// </summary>
        private string itemName;
        /// <summary>
        /// Assigned only on a successful Save; otherwise it keeps any value set through FolderOid.
        /// </summary>
        private Guid folderOid;
        private System.ComponentModel.IContainer components;
        private Selratia.DataBrowser.CtrlDataBrowser ctrlDataBrowser;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private Selratia.Ui.Validators.RequiredFieldValidator requiredFieldName;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.TextEdit textEditName;

        public SaveForm()
        {
            InitializeComponent();

            ImageLoader imgLoader = ImageLoader.Instance;
            Icon = imgLoader.GetBrowseWorkingDbMenuIcon();
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SaveForm_Load(object sender, EventArgs e)
        {
            // Because the name is copied here, a caller must set ItemName before showing the form
            // for it to appear.
            this.textEditName.Text = itemName;
            this.textEditName.Focus();
        }

        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            // Overwritten on every Save click, even when the checks below then fail.
            this.itemName = (String)this.textEditName.EditValue;
            // An empty name falls through with no warning and the form stays open.
            if (!String.IsNullOrEmpty(this.itemName))
            {
                var folderRow = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
                if (folderRow != null)
                {
                    // Starts false, so a grid data source of any other type leaves it false and
                    // shows the NAME_EXISTS warning.
                    bool canCloseForm = false;
                    DevExpress.XtraGrid.Views.Grid.GridView gridviewdb = (DevExpress.XtraGrid.Views.Grid.GridView)ctrlDataBrowser.gridDb.DefaultView;
                    if (gridviewdb.DataSource is IList<ProductTemplate>)
                    {
                        canCloseForm = true;

                        foreach (ProductTemplate item in (gridviewdb.DataSource as IList<ProductTemplate>))
                        {
                            // Exact, case-sensitive match: with "Blue" listed, typing "blue" is
                            // accepted.
                            if (item.Name == this.itemName)
                            {
                                canCloseForm = false;
                                break;
                            }
                        }
                    }
                    else if (gridviewdb.DataSource is IList<Biz.Interfaces.IFolder>)
                    {
                        canCloseForm = true;

                        foreach (Biz.Interfaces.IFolder item in (gridviewdb.DataSource as IList<Biz.Interfaces.IFolder>))
                        {
                            if (item.Name == this.itemName)
                            {
                                canCloseForm = false;
                                break;
                            }
                        }
                    }

                    if (canCloseForm)
                    {
                        this.folderOid = folderRow.Folder_OID;
                        // Setting DialogResult to OK is what tells a ShowDialog caller to read
                        // ItemName and FolderOid.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        Selratia.Ui.Message.Windows.MessageBoxHelper.Instance
                            .Warning("NAME_EXISTS");
                    }
                }
                else
                {
                    Selratia.Ui.Message.Windows.MessageBoxHelper.Instance
                        .Warning("SELECT_FOLDER");
                }
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public String ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public Guid FolderOid
        {
            get { return this.folderOid; }
            set { this.folderOid = value; }
        }

        /// <summary>
        /// Focus set during Load can fail because the form is not visible yet; Shown repeats it
        /// once the form is on screen.
        /// </summary>
        private void SaveForm_Shown(object sender, EventArgs e)
        {
            this.textEditName.Focus();
        }

        /// <summary>
        /// Like the two setters below, this one is write-only and brackets the change with the
        /// browser's BeginInit/EndInit pair.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool BrowseProductTemplate
        {
            set
            {
                this.ctrlDataBrowser.BeginInit();
                this.ctrlDataBrowser.BrowseProductTemplate = value;
                this.ctrlDataBrowser.EndInit();
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool BrowseQcJob
        {
            set
            {
                this.ctrlDataBrowser.BeginInit();
                this.ctrlDataBrowser.BrowseQcJob = value;
                this.ctrlDataBrowser.EndInit();
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool BrowseQcMethod
        {
            set
            {
                this.ctrlDataBrowser.BeginInit();
                this.ctrlDataBrowser.BrowseQcMethod = value;
                this.ctrlDataBrowser.EndInit();
            }
        }

        /// <summary>
        /// Returns the resulting Enabled state, which is always the opposite of the argument.
        /// </summary>
        public bool DisableTextEditName(bool disableNameTextField)
        {
            this.textEditName.Enabled = !disableNameTextField;
            return this.textEditName.Enabled;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveForm));
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.requiredFieldName = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
            this.label1.Name = "label1";
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // simpleButtonSave
            // 
            resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
            // 
            // requiredFieldName
            // 
            this.requiredFieldName.ControlToValidate = this.textEditName;
            resources.ApplyResources(this.requiredFieldName, "requiredFieldName");
            this.requiredFieldName.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldName.Icon")));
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
            this.ctrlDataBrowser.BrowseSpectrometer = false;
            this.ctrlDataBrowser.DefaultActiveFilterString = "";
            this.ctrlDataBrowser.EnableLastItemSelection = true;
            this.ctrlDataBrowser.FolderToSelect = null;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.WhereIsFocus = Selratia.DataBrowser.CtrlDataBrowser.WhereIsFocusEnum.FocusUnknown;
            // 
            // SaveForm
            // 
            this.AcceptButton = this.simpleButtonSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textEditName);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonSave);
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.label2);
            this.Name = "SaveForm";
            this.Load += new System.EventHandler(this.SaveForm_Load);
            this.Shown += new System.EventHandler(this.SaveForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
