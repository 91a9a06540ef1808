/*
 * A dialog that saves the current colormatch template under a typed name into a folder picked in
 * the embedded data browser. Choosing an item in the browser grid copies that item's name into the
 * text box as a starting point. On Save, three checks must pass in turn: the name is non-empty,
 * the browser tree's selection is a folder row, and no template with that name already exists in
 * that folder. Only then does it call TaskController to save and close the dialog. Any failed
 * check shows a warning and leaves the form open for another try.
 */
using Selratia.Images;
using Selratia.Ui.Validators;
using System;
using System.Windows.Forms;

namespace Selratia.DataBrowser.SelectionForms
{
    public class SaveCMTemplateForm : RecipeCalculation.BaseForm
    {
        private RequiredFieldValidator requiredFieldTemplateName;
        private DataBrowser.CtrlDataBrowser ctrlDataBrowser;
        private DevExpress.XtraEditors.TextEdit textEditTemplateName;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.LabelControl label1;
        private System.ComponentModel.Container components = null;

        public SaveCMTemplateForm()
        {
            InitializeComponent();

            ImageLoader imgLoader = ImageLoader.Instance;
            Icon = imgLoader.GetTemplateIcon();
        }

        private void SaveCMTemplateForm_Load(object sender, EventArgs e)
        {
            textEditTemplateName.Focus();
        }

        /// <summary>
        /// The selected object is cast straight to ResultDS, and the Name of its first Result row
        /// replaces whatever is in the text box.
        /// </summary>
        private void dataBrowser_SelectedItemChanged(object sender, SelratiaObjectEventArgs evt)
        {
            var resultDs = (Selratia.Biz.Datasets.ResultDS)evt.SelectedSelratiaObject;
            textEditTemplateName.EditValue = resultDs.Result[0].Name;
        }

        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset at the end of the method on every branch, including the one
            // that has already called Close.
            Cursor = Cursors.WaitCursor;

            string templateName = (string)textEditTemplateName.EditValue;

            if (!string.IsNullOrEmpty(templateName))
            {
                var folderRow = ctrlDataBrowser.SelectedTreeItem as Selratia.Biz.Datasets.FolderDS.FolderRow;
                if (folderRow != null)
                {
                    // A null lookup for this folder and name means the name is free. Any existing
                    // template in that folder blocks the save.
                    if (new Selratia.BusinessLayer.Template().GetTemplate(folderRow.Folder_OID, templateName) == null)
                    {
                        TaskController.SaveColormatchTemplateAs(folderRow.Folder_OID, templateName);
                        Close();
                    }
                    else
                    {
                        Selratia.Ui.Message.Windows.MessageBoxHelper.Instance
                            .Warning("MUST_USE_UNIQUE_NAME");
                    }
                }
                else
                {
                    Selratia.Ui.Message.Windows.MessageBoxHelper.Instance
                        .Warning("NO_VALID_FOLDER");
                }
            }
            else
            {
                Selratia.Ui.Message.Windows.MessageBoxHelper.Instance
                    .Warning("NO_TEMPLATE_NAME");
            }

            Cursor = Cursors.Default;
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            // The button's designer DialogResult is Cancel, so a caller using ShowDialog gets
            // Cancel back.
            Cursor = Cursors.WaitCursor;
            Close();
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveCMTemplateForm));
            this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.textEditTemplateName = new DevExpress.XtraEditors.TextEdit();
            this.requiredFieldTemplateName = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTemplateName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldTemplateName)).BeginInit();
            this.SuspendLayout();
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseTemplate = true;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.dataBrowser_SelectedItemChanged);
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
            // textEditTemplateName
            // 
            resources.ApplyResources(this.textEditTemplateName, "textEditTemplateName");
            this.textEditTemplateName.Name = "textEditTemplateName";
            // 
            // requiredFieldTemplateName
            // 
            this.requiredFieldTemplateName.ControlToValidate = this.textEditTemplateName;
            this.requiredFieldTemplateName.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldTemplateName.Icon")));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SaveCMTemplateForm
            // 
            this.AcceptButton = this.simpleButtonSave;
            this.CancelButton = this.simpleButtonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textEditTemplateName);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonSave);
            this.Controls.Add(this.ctrlDataBrowser);
            this.MaximizeBox = false;
            this.Name = "SaveCMTemplateForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SaveCMTemplateForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTemplateName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldTemplateName)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
