/*
 * Edits the formulation step of a colormatch template. On Load it copies the step flag from the
 * template's first FormulationControlState row into the check box, and seven element states into
 * seven VisibilitySelectorControls. AcceptChanges writes all eight values back into the same row,
 * the flag as bool and each state as int. Both methods do nothing when the template has no
 * formulation row, so such templates keep no formulation settings.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using DevExpress.XtraEditors;


namespace Selratia.RecipeCalculation.VisibilityPopups
{
  /// <summary>
  /// Summary description for VisibilityFormulationStepPopup.
  /// </summary>
  public class VisibilityFormulationStepPopup : BaseVisibilityStepPopup
  {
    #region Controls
    private LabelControl label3;
    /// <summary>
    /// Each public VisibilitySelectorControl here holds one GUI_ELEMENT_STATE and is paired with
    /// the label above it.
    /// </summary>
    public VisibilitySelectorControl visibilitySumOfBinders;
    private LabelControl label1;
    public VisibilitySelectorControl visibilityTintStrength;
    private LabelControl label2;
    public VisibilitySelectorControl visibilityRecipeRanking;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private LabelControl labelControl1;
    public VisibilitySelectorControl visibilityAllowLeftoverOption;
    private LabelControl labelControl2;
    public VisibilitySelectorControl visibilitySelectorUnitDefiniton;
    private LabelControl labelControlModel;
    public VisibilitySelectorControl visibilitySelectorControlModel;
    private LabelControl labelControlCanSize;
    public VisibilitySelectorControl visibilitySelectorControlCanSize;

    #endregion

    #region Construction / destruction

    /// <summary>
    /// Load wiring happens in InitializeComponent, so the row values are read only when the popup
    /// loads.
    /// </summary>
    public VisibilityFormulationStepPopup()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }
    #endregion

    #region Eventhandling methods
    private void VisibilityFormulationStepPopup_Load(object sender, EventArgs e)
    {
      // Returning here leaves the designer values in place; AcceptChanges checks the same count,
      // so nothing is written back either.
      if (  ColormatchTemplate == null || ColormatchTemplate.FormulationControlState.Count == 0)
      {
        // we just need this for the templates created with older versions (<5.2)
        return;
      }

      ColormatchTemplateDS.FormulationControlStateRow row = ColormatchTemplate.FormulationControlState[0];

      // A null flag is read as true, so the step shows as visible unless the row stores false.
      this.checkEditIsStepVisible.EditValue = row.IsIsFormulationControlEnabledNull() || row.IsFormulationControlEnabled;
      // Each null state column falls back to MANDATORY; stored ints are cast straight to
      // GUI_ELEMENT_STATE without a range check.
      this.visibilitySumOfBinders.EditValue = row.IsSumBindersColorantsStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.SumBindersColorantsState;
      this.visibilityTintStrength.EditValue = row.IsUseTintStrengthStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.UseTintStrengthState;
      this.visibilityRecipeRanking.EditValue = row.IsRecipeRankingStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.RecipeRankingState;
      this.visibilityAllowLeftoverOption.EditValue = row.IsAllowLeftoverOptionStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.AllowLeftoverOptionState;
      this.visibilitySelectorUnitDefiniton.EditValue = row.IsUnitDefinitionStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.UnitDefinitionState;
      this.visibilitySelectorControlCanSize.EditValue = row.IsCanSizeStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.CanSizeState;
      this.visibilitySelectorControlModel.EditValue = row.IsModelStateNull() ? GUI_ELEMENT_STATE.MANDATORY : (GUI_ELEMENT_STATE)row.ModelState;
      // Called after all selectors are set, so the base-class handler sees the final loaded
      // values.
      this.checkEditIsStepVisible_CheckedChanged(this, new EventArgs());
    }
    #endregion

    #region Class-specific properties
    #endregion

    #region Implementing base class methods
    /// <summary>
    /// AcceptChanges
    /// </summary>
    protected internal override void AcceptChanges()
    {
      // Templates without a formulation row (older versions) have nothing to store.
      if (!IsLoaded || ColormatchTemplate.FormulationControlState.Count == 0)
      {
        return;
      }
      // The same first row that Load read; other rows are neither read nor written.
      ColormatchTemplateDS.FormulationControlStateRow row = ColormatchTemplate.FormulationControlState[0];
      // The (bool) and (int) casts assume EditValue still holds the typed values Load put in.
      row.IsFormulationControlEnabled = (bool)this.checkEditIsStepVisible.EditValue;
      row.SumBindersColorantsState = (int)this.visibilitySumOfBinders.EditValue;
      row.UseTintStrengthState = (int)this.visibilityTintStrength.EditValue;
      row.RecipeRankingState = (int)this.visibilityRecipeRanking.EditValue;
      row.AllowLeftoverOptionState = (int)this.visibilityAllowLeftoverOption.EditValue;
      row.UnitDefinitionState = (int)this.visibilitySelectorUnitDefiniton.EditValue;
      row.CanSizeState = (int)this.visibilitySelectorControlCanSize.EditValue;
      // Null columns from Load are written as their default MANDATORY, so after one save they are
      // no longer null.
      row.ModelState = (int)this.visibilitySelectorControlModel.EditValue;
    }
    #endregion

    #region Destructor

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only container-held components are disposed here; the child controls go with the base
      // class.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Additional methods
    #endregion

    #region Controls building and initialisation
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityFormulationStepPopup));
      this.label3 = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySumOfBinders = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.visibilityTintStrength = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityRecipeRanking = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityAllowLeftoverOption = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySelectorUnitDefiniton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelControlCanSize = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySelectorControlCanSize = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelControlModel = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySelectorControlModel = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).BeginInit();
      this.groupBoxVisibilityOfElements.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxVisibilityOfElements
      // 
      resources.ApplyResources(this.groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelControlModel);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySelectorControlModel);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelControlCanSize);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySelectorControlCanSize);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelControl2);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySelectorUnitDefiniton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelControl1);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityAllowLeftoverOption);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label2);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityRecipeRanking);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label1);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityTintStrength);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label3);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySumOfBinders);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // visibilitySumOfBinders
      // 
      resources.ApplyResources(this.visibilitySumOfBinders, "visibilitySumOfBinders");
      this.visibilitySumOfBinders.Name = "visibilitySumOfBinders";
      // 
      // visibilityTintStrength
      // 
      resources.ApplyResources(this.visibilityTintStrength, "visibilityTintStrength");
      this.visibilityTintStrength.Name = "visibilityTintStrength";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // visibilityRecipeRanking
      // 
      resources.ApplyResources(this.visibilityRecipeRanking, "visibilityRecipeRanking");
      this.visibilityRecipeRanking.Name = "visibilityRecipeRanking";
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // visibilityAllowLeftoverOption
      // 
      resources.ApplyResources(this.visibilityAllowLeftoverOption, "visibilityAllowLeftoverOption");
      this.visibilityAllowLeftoverOption.Name = "visibilityAllowLeftoverOption";
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // visibilitySelectorUnitDefiniton
      // 
      resources.ApplyResources(this.visibilitySelectorUnitDefiniton, "visibilitySelectorUnitDefiniton");
      this.visibilitySelectorUnitDefiniton.Name = "visibilitySelectorUnitDefiniton";
      // 
      // labelControlCanSize
      // 
      resources.ApplyResources(this.labelControlCanSize, "labelControlCanSize");
      this.labelControlCanSize.Name = "labelControlCanSize";
      // 
      // visibilitySelectorControlCanSize
      // 
      resources.ApplyResources(this.visibilitySelectorControlCanSize, "visibilitySelectorControlCanSize");
      this.visibilitySelectorControlCanSize.Name = "visibilitySelectorControlCanSize";
      // 
      // labelControlModel
      // 
      resources.ApplyResources(this.labelControlModel, "labelControlModel");
      this.labelControlModel.Name = "labelControlModel";
      // 
      // visibilitySelectorControlModel
      // 
      resources.ApplyResources(this.visibilitySelectorControlModel, "visibilitySelectorControlModel");
      this.visibilitySelectorControlModel.Name = "visibilitySelectorControlModel";
      // 
      // Appearance
      // 
      this.Appearance.Options.UseBackColor = true;
      // 
      // VisibilityFormulationStepPopup
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "VisibilityFormulationStepPopup";
      this.Load += new System.EventHandler(this.VisibilityFormulationStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).EndInit();
      this.groupBoxVisibilityOfElements.ResumeLayout(false);
      this.groupBoxVisibilityOfElements.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
