/*
 * A dialog for picking a sample from a browser limited to brands and standards. The choice is
 * wrapped in a SampleBO and exposed through SelectedSample. OK with a selection, or selecting a
 * grid item directly, closes the dialog with OK. OK without a selection shows a localized prompt
 * and keeps the dialog open. FormTitle and DataBrowser let callers set the caption and reach the
 * browser before showing it.
 */
using System;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.BusinessObject;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.DataBrowser.SelectionForms
{
    /// <summary>
    /// Select Samples for Open
    /// </summary>
    public class OpenSamplesForm : RootForm2
    {
        private DevExpress.XtraEditors.PanelControl panelButtons;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private CtrlDataBrowser ctrlDataBrowser;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Replaced on each confirmed selection; it stays null if the dialog closes without one.
        /// </summary>
        private SampleBO sample;

        public SampleBO SelectedSample 
        {
            get
            {
                return sample;
            }
        }

      /// <summary>
      /// Hidden from designer serialization so the title is not written into generated code. It
      /// simply forwards to the form's Text.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string FormTitle
      {
         get
         {
            return Text;
         }

         set
         {
            Text = value;
         }
      }

      public IDataBrowser DataBrowser
      {
          get {return ctrlDataBrowser; }
      }

        public OpenSamplesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Selratia.Images.ImageLoader iml = Selratia.Images.ImageLoader.Instance;
            Icon = iml.GetColorantSetIcon();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Literals l = Literals.Instance;

            if (ctrlDataBrowser.SelectedItem == null)
            {
                // The prompt text is looked up in the localized literal table, and DialogResult
                // None keeps the modal dialog open.
                MessageBox.Show(l.GetLiteral("PLEASE_SELECT_SAMPLE"),"",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.None;
                return;
            }
            sample = new SampleBO((ctrlDataBrowser.SelectedItem as Selratia.Biz.Datasets.SampleDS));
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A grid selection counts as an immediate confirmation. The sample is built and the form
        /// closes with OK, skipping the OK button's empty-selection check.
        /// </summary>
        private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            sample = new SampleBO((ctrlDataBrowser.SelectedItem as Selratia.Biz.Datasets.SampleDS));
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenSamplesForm));
            this.panelButtons = new DevExpress.XtraEditors.PanelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseBrand = true;
            this.ctrlDataBrowser.BrowseStandard = true;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser_OnSelectGridItem);
            // 
            // OpenSamplesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.panelButtons);
            this.Name = "OpenSamplesForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
