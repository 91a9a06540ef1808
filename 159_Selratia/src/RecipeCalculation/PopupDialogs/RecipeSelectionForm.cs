/*
 * Dialog for picking a recipe from a data browser limited to recipes. Instead of returning values
 * itself, it reports through TaskController. OK, Enter or a grid selection loads the result for
 * the first selected row into TaskController.Result and clears RecipeWizardCanceled, while Cancel
 * sets that flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Images;
using DevExpress.XtraEditors;

namespace Selratia.RecipeCalculation.PopupDialogs;

/// <summary>
/// Summary description for RecipeSelectionForm.
/// </summary>
public class RecipeSelectionForm : BaseForm
{
    private SimpleButton okButton;
    private SimpleButton cancelButton;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container? components = null;
    private CtrlDataBrowser ctrlDataBrowser;

    public RecipeSelectionForm()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        Icon = Selratia.Images.ImageLoader.Instance.GetRecipeIcon();
    }

    /// <summary>
    /// Callers learn of the cancel from RecipeWizardCanceled rather than from anything this handler
    /// returns.
    /// </summary>
    private void cancelButton_Click(object? sender, EventArgs e)
    {
        TaskController.RecipeWizardCanceled = true;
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
        // Nothing happens unless the browser selection is a ResultDS with at least one Result row,
        // so the dialog stays open otherwise.
        if (ctrlDataBrowser.SelectedItem is ResultDS result && result.Result.Count > 0)
        {
            LoadAndClose(result);
        }
    }

    private void LoadAndClose(ResultDS result)
    {
        Cursor = Cursors.WaitCursor;
        // The flag is cleared before loading, so it already reads false if GetResult throws.
        TaskController.RecipeWizardCanceled = false;
        // Only the first row's Result_OID is used, even with multi-select on. Results.GetResult
        // loads that result, and it is stored in TaskController.Result.
        TaskController.Result.Set(Results.GetResult(result.Result[0].Result_OID));
        Close();
    }

    #region Generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (components != null) 
            {
                components.Dispose();
            }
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSelectionForm));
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
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ctrlDataBrowser
			// 
			resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
			this.ctrlDataBrowser.BrowseRecipe = true;
			this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
			this.ctrlDataBrowser.MultiSelect = true;
			this.ctrlDataBrowser.Name = "ctrlDataBrowser";
			this.ctrlDataBrowser.PreferPredictedInPreview = false;
			this.ctrlDataBrowser.SelectedTreeItem = null;
			this.ctrlDataBrowser.OnSelectGridItem += new Selratia.DataBrowser.ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
			// 
			// RecipeSelectionForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.ctrlDataBrowser);
			this.Name = "RecipeSelectionForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
			this.ResumeLayout(false);

    }
    #endregion

    #endregion
}
