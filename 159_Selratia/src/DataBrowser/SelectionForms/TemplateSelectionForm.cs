/*
 * A dialog that hosts a template-only data browser and returns the chosen template result. OK, or
 * selecting a grid item, takes the selected ResultDS and records the first row's OID and name. It
 * then raises ValidateSelection so subscribers can reject the choice. A rejection clears the
 * selection and shows ErrorMessage if it is set. Acceptance sets DialogResult to OK and closes the
 * form. After it closes, callers read TemplateGuid, TemplateName, Template, Result or
 * GetSelectedTemplateGuids.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;

using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;
using Selratia.BusinessObject;
using Selratia.Ui.Message.Windows;
using System.Windows.Forms.VisualStyles;
using Selratia.Ui.Message;
using System.ComponentModel;
using Selratia.Images;


namespace Selratia.DataBrowser.SelectionForms
{
    public class TemplateSelectionForm : RootForm2, ITemplateSelectionForm
    {
        public TemplateSelectionForm()
        {
            templateGuid = Guid.Empty;
            // The TemplateSelectionContext is held only while the controls are built and the icon
            // is set, and is disposed when the constructor ends.
            using (TemplateSelectionContext templateSelectionContext = new TemplateSelectionContext())
            {
                //
                // Required for Windows Form Designer support
                //
                this.InitializeComponent();

                ImageLoader imageLoader = ImageLoader.Instance;
                Icon = imageLoader.GetTemplateIcon();
            }
        }

        Guid templateGuid;
        string templateName;
        ResultDS template;
        string errorMessage;

        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private System.ComponentModel.Container components = null;
        private CtrlDataBrowser ctrlDataBrowser;

        /// <summary>
        /// A handler rejects the selection by setting Cancel to true. Setting ErrorMessage
        /// beforehand makes the form show that text.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler ValidateSelection;

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Cancel clears all three values, so callers see Guid.Empty and nulls.
            templateGuid = Guid.Empty;
            templateName = null;
            this.template = null;
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            if (e.SelectedSelratiaObject != null)
            {
                okButton_Click(this, new EventArgs());
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // The wait cursor is restored at the end whether the selection is accepted, rejected
            // or ignored.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            ResultDS resultDS = ctrlDataBrowser.SelectedItem as ResultDS;

            // If the selection isn't a ResultDS with at least one row, nothing happens and the
            // form stays open.
            if (resultDS != null && resultDS.Result.Count > 0)
            {
                this.template = resultDS;

                // Only the first selected row supplies the Guid and name, even with multi-select
                // on.
                this.templateGuid = template.Result[0].Result_OID;
                this.templateName = template.Result[0].Name;

                CancelEventArgs cancelEventArgs = new CancelEventArgs();

                if (this.ValidateSelection != null)
                {
                    this.ValidateSelection(this, cancelEventArgs);
                }

                // A rejected selection clears everything and keeps the dialog open for another
                // choice.
                if (cancelEventArgs.Cancel)
                {
                    this.templateGuid = Guid.Empty;
                    this.templateName = null;
                    this.template = null;

                    // When ErrorMessage is null the rejection is silent.
                    if (this.errorMessage != null)
                    {
                        MessageBoxHelper.Instance.Information(this.errorMessage);
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
            }

            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        public Guid TemplateGuid => this.templateGuid;



        public string TemplateName => this.templateName;



        public ResultDS Template => this.template;


        /// <summary>
        /// A new ResultImpl is built on every read, and it is null when no template has been
        /// accepted.
        /// </summary>
        public IResult? Result => Template == null ? null : new ResultImpl(new ResultBO(Template), TemplateGuid);



        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ErrorMessage
        {
            get => this.errorMessage;
            set => this.errorMessage = value;
        }


        /// <summary>
        /// Template must be set by an accepted OK press first. The method lists the OID of every
        /// selected row in table order, not just the first row.
        /// </summary>
        public IList<Guid> GetSelectedTemplateGuids()
        {
            List<Guid> result = new List<Guid>(Template.Result.Count);

            foreach (ResultDS.ResultRow row in Template.Result)
            {
                result.Add(row.Result_OID);
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser shows templates only, with multi-select on and folder type Unknown.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TemplateSelectionForm));
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            ((ISupportInitialize)this.ctrlDataBrowser).BeginInit();
            this.SuspendLayout();
            //
            // okButton
            //
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.Appearance.Options.UseFont = true;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // cancelButton
            //
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Appearance.Options.UseFont = true;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // ctrlDataBrowser
            //
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseTemplate = true;
            this.ctrlDataBrowser.FolderTypeToSelect = FolderType.Unknown;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
            //
            // TemplateSelectionForm
            //
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "TemplateSelectionForm";
            this.ShowInTaskbar = false;
            ((ISupportInitialize)this.ctrlDataBrowser).EndInit();
            this.ResumeLayout(false);
        }

        DialogResult ITemplateSelectionForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        void ITemplateSelectionForm.Show()
        {
            Show();
        }
    }
}
