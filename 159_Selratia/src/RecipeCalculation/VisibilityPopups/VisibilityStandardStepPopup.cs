/*
 * Shows and edits how each element of the standard selection step is presented, using the first
 * StandardSelectionControlState row of the colormatch template. On the form's Load event the
 * stored states are copied into one selector control per element. AcceptChanges later writes every
 * selector back into that same row as an integer. The shade selector is always loaded and saved,
 * but it is made visible only when the current user holds the shade selection permission.
 */
using System;
using static Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions;
using System.ComponentModel;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using DevExpress.XtraEditors;

namespace Selratia.RecipeCalculation.VisibilityPopups
{
  public class VisibilityStandardStepPopup : BaseVisibilityStepPopup
  {
    #region Controls

    private LabelControl label8;
    private LabelControl label7;
    private LabelControl label6;
    private LabelControl label5;
    private LabelControl label4;
    private LabelControl label3;

    private LabelControl label1;
    private LabelControl label2;
    private LabelControl label9;
    private VisibilitySelectorControl visibilityThicknessEdit;
    private VisibilitySelectorControl visibilityContrastMeasureButton;
    private VisibilitySelectorControl visibilityContrastEdit;
    private VisibilitySelectorControl visibilityLabStandard;
    private VisibilitySelectorControl visibilityManualButton;
    private VisibilitySelectorControl visibilityMeasureButton;
    private VisibilitySelectorControl visibilityCatalogButton;
    private VisibilitySelectorControl visibilityBackingSelectionButton;
    private VisibilitySelectorControl visibilityLabOffset;
    private LabelControl label10;
    private VisibilitySelectorControl visibilityContrastOptimization;
    private LabelControl label11;
    private VisibilitySelectorControl visibilityRenderCorrection;
    #endregion

    private System.ComponentModel.IContainer components = null;
    private VisibilitySelectorControl visibilityThicknessDefinition;
    private LabelControl labelThicknessDefinition;
    private VisibilitySelectorControl visibilityShadesSelection;
    private LabelControl labelShadesSelection;

    /// <summary>
    /// Building the controls here does not read the template. The Load handler is attached in
    /// InitializeComponent, so the stored states are applied only when the form loads.
    /// </summary>
    public VisibilityStandardStepPopup()
    {
      this.InitializeComponent();
    }

    private void VisibilityStandardStepPopup_Load(object sender, EventArgs e)
    {
      // With no template or no row the selectors keep their designer defaults, and AcceptChanges
      // then stores nothing.
      if (null == this.ColormatchTemplate || this.ColormatchTemplate.StandardSelectionControlState.Count == 0)
        return;

      // Only row 0 is used here and in AcceptChanges, so any further rows are left untouched.
      ColormatchTemplateDS.StandardSelectionControlStateRow StandardSelectionControl =
        this.ColormatchTemplate.StandardSelectionControlState[0];

      // The step itself is forced to visible and locked, so this popup can only change how the
      // step's elements are shown.
      this.checkEditIsStepVisible.Enabled = false;
      this.checkEditIsStepVisible.EditValue = true;

      // A database null becomes state 0. The literal 0 converts to GUI_ELEMENT_STATE, so both
      // branches store the enum. For example, a row with a null BackingSelectionButtonState loads
      // as 0 and is written back as 0 on accept.
      this.visibilityBackingSelectionButton.EditValue =
        StandardSelectionControl.IsBackingSelectionButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.BackingSelectionButtonState;

      this.visibilityCatalogButton.EditValue =
        StandardSelectionControl.IsCatalogButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.CatalogButtonState;

      this.visibilityMeasureButton.EditValue =
        StandardSelectionControl.IsMeasureButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.MeasureButtonState;

      this.visibilityManualButton.EditValue =
        StandardSelectionControl.IsManualButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.ManualButtonState;

      this.visibilityLabStandard.EditValue =
        StandardSelectionControl.IsLabButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.LabButtonState;

      this.visibilityContrastEdit.EditValue =
        StandardSelectionControl.IsContrastEditStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.ContrastEditState;

      // This column, and the two on the next lines, are read without a null check. They are
      // expected to hold a value, because the typed row accessor does not give back a default for
      // a null.
      this.visibilityContrastOptimization.EditValue = (GUI_ELEMENT_STATE)StandardSelectionControl.ContrastOptimizationEditState;

      this.visibilityContrastMeasureButton.EditValue =
        StandardSelectionControl.IsContrastButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.ContrastButtonState;

      this.visibilityThicknessEdit.EditValue =
        StandardSelectionControl.IsThicknessEditStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.ThicknessEditState;

      this.visibilityLabOffset.EditValue =
        StandardSelectionControl.IsLabLChOffsetStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.LabLChOffsetState;

      this.visibilityRenderCorrection.EditValue = (GUI_ELEMENT_STATE)StandardSelectionControl.RenderCorrectionEditState;
      this.visibilityThicknessDefinition.EditValue = (GUI_ELEMENT_STATE)StandardSelectionControl.ThicknessDefinitionEditState;

      // The selector starts hidden and is shown only when an object factory exists and the
      // principal has the permission. Its value is loaded either way, so AcceptChanges writes back
      // the stored state unchanged for users who cannot see it.
      this.visibilityShadesSelection.Visible = false;
      this.visibilityShadesSelection.EditValue =
        StandardSelectionControl.IsShadeSelectionButtonStateNull()
          ? 0
          : (GUI_ELEMENT_STATE)StandardSelectionControl.ShadeSelectionButtonState;
      if (ServiceLocator.ObjectFactory is not null
       && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorHubSelectShadeAllowed)
      )
        this.visibilityShadesSelection.Visible = true;

