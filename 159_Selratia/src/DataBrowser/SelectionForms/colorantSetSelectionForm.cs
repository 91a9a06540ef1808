/*
 * Presents a dialog that browses colorant sets and returns the chosen one. The OK button and grid
 * selection events both cast the browser's selected item to ColorantSetBO and close with OK. If
 * the cast or close throws, the exception is logged and the form stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.SelectionForms
{
    /// <summary>
    /// The ColorantSetSelectionForm.
    /// </summary>
    public class ColorantSetSelectionForm : RootForm2
    {
        #region Private members
        private ColorantSetBO colorantSetBO;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private readonly System.ComponentModel.Container components;
        private CtrlDataBrowser ctrlDataBrowser;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ColorantSetSelectionForm()
        {
            InitializeComponent();
            ImageLoader c = ImageLoader.Instance;
            this.Icon = c.GetColorantSetIcon();
        }
        #endregion

        #region Form handlers

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Set explicitly because the designer code gives this button no DialogResult.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            if (e.SelectedSelratiaObject != null)
            {
                // Passes null EventArgs, which okButton_Click does not read.
                okButton_Click(this, null);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A null selected item casts to null, so the form closes with OK and a null
                // ColorantSetBO. An item of another type throws here and falls through to the
                // catch.
                colorantSetBO = (ColorantSetBO) ctrlDataBrowser.SelectedItem;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                // If no object factory is registered, the exception is not logged and is dropped.
                var logger = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
                logger?.Error(exception.Message, exception);
            }

        }

        #endregion

        #region Properties

        /// <summary>
        /// The selected ColorantSetBO.
        /// </summary>
        public ColorantSetBO ColorantSetBO
        {
            get
            {
                // Null until a selection is confirmed.
                return colorantSetBO;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ctrlDataBrowser != null)
                {
                    // Detaches the grid handler and drops the reference so repeated Dispose calls
                    // skip it.
                    ctrlDataBrowser.OnSelectGridItem -= new ColibriGridObjectEventHandler(ctrlDataBrowser1_OnSelectGridItem);
                    ctrlDataBrowser = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorantSetSelectionForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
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
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseColorantSet = true;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
            // 
            // ColorantSetSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "ColorantSetSelectionForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
