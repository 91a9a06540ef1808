/*
 * A modal dialog that holds one visibility-settings panel per tab and applies the panels' edits to
 * the controller's ColormatchTemplate. The constructor gives every panel found on the tabs the
 * controller's template. Load switches to the tab named by the view string. OK makes each panel
 * commit, assigns the template back to the controller and closes with DialogResult.OK, while
 * Cancel closes without committing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Images;

namespace Selratia.RecipeCalculation.VisibilityPopups;

public class VisibilityStepPopup : RootForm2
{
    /// <summary>
    /// Source of the ColormatchTemplate handed to the panels; null when the parameterless
    /// constructor is used.
    /// </summary>
    private readonly RecipeCalculationController taskController;
    /// <summary>
    /// Kept until the Load event, where it picks the initial tab.
    /// </summary>
    private readonly string selectedView;

    /// <summary>
    /// With no controller every panel gets a null template, and with no view the tab set in
    /// InitializeComponent (Calculation) stays selected.
    /// </summary>
    public VisibilityStepPopup()
        : this(null, null)
    {
    }

    public VisibilityStepPopup(RecipeCalculationController taskController, string selectedView)
    {
        InitializeComponent();

        var loader = ImageLoader.Instance;
        Icon = loader.GetTemplateIcon();

        this.taskController = taskController;
        this.selectedView = selectedView;

        // The null-conditional hands each panel null instead of throwing when no controller was
        // given.
        foreach (var popup in VisibilityStepPopups)
            popup.ColormatchTemplate = TaskController?.ColormatchTemplate;
    }

    /// <summary>
    /// Panels are never asked to AcceptChanges here, so their edits stay uncommitted; the button's
    /// DialogResult is Cancel.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void simpleButtonOk_Click(object sender, EventArgs e)
    {
        // Panels must commit before the template is reassigned below, so the controller receives
        // the committed state.
        foreach (var popup in VisibilityStepPopups)
            popup.AcceptChanges();

        // The template is assigned to itself so that any logic in the property's setter runs after
        // the panels have committed.
        TaskController.ColormatchTemplate = TaskController.ColormatchTemplate;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Rebuilt on every access by scanning tabs in tab order, looking only at each page's direct
    /// child controls; nested panels would not be found.
    /// </summary>
    private IEnumerable<BaseVisibilityStepPopup> VisibilityStepPopups
    {
        get
        {
            var popups = new List<BaseVisibilityStepPopup>();

            foreach (DevExpress.XtraTab.XtraTabPage tab in xtraTabControlVisibility.TabPages)
            {
                foreach (Control control in tab.Controls)
                {
                    if (control is BaseVisibilityStepPopup popup)
                        popups.Add(popup);
                }
            }

            return popups;
        }
    }

    internal RecipeCalculationController TaskController => taskController;

    /// <summary>
    /// Write-only mapping from a control name to its tab; a null or unmatched name leaves the
    /// current tab unchanged, e.g. "formulationControl" selects the Formulation tab.
    /// </summary>
    private string SelectedView
    {
        set
        {
            switch (value)
            {
                case "colorantSetSelectionControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageCalculation;
                    break;

                case "standardSelectionControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageStandard;
                    break;

                case "customPropertiesControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageProperties;
                    break;

                case "colorantSelectionControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageColorants;
                    break;

                case "formulationControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageFormulation;
                    break;

                case "expertSystemControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageExpertSystem;
                    break;

                case "recipeResultControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageRecipe;
                    break;

                case "qualityControlControl":
                    xtraTabControlVisibility.SelectedTabPage = xtraTabPageQualityControl;
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the view stored by the constructor once the form loads.
    /// </summary>
    private void VisibilityStepPopup_Load(object sender, EventArgs e)
    {
        SelectedView = selectedView;
    }

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only the components container is released here; the base class disposes the child
        // controls.
        if (disposing)
        {
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityStepPopup));
        this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
        this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
        this.xtraTabControlVisibility = new DevExpress.XtraTab.XtraTabControl();
        this.xtraTabPageCalculation = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityColorantSetStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityColorantSetStepPopup();
        this.xtraTabPageStandard = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityStandardStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityStandardStepPopup();
        this.xtraTabPageProperties = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityCustomPropsStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityCustomPropsStepPopup();
        this.xtraTabPageColorants = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityColorantStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityColorantStepPopup();
        this.xtraTabPageFormulation = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityFormulationStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityFormulationStepPopup();
        this.xtraTabPageExpertSystem = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityExpertsystemStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityExpertsystemStepPopup();
        this.xtraTabPageRecipe = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityRecipeStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityRecipeStepPopup();
        this.xtraTabPageQualityControl = new DevExpress.XtraTab.XtraTabPage();
        this.visibilityQualityControlStepPopup1 = new Selratia.RecipeCalculation.VisibilityPopups.VisibilityQualityControlStepPopup();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlVisibility)).BeginInit();
        this.xtraTabControlVisibility.SuspendLayout();
        this.xtraTabPageCalculation.SuspendLayout();
        this.xtraTabPageStandard.SuspendLayout();
        this.xtraTabPageProperties.SuspendLayout();
        this.xtraTabPageColorants.SuspendLayout();
        this.xtraTabPageFormulation.SuspendLayout();
        this.xtraTabPageExpertSystem.SuspendLayout();
        this.xtraTabPageRecipe.SuspendLayout();
        this.xtraTabPageQualityControl.SuspendLayout();
        this.SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // simpleButtonOk
        // 
        resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
        this.simpleButtonOk.Name = "simpleButtonOk";
        this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
        // 
        // xtraTabControlVisibility
        // 
        resources.ApplyResources(this.xtraTabControlVisibility, "xtraTabControlVisibility");
        this.xtraTabControlVisibility.Name = "xtraTabControlVisibility";
        this.xtraTabControlVisibility.SelectedTabPage = this.xtraTabPageCalculation;
        this.xtraTabControlVisibility.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageCalculation,
            this.xtraTabPageStandard,
            this.xtraTabPageProperties,
            this.xtraTabPageColorants,
            this.xtraTabPageFormulation,
            this.xtraTabPageExpertSystem,
            this.xtraTabPageRecipe,
            this.xtraTabPageQualityControl});
        // 
        // xtraTabPageCalculation
        // 
        this.xtraTabPageCalculation.Controls.Add(this.visibilityColorantSetStepPopup1);
        this.xtraTabPageCalculation.Name = "xtraTabPageCalculation";
        resources.ApplyResources(this.xtraTabPageCalculation, "xtraTabPageCalculation");
        // 
        // visibilityColorantSetStepPopup1
        // 
        this.visibilityColorantSetStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityColorantSetStepPopup1, "visibilityColorantSetStepPopup1");
        this.visibilityColorantSetStepPopup1.Name = "visibilityColorantSetStepPopup1";
        // 
        // xtraTabPageStandard
        // 
        this.xtraTabPageStandard.Controls.Add(this.visibilityStandardStepPopup1);
        this.xtraTabPageStandard.Name = "xtraTabPageStandard";
        resources.ApplyResources(this.xtraTabPageStandard, "xtraTabPageStandard");
        // 
        // visibilityStandardStepPopup1
        // 
        this.visibilityStandardStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityStandardStepPopup1, "visibilityStandardStepPopup1");
        this.visibilityStandardStepPopup1.Name = "visibilityStandardStepPopup1";
        // 
        // xtraTabPageProperties
        // 
        this.xtraTabPageProperties.Controls.Add(this.visibilityCustomPropsStepPopup1);
        this.xtraTabPageProperties.Name = "xtraTabPageProperties";
        resources.ApplyResources(this.xtraTabPageProperties, "xtraTabPageProperties");
        // 
        // visibilityCustomPropsStepPopup1
        // 
        this.visibilityCustomPropsStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityCustomPropsStepPopup1, "visibilityCustomPropsStepPopup1");
        this.visibilityCustomPropsStepPopup1.Name = "visibilityCustomPropsStepPopup1";
        // 
        // xtraTabPageColorants
        // 
        this.xtraTabPageColorants.Controls.Add(this.visibilityColorantStepPopup1);
        this.xtraTabPageColorants.Name = "xtraTabPageColorants";
        resources.ApplyResources(this.xtraTabPageColorants, "xtraTabPageColorants");
        // 
        // visibilityColorantStepPopup1
        // 
        this.visibilityColorantStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityColorantStepPopup1, "visibilityColorantStepPopup1");
        this.visibilityColorantStepPopup1.Name = "visibilityColorantStepPopup1";
        // 
        // xtraTabPageFormulation
        // 
        this.xtraTabPageFormulation.Controls.Add(this.visibilityFormulationStepPopup1);
        this.xtraTabPageFormulation.Name = "xtraTabPageFormulation";
        resources.ApplyResources(this.xtraTabPageFormulation, "xtraTabPageFormulation");
        // 
        // visibilityFormulationStepPopup1
        // 
        this.visibilityFormulationStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityFormulationStepPopup1, "visibilityFormulationStepPopup1");
        this.visibilityFormulationStepPopup1.Name = "visibilityFormulationStepPopup1";
        // 
        // xtraTabPageExpertSystem
        // 
        this.xtraTabPageExpertSystem.Controls.Add(this.visibilityExpertsystemStepPopup1);
        this.xtraTabPageExpertSystem.Name = "xtraTabPageExpertSystem";
        resources.ApplyResources(this.xtraTabPageExpertSystem, "xtraTabPageExpertSystem");
        // 
        // visibilityExpertsystemStepPopup1
        // 
        this.visibilityExpertsystemStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityExpertsystemStepPopup1, "visibilityExpertsystemStepPopup1");
        this.visibilityExpertsystemStepPopup1.Name = "visibilityExpertsystemStepPopup1";
        // 
        // xtraTabPageRecipe
        // 
        this.xtraTabPageRecipe.Controls.Add(this.visibilityRecipeStepPopup1);
        this.xtraTabPageRecipe.Name = "xtraTabPageRecipe";
        resources.ApplyResources(this.xtraTabPageRecipe, "xtraTabPageRecipe");
        // 
        // visibilityRecipeStepPopup1
        // 
        this.visibilityRecipeStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityRecipeStepPopup1, "visibilityRecipeStepPopup1");
        this.visibilityRecipeStepPopup1.Name = "visibilityRecipeStepPopup1";
        // 
        // xtraTabPageQualityControl
        // 
        this.xtraTabPageQualityControl.Controls.Add(this.visibilityQualityControlStepPopup1);
        this.xtraTabPageQualityControl.Name = "xtraTabPageQualityControl";
        resources.ApplyResources(this.xtraTabPageQualityControl, "xtraTabPageQualityControl");
        // 
        // visibilityQualityControlStepPopup1
        // 
        this.visibilityQualityControlStepPopup1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.visibilityQualityControlStepPopup1, "visibilityQualityControlStepPopup1");
        this.visibilityQualityControlStepPopup1.Name = "visibilityQualityControlStepPopup1";
        // 
        // VisibilityStepPopup
        // 
        this.AcceptButton = this.simpleButtonOk;
        this.Appearance.Options.UseBackColor = true;
        this.CancelButton = this.buttonCancel;
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.xtraTabControlVisibility);
        this.Controls.Add(this.simpleButtonOk);
        this.Controls.Add(this.buttonCancel);
        this.MaximizeBox = false;
        this.Name = "VisibilityStepPopup";
        this.ShowInTaskbar = false;
        this.Load += new System.EventHandler(this.VisibilityStepPopup_Load);
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlVisibility)).EndInit();
        this.xtraTabControlVisibility.ResumeLayout(false);
        this.xtraTabPageCalculation.ResumeLayout(false);
        this.xtraTabPageStandard.ResumeLayout(false);
        this.xtraTabPageProperties.ResumeLayout(false);
        this.xtraTabPageColorants.ResumeLayout(false);
        this.xtraTabPageFormulation.ResumeLayout(false);
        this.xtraTabPageExpertSystem.ResumeLayout(false);
        this.xtraTabPageRecipe.ResumeLayout(false);
        this.xtraTabPageQualityControl.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion

    protected DevExpress.XtraEditors.SimpleButton buttonCancel;
    private Container components;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
    private DevExpress.XtraTab.XtraTabControl xtraTabControlVisibility;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageCalculation;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageStandard;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageProperties;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageColorants;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageFormulation;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageExpertSystem;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageRecipe;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageQualityControl;
    private VisibilityStandardStepPopup visibilityStandardStepPopup1;
    private VisibilityCustomPropsStepPopup visibilityCustomPropsStepPopup1;
    private VisibilityFormulationStepPopup visibilityFormulationStepPopup1;
    private VisibilityExpertsystemStepPopup visibilityExpertsystemStepPopup1;
    private VisibilityRecipeStepPopup visibilityRecipeStepPopup1;
    private VisibilityQualityControlStepPopup visibilityQualityControlStepPopup1;
    private VisibilityColorantSetStepPopup visibilityColorantSetStepPopup1;
    private VisibilityColorantStepPopup visibilityColorantStepPopup1;
}