      // Runs the checkbox's change handler once, after all values are set, so anything the handler
      // derives from the now-checked box takes effect.
      this.checkEditIsStepVisible_CheckedChanged(this, new EventArgs());
    }

    /// <summary>
    /// Casts each selector's EditValue to int and stores it in the same row that Load read. The
    /// cast expects a boxed GUI_ELEMENT_STATE or int.
    /// </summary>
    protected internal override void AcceptChanges()
    {
      // Without the IsLoaded guard, the designer defaults could overwrite stored states when Load
      // never copied them in. The same applies when there is no row to write.
      if (!this.IsLoaded || this.ColormatchTemplate.StandardSelectionControlState.Count == 0)
        return;

      ColormatchTemplateDS.StandardSelectionControlStateRow standardSelectionControl = this.ColormatchTemplate.StandardSelectionControlState[0];

      standardSelectionControl.BackingSelectionButtonState = (int)this.visibilityBackingSelectionButton.EditValue;
      standardSelectionControl.CatalogButtonState = (int)this.visibilityCatalogButton.EditValue;
      standardSelectionControl.MeasureButtonState = (int)this.visibilityMeasureButton.EditValue;
      standardSelectionControl.ManualButtonState = (int)this.visibilityManualButton.EditValue;
      standardSelectionControl.LabButtonState = (int)this.visibilityLabStandard.EditValue;

      standardSelectionControl.ContrastEditState = (int)this.visibilityContrastEdit.EditValue;
      standardSelectionControl.ContrastButtonState = (int)this.visibilityContrastMeasureButton.EditValue;
      standardSelectionControl.ContrastOptimizationEditState = (int)this.visibilityContrastOptimization.EditValue;

      standardSelectionControl.ThicknessEditState = (int)this.visibilityThicknessEdit.EditValue;

      standardSelectionControl.LabLChOffsetState = (int)this.visibilityLabOffset.EditValue;
      standardSelectionControl.RenderCorrectionEditState = (int)this.visibilityRenderCorrection.EditValue;
      standardSelectionControl.ThicknessDefinitionEditState = (int)this.visibilityThicknessDefinition.EditValue;
      // This is written even while the selector is hidden, which keeps the value read in Load.
      standardSelectionControl.ShadeSelectionButtonState = (int)this.visibilityShadesSelection.EditValue;
    }

