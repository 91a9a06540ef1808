/*
 * Maps the template's first ColorantsControlState row onto a check box for advanced combinatorics
 * and eight visibility selectors, plus the step-visible check box and group box it inherits from
 * BaseVisibilityStepPopup. On Load the row is read into the editors, and null columns become
 * defaults: step visible, advanced combinatorics off, every element ACTIVATED. AcceptChanges later
 * writes every editor back into that same row. The order matters: AcceptChanges writes nothing
 * until the popup has loaded, so the designer defaults never overwrite stored values.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using DevExpress.XtraEditors;


namespace Selratia.RecipeCalculation.VisibilityPopups
{
  /// <summary>
  /// Visibility settings of the colorant selection step: whether the step is shown, whether
  /// advanced combinatorics is on, and the state of its buttons and tab pages, all kept in the
  /// template's ColorantsControlState row.
  /// </summary>
  public class VisibilityColorantStepPopup : BaseVisibilityStepPopup
  {
    #region Controls
    /// <summary>
    /// The only option stored as a plain bool; every other element is a pair of label and
    /// VisibilitySelectorControl.
    /// </summary>
    private CheckEdit checkEditAdvancedCombinatorics;
    private LabelControl labelMeasureLeftoverButton;
    /// <summary>
    /// The selectors are public, while their labels stay private. Each selector holds a
    /// GUI_ELEMENT_STATE, which is stored in the row as an int.
    /// </summary>
    public VisibilitySelectorControl visibilityMeasureLeftoverButton;
    private LabelControl labelConfigureLeftoverButton;
    public VisibilitySelectorControl visibilityConfigureLeftoverButton;
    private LabelControl labelLimitsUnit;
    public VisibilitySelectorControl visibilityLimitsUnit;
    private LabelControl labelBindersAdditives;
    public VisibilitySelectorControl visibilityBindersAdditives;
    private LabelControl labelBlackWhiteEffects;
    public VisibilitySelectorControl visibilityBlackWhiteEffects;
    private LabelControl labelColorants;
    public VisibilitySelectorControl visibilityColorants;
    private LabelControl labelLeftover;
    public VisibilitySelectorControl visibilityLeftover;
    private LabelControl labelExcludeList;
    public VisibilitySelectorControl visibilityExcludeList;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #endregion

    #region Construction / destruction

    /// <summary>
    /// Only builds the controls; the template values arrive in the Load handler.
    /// </summary>
    public VisibilityColorantStepPopup()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }
    #endregion

    #region Eventhandling methods
    /// <summary>
    /// Attached to Load in InitializeComponent, so it runs once the popup is first shown and
    /// ColormatchTemplate has been assigned.
    /// </summary>
    private void VisibilityColorantStepPopup_Load(object sender, EventArgs e)
    {
      // Templates without a colorants row leave every selector at its designer default.
      if (ColormatchTemplate == null || ColormatchTemplate.ColorantsControlState.Count == 0)
      {
        // Without a row there is nothing to read, and AcceptChanges writes nothing in this case
        // either.
        return;
      }

      ColormatchTemplateDS.ColorantsControlStateRow row = ColormatchTemplate.ColorantsControlState[0];

      // The two flags default differently. A null IsColorantControlEnabled counts as true, so the
      // step stays visible, while a null IsAdvancedCombinatoricsEnabled counts as false.
      this.checkEditIsStepVisible.EditValue = row.IsIsColorantControlEnabledNull() || row.IsColorantControlEnabled;
      this.checkEditAdvancedCombinatorics.EditValue = !row.IsIsAdvancedCombinatoricsEnabledNull() && row.IsAdvancedCombinatoricsEnabled;
      // A missing state is ACTIVATED, as the colorant selection step reads it.
      this.visibilityMeasureLeftoverButton.EditValue = row.IsMeasureLeftoverButtonStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.MeasureLeftoverButtonState;
      this.visibilityConfigureLeftoverButton.EditValue = row.IsConfigureLeftoverButtonStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.ConfigureLeftoverButtonState;
      this.visibilityLimitsUnit.EditValue = row.IsLimitsUnitStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.LimitsUnitState;
      this.visibilityBindersAdditives.EditValue = row.IsBindersAdditivesStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.BindersAdditivesState;
      this.visibilityBlackWhiteEffects.EditValue = row.IsBlackWhiteEffectsStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.BlackWhiteEffectsState;
      this.visibilityColorants.EditValue = row.IsColorantsStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.ColorantsState;
      this.visibilityLeftover.EditValue = row.IsLeftoverStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.LeftoverState;
      this.visibilityExcludeList.EditValue = row.IsExcludeListStateNull() ? GUI_ELEMENT_STATE.ACTIVATED : (GUI_ELEMENT_STATE)row.ExcludeListState;
      // Setting EditValue from code is followed by a direct call to the handler, so whatever the
      // base applies for the step-visible box is based on the loaded value.
      this.checkEditIsStepVisible_CheckedChanged(this, new EventArgs());
    }
    #endregion

    #region Implementing base class methods
    /// <summary>
    /// AcceptChanges
    /// </summary>
    protected internal override void AcceptChanges()
    {
      // Before Load the editors still hold designer defaults, and writing them would overwrite
      // stored states. With no row present nothing is written, and no row is created.
      if (!IsLoaded || ColormatchTemplate.ColorantsControlState.Count == 0)
      {
        return;
      }
      ColormatchTemplateDS.ColorantsControlStateRow row = ColormatchTemplate.ColorantsControlState[0];
      // Unboxing requires both check boxes to hold a bool, which the Load handler always puts
      // there whenever it gets past its early return.
      row.IsColorantControlEnabled = (bool)this.checkEditIsStepVisible.EditValue;
      row.IsAdvancedCombinatoricsEnabled = (bool)this.checkEditAdvancedCombinatorics.EditValue;
      // Each selector's state is stored as its int value, the reverse of the cast to
      // GUI_ELEMENT_STATE in the Load handler.
      row.MeasureLeftoverButtonState = (int)this.visibilityMeasureLeftoverButton.EditValue;
      row.ConfigureLeftoverButtonState = (int)this.visibilityConfigureLeftoverButton.EditValue;
      row.LimitsUnitState = (int)this.visibilityLimitsUnit.EditValue;
      row.BindersAdditivesState = (int)this.visibilityBindersAdditives.EditValue;
      row.BlackWhiteEffectsState = (int)this.visibilityBlackWhiteEffects.EditValue;
      row.ColorantsState = (int)this.visibilityColorants.EditValue;
      row.LeftoverState = (int)this.visibilityLeftover.EditValue;
      row.ExcludeListState = (int)this.visibilityExcludeList.EditValue;
    }
    #endregion

    #region Destructor

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only components created through the designer container are released here; the child
      // controls are disposed with the control itself by the base.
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

    #region Controls building and initialisation
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityColorantStepPopup));
      this.checkEditAdvancedCombinatorics = new DevExpress.XtraEditors.CheckEdit();
      this.labelMeasureLeftoverButton = new DevExpress.XtraEditors.LabelControl();
      this.visibilityMeasureLeftoverButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelConfigureLeftoverButton = new DevExpress.XtraEditors.LabelControl();
      this.visibilityConfigureLeftoverButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelLimitsUnit = new DevExpress.XtraEditors.LabelControl();
      this.visibilityLimitsUnit = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelBindersAdditives = new DevExpress.XtraEditors.LabelControl();
      this.visibilityBindersAdditives = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelBlackWhiteEffects = new DevExpress.XtraEditors.LabelControl();
      this.visibilityBlackWhiteEffects = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelColorants = new DevExpress.XtraEditors.LabelControl();
      this.visibilityColorants = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelLeftover = new DevExpress.XtraEditors.LabelControl();
      this.visibilityLeftover = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelExcludeList = new DevExpress.XtraEditors.LabelControl();
      this.visibilityExcludeList = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditAdvancedCombinatorics.Properties)).BeginInit();
      this.groupBoxVisibilityOfElements.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxVisibilityOfElements
      // 
      resources.ApplyResources(this.groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelExcludeList);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityExcludeList);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelLeftover);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLeftover);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelColorants);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityColorants);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelBlackWhiteEffects);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityBlackWhiteEffects);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelBindersAdditives);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityBindersAdditives);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelLimitsUnit);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLimitsUnit);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelConfigureLeftoverButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityConfigureLeftoverButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelMeasureLeftoverButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityMeasureLeftoverButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.checkEditAdvancedCombinatorics);
      // 
      // checkEditAdvancedCombinatorics
      // 
      resources.ApplyResources(this.checkEditAdvancedCombinatorics, "checkEditAdvancedCombinatorics");
      this.checkEditAdvancedCombinatorics.Name = "checkEditAdvancedCombinatorics";
      this.checkEditAdvancedCombinatorics.Properties.Caption = resources.GetString("checkEditAdvancedCombinatorics.Properties.Caption");
      // 
      // labelMeasureLeftoverButton
      // 
      resources.ApplyResources(this.labelMeasureLeftoverButton, "labelMeasureLeftoverButton");
      this.labelMeasureLeftoverButton.Name = "labelMeasureLeftoverButton";
      // 
      // visibilityMeasureLeftoverButton
      // 
      resources.ApplyResources(this.visibilityMeasureLeftoverButton, "visibilityMeasureLeftoverButton");
      this.visibilityMeasureLeftoverButton.Name = "visibilityMeasureLeftoverButton";
      // 
      // labelConfigureLeftoverButton
      // 
      resources.ApplyResources(this.labelConfigureLeftoverButton, "labelConfigureLeftoverButton");
      this.labelConfigureLeftoverButton.Name = "labelConfigureLeftoverButton";
      // 
      // visibilityConfigureLeftoverButton
      // 
      resources.ApplyResources(this.visibilityConfigureLeftoverButton, "visibilityConfigureLeftoverButton");
      this.visibilityConfigureLeftoverButton.Name = "visibilityConfigureLeftoverButton";
      // 
      // labelLimitsUnit
      // 
      resources.ApplyResources(this.labelLimitsUnit, "labelLimitsUnit");
      this.labelLimitsUnit.Name = "labelLimitsUnit";
      // 
      // visibilityLimitsUnit
      // 
      resources.ApplyResources(this.visibilityLimitsUnit, "visibilityLimitsUnit");
      this.visibilityLimitsUnit.Name = "visibilityLimitsUnit";
      // 
      // labelBindersAdditives
      // 
      resources.ApplyResources(this.labelBindersAdditives, "labelBindersAdditives");
      this.labelBindersAdditives.Name = "labelBindersAdditives";
      // 
      // visibilityBindersAdditives
      // 
      resources.ApplyResources(this.visibilityBindersAdditives, "visibilityBindersAdditives");
      this.visibilityBindersAdditives.Name = "visibilityBindersAdditives";
      // 
      // labelBlackWhiteEffects
      // 
      resources.ApplyResources(this.labelBlackWhiteEffects, "labelBlackWhiteEffects");
      this.labelBlackWhiteEffects.Name = "labelBlackWhiteEffects";
      // 
      // visibilityBlackWhiteEffects
      // 
      resources.ApplyResources(this.visibilityBlackWhiteEffects, "visibilityBlackWhiteEffects");
      this.visibilityBlackWhiteEffects.Name = "visibilityBlackWhiteEffects";
      // 
      // labelColorants
      // 
      resources.ApplyResources(this.labelColorants, "labelColorants");
      this.labelColorants.Name = "labelColorants";
      // 
      // visibilityColorants
      // 
      resources.ApplyResources(this.visibilityColorants, "visibilityColorants");
      this.visibilityColorants.Name = "visibilityColorants";
      // 
      // labelLeftover
      // 
      resources.ApplyResources(this.labelLeftover, "labelLeftover");
      this.labelLeftover.Name = "labelLeftover";
      // 
      // visibilityLeftover
      // 
      resources.ApplyResources(this.visibilityLeftover, "visibilityLeftover");
      this.visibilityLeftover.Name = "visibilityLeftover";
      // 
      // labelExcludeList
      // 
      resources.ApplyResources(this.labelExcludeList, "labelExcludeList");
      this.labelExcludeList.Name = "labelExcludeList";
      // 
      // visibilityExcludeList
      // 
      resources.ApplyResources(this.visibilityExcludeList, "visibilityExcludeList");
      this.visibilityExcludeList.Name = "visibilityExcludeList";
      // 
      // Appearance
      // 
      this.Appearance.Options.UseBackColor = true;
      // 
      // VisibilityColorantStepPopup
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "VisibilityColorantStepPopup";
      this.Load += new System.EventHandler(this.VisibilityColorantStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditAdvancedCombinatorics.Properties)).EndInit();
      this.groupBoxVisibilityOfElements.ResumeLayout(false);
      this.groupBoxVisibilityOfElements.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
