/*
 * Dialog for picking a product template from a data browser limited to product templates. OK,
 * Enter or a grid selection takes the first selected template and stores it, with its Oid and
 * name, for the caller to read through the public properties. It also publishes the Oid to
 * TaskController.ProductTemplateOidForPush and closes with DialogResult.OK. Cancel clears all
 * three values, so a caller reading them afterwards sees Guid.Empty and nulls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.DataBrowser;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.RecipeCalculation.PopupDialogs;

/// <summary>
/// Summary description for ProductTemplateSelectionForm.
/// </summary>
public class ProductTemplateSelectionForm : BaseForm
{
    /// <summary>
    /// Holds Guid.Empty until a template is chosen, and is reset to it on cancel.
    /// </summary>
    private Guid templateGuid = Guid.Empty;
    private string? templateName;
    private ProductTemplate? template;
    private string? errorMessage;
    private SimpleButton okButton;
    private SimpleButton cancelButton;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container? components = null;
    private CtrlDataBrowser ctrlDataBrowser;

    public ProductTemplateSelectionForm()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        var coloredImages = Images.ImageLoader.Instance;
        Icon = coloredImages.GetProductTemplateIcon();
    }

    private void cancelButton_Click(object? sender, EventArgs e)
    {
        templateGuid = Guid.Empty;
        templateName = null;
        template = null;
        DialogResult = DialogResult.Cancel;
        Close();
    }

    #region DataBrowser

    /// <summary>
    /// A non-null grid selection is handled exactly like pressing OK.
    /// </summary>
    private void ctrlDataBrowser1_OnSelectGridItem(object? sender, SelratiaObjectEventArgs e)
    {
        if (e.SelectedSelratiaObject != null)
        {
            okButton_Click(this, new EventArgs());
        }
    }

    #endregion

    private void okButton_Click(object? sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        // The browser allows multiple selection, but only the first template of a non-empty list
        // is used. Any other selection type does nothing and leaves the dialog open.
        if (ctrlDataBrowser.SelectedItem is IList<ProductTemplate> productTemplates && productTemplates.Count > 0)
        {
            try
            {
                template = productTemplates[0];
                // The Oid comes from the ModelBase type, so the cast throws InvalidCastException
                // for any other template type, and the catch below reports it.
                templateGuid = ((ModelBase)template).Oid;
                templateName = template.Name;
                DialogResult = DialogResult.OK;
                TaskController.ProductTemplateOidForPush = templateGuid;
                Close();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.Error(ex.ToString());
            }
        }
        Cursor = Cursors.Default;
    }

    public Guid TemplateGuid => templateGuid;

    public string? TemplateName => templateName;

    public ProductTemplate? Template => template;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string? ErrorMessage 
    { 
        get => errorMessage; 
        set => errorMessage = value; 
    }

    #region Generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            components?.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductTemplateSelectionForm));
			this.okButton = new DevExpress.XtraEditors.SimpleButton();
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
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
			this.ctrlDataBrowser.WhereIsFocus = Selratia.DataBrowser.CtrlDataBrowser.WhereIsFocusEnum.FocusUnknown;
			this.ctrlDataBrowser.OnSelectGridItem += new Selratia.DataBrowser.ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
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
    #endregion

    #endregion
}
