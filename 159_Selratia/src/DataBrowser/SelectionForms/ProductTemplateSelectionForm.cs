/*
 * Shows a data browser limited to product templates and opens the chosen one in an editor window.
 * Confirming by the OK button, the Enter key (AcceptButton) or a grid-item pick records the first
 * selected template. It then reads the current principal's permissions, loads the full template
 * through the biz service, opens a modeless editor and closes this dialog. Cancel clears the
 * recorded choice. The editor state given to the constructor decides whether the editor opens in
 * local mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.Controls.UI;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework;
using Selratia.Framework.Interfaces;

using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Images;

using Selratia.Ui.Message.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;


namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// The template selector window for selecting a <see cref="ProductTemplate"/> object.
	/// </summary>
	public class ProductTemplateSelectionForm : RootForm2
	{

        /// <summary>
        /// The template name, object and id are set together on OK and cleared together on Cancel.
        /// </summary>
        private string templateName;
        private ProductTemplate template;
        private string errorMessage;
        private readonly ProductTemplateEditorState productTemplateEditorState;

        #region Control declaration

        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private System.ComponentModel.Container components;
		private CtrlDataBrowser ctrlDataBrowser;

        #endregion 

        #region Constructors and Destructors

        /// <summary>
        /// Chains with a null state, so the ProductionMode comparison later fails and the editor
        /// opens with local false.
        /// </summary>
        public ProductTemplateSelectionForm() : this(null)
        {
        }

        public ProductTemplateSelectionForm(ProductTemplateEditorState state)
		{
			InitializeComponent();

			ImageLoader imageLoader = ImageLoader.Instance;

			Icon = imageLoader.GetProductTemplateIcon();

            productTemplateEditorState = state;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Guid.Empty means nothing has been chosen, and Cancel puts it back to this value.
        /// </summary>
        private Guid templateGuid = Guid.Empty;

        public System.Guid TemplateGuid => templateGuid;
        public string TemplateName => templateName;

        public ProductTemplate Template => template;

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes this value into
        /// InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        #endregion

        #region Control events

        /// <summary>
        /// Clears the choice so callers reading TemplateGuid, TemplateName or Template after
        /// closing see Guid.Empty and nulls.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
		{
			templateGuid = Guid.Empty;
			templateName = null;
			template = null;
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// A non-null grid pick runs the same path as pressing OK, editor window included.
		/// </summary>
		private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			if (e.SelectedSelratiaObject != null)
			{
				this.okButton_Click(this, new System.EventArgs());
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
            // The wait cursor covers the blocking load below and is reset after the try/catch,
            // whether or not an error was shown.
            Cursor = Cursors.WaitCursor;

            // Any other SelectedItem type, or an empty list, skips the whole block: only the
            // cursor is restored and the form stays open.
            IList<ProductTemplate> selecteditem = ctrlDataBrowser.SelectedItem as System.Collections.Generic.IList<ProductTemplate>;

			if (selecteditem != null && selecteditem.Count > 0)
			{
                try
                {
                    // Only the first item is used, although the browser is set to MultiSelect and
                    // may hand back several.
                    template = selecteditem[0];
                    templateGuid = template.Oid;
                    templateName = template.Name;

                    DialogResult = DialogResult.OK;

                    // The three permission flags are not checked here; they pass straight to the
                    // editor window factory.
                    var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

                    bool canEdit = claimsPrincipal.HasColibriPermission(Permission.ProductTemplateEdit);
                    bool remoteAllowed = claimsPrincipal.HasColibriPermission(Permission.ProductTemplateRemoteCalculationAllowed);
                    bool localAllowed = claimsPrincipal.HasColibriPermission(Permission.ProductTemplateLocalCalculationAllowed);

                    // local is true only when the state is ProductionMode.
                    var local = productTemplateEditorState == ProductTemplateEditorState.ProductionMode;

                    var mainFormFactory = ServiceLocator.ObjectFactory.Create<IClassicMainFormFactory>();

                    var productTemplateBizService = ServiceLocator.ObjectFactory.Create<IProductTemplateBizService>();

                    // Runs the async load on a thread-pool thread and blocks the UI thread on
                    // Result until it finishes, with no way to cancel.
                    var selectedInfo = Task.Run(() => productTemplateBizService.LoadAsync(templateGuid, CancellationToken.None)).Result;

                    var form = mainFormFactory.CreateProductTemplateEditorWindow(selectedInfo, local, canEdit, remoteAllowed, localAllowed);

                    // Size comes from the stored form settings before showing, and the editor gets
                    // the same icon as this dialog.
                    SizeAdjuster.SetSizeAccordingToFormKeeper(form);
                    form.Icon = ImageLoader.Instance.GetProductTemplateIcon();

                    form.Show();
					Close();
				}
				catch (Exception ex)
				{
                    // Any failure, including a load error that Result wraps in an
                    // AggregateException, is shown as full exception text, and the selector stays
                    // open.
                    MessageBoxHelper.Instance.Error(ex.ToString());
				}
			}
			Cursor = Cursors.Default;
		}

        #endregion Control events

        #region Helpers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal; base.Dispose runs in
			// both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductTemplateSelectionForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            ((System.ComponentModel.ISupportInitialize)this.ctrlDataBrowser).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("okButton.Appearance.Font")));
            this.okButton.Appearance.Options.UseFont = true;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("cancelButton.Appearance.Font")));
            this.cancelButton.Appearance.Options.UseFont = true;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseProductTemplate = true;
            this.ctrlDataBrowser.BrowseSpectrometer = false;
            this.ctrlDataBrowser.DefaultActiveFilterString = "";
            this.ctrlDataBrowser.EnableLastItemSelection = true;
            this.ctrlDataBrowser.FolderToSelect = null;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.WhereIsFocus = CtrlDataBrowser.WhereIsFocusEnum.FocusUnknown;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
            // 
            // ProductTemplateSelectionForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "ProductTemplateSelectionForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Helpers

    }
}