    /// <summary>
    /// Disposes the components container before the base class releases the controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Creates the selectors and labels and adds them to the base group box. Text, size and
    /// position come from the resource file, keyed by each control's name. The Load handler is
    /// attached last.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityStandardStepPopup));
      this.label8 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityThicknessEdit = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label7 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityContrastMeasureButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label6 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityContrastEdit = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label5 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityLabStandard = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label4 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityManualButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label3 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityMeasureButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityCatalogButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityBackingSelectionButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label9 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityLabOffset = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label10 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityContrastOptimization = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label11 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityRenderCorrection = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelThicknessDefinition = new DevExpress.XtraEditors.LabelControl();
      this.visibilityThicknessDefinition = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.labelShadesSelection = new DevExpress.XtraEditors.LabelControl();
      this.visibilityShadesSelection = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).BeginInit();
      this.groupBoxVisibilityOfElements.SuspendLayout();
      this.SuspendLayout();
      // 
      // checkEditIsStepVisible
      // 
      resources.ApplyResources(this.checkEditIsStepVisible, "checkEditIsStepVisible");
      // 
      // groupBoxVisibilityOfElements
      // 
      resources.ApplyResources(this.groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityShadesSelection);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelShadesSelection);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityThicknessDefinition);
      this.groupBoxVisibilityOfElements.Controls.Add(this.labelThicknessDefinition);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label11);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityRenderCorrection);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label10);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityContrastOptimization);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label9);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLabOffset);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label8);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityThicknessEdit);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label7);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityContrastMeasureButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label6);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityContrastEdit);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label5);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLabStandard);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label4);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityManualButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label3);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityMeasureButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label1);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityCatalogButton);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label2);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityBackingSelectionButton);
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // visibilityThicknessEdit
      // 
      resources.ApplyResources(this.visibilityThicknessEdit, "visibilityThicknessEdit");
      this.visibilityThicknessEdit.Name = "visibilityThicknessEdit";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // visibilityContrastMeasureButton
      // 
      resources.ApplyResources(this.visibilityContrastMeasureButton, "visibilityContrastMeasureButton");
      this.visibilityContrastMeasureButton.Name = "visibilityContrastMeasureButton";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // visibilityContrastEdit
      // 
      resources.ApplyResources(this.visibilityContrastEdit, "visibilityContrastEdit");
      this.visibilityContrastEdit.Name = "visibilityContrastEdit";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // visibilityLabStandard
      // 
      resources.ApplyResources(this.visibilityLabStandard, "visibilityLabStandard");
      this.visibilityLabStandard.Name = "visibilityLabStandard";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // visibilityManualButton
      // 
      resources.ApplyResources(this.visibilityManualButton, "visibilityManualButton");
      this.visibilityManualButton.Name = "visibilityManualButton";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // visibilityMeasureButton
      // 
      resources.ApplyResources(this.visibilityMeasureButton, "visibilityMeasureButton");
      this.visibilityMeasureButton.Name = "visibilityMeasureButton";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // visibilityCatalogButton
      // 
      resources.ApplyResources(this.visibilityCatalogButton, "visibilityCatalogButton");
      this.visibilityCatalogButton.Name = "visibilityCatalogButton";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // visibilityBackingSelectionButton
      // 
      resources.ApplyResources(this.visibilityBackingSelectionButton, "visibilityBackingSelectionButton");
      this.visibilityBackingSelectionButton.Name = "visibilityBackingSelectionButton";
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // visibilityLabOffset
      // 
      resources.ApplyResources(this.visibilityLabOffset, "visibilityLabOffset");
      this.visibilityLabOffset.Name = "visibilityLabOffset";
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // visibilityContrastOptimization
      // 
      resources.ApplyResources(this.visibilityContrastOptimization, "visibilityContrastOptimization");
      this.visibilityContrastOptimization.Name = "visibilityContrastOptimization";
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // visibilityRenderCorrection
      // 
      resources.ApplyResources(this.visibilityRenderCorrection, "visibilityRenderCorrection");
      this.visibilityRenderCorrection.Name = "visibilityRenderCorrection";
      // 
      // labelThicknessDefinition
      // 
      resources.ApplyResources(this.labelThicknessDefinition, "labelThicknessDefinition");
      this.labelThicknessDefinition.Name = "labelThicknessDefinition";
      // 
      // visibilityThicknessDefinition
      // 
      resources.ApplyResources(this.visibilityThicknessDefinition, "visibilityThicknessDefinition");
      this.visibilityThicknessDefinition.Name = "visibilityThicknessDefinition";
      // 
      // labelShadesSelection
      // 
      resources.ApplyResources(this.labelShadesSelection, "labelShadesSelection");
      this.labelShadesSelection.Name = "labelShadesSelection";
      // 
      // visibilityShadesSelection
      // 
      resources.ApplyResources(this.visibilityShadesSelection, "visibilityShadesSelection");
      this.visibilityShadesSelection.Name = "visibilityShadesSelection";
      // 
      // VisibilityStandardStepPopup
      // 
      this.Appearance.Options.UseBackColor = true;
      resources.ApplyResources(this, "$this");
      this.Name = "VisibilityStandardStepPopup";
      this.Load += new System.EventHandler(this.VisibilityStandardStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).EndInit();
      this.groupBoxVisibilityOfElements.ResumeLayout(false);
      this.groupBoxVisibilityOfElements.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
