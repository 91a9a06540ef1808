/*
 * Lets the user decide whether the colorant-set selection step is shown, and how each of its
 * sub-elements is presented, for one colormatch template. When the popup loads, it copies the
 * template's first ColorantSetSelectionControlState row into the check box and the selector
 * controls, filling a default in for each null column. It then runs the check box handler once.
 * AcceptChanges writes the same fields back into that row as ints, but only after the popup has
 * loaded and only if the row exists. InitializeComponent creates the controls, places them in the
 * inherited group box, and attaches the Load handler, so the loading step depends on that wiring.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.RecipeCalculation.VisibilityPopups
{
    /// <summary>
    /// ColormatchTemplate, IsLoaded, checkEditIsStepVisible and groupBoxVisibilityOfElements are
    /// not declared in this class; the code reaches them through this, so they come from
    /// BaseVisibilityStepPopup.
    /// </summary>
    public class VisibilityColorantSetStepPopup : BaseVisibilityStepPopup
    {
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.LabelControl label7;
        /// <summary>
        /// The first seven selectors are protected, so subclasses can reach them; the rest are
        /// private to this popup.
        /// </summary>
        protected VisibilitySelectorControl visibilityIlluminantsSelectionState;
        protected VisibilitySelectorControl visibilityObserverSelectionState;
        protected VisibilitySelectorControl visibilityNoOfRecipeEditState;
        protected VisibilitySelectorControl visibilityDecimalsEditState;
        protected VisibilitySelectorControl visibilityPhysicalModel;
        protected VisibilitySelectorControl visibilityColorantSetSelectionButton;
        protected VisibilitySelectorControl visibilitySolids;
        private DevExpress.XtraEditors.LabelControl label8;
        private DevExpress.XtraEditors.LabelControl label9;
        private VisibilitySelectorControl visibilityIdentification;
        private DevExpress.XtraEditors.LabelControl label12;
        private VisibilitySelectorControl visibilityComment;
        private DevExpress.XtraEditors.LabelControl label11;
        private VisibilitySelectorControl visibilityLimit;
        private DevExpress.XtraEditors.LabelControl label10;
        private VisibilitySelectorControl visibilityAuxiliaryTemplates;
        private DevExpress.XtraEditors.LabelControl label13;
        private VisibilitySelectorControl visibilityCostCalculation;
        private System.ComponentModel.Container components;
        private DevExpress.XtraEditors.LabelControl label14;
        private VisibilitySelectorControl visibilityMaxDeltaEState;
        private VisibilitySelectorControl visibilitySpectrumConditions;
        private VisibilitySelectorControl visibilityRecipeSavePath;

        public VisibilityColorantSetStepPopup()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs from the Load event that InitializeComponent attaches, so the template has to be
        /// assigned before the popup is first shown.
        /// </summary>
        private void VisibilityColorantSetStepPopup_Load(object sender, System.EventArgs e)
        {
            // Without a template or a state row, the controls keep their designer values and the
            // check box handler is not run.
            if (this.ColormatchTemplate != null && this.ColormatchTemplate.ColorantSetSelectionControlState.Count > 0)
            {
                ColormatchTemplateDS.ColorantSetSelectionControlStateRow r = this.ColormatchTemplate.ColorantSetSelectionControlState[0];
                // A null enabled flag counts as visible, so a row that never stored the flag shows
                // the step as checked.
                this.checkEditIsStepVisible.EditValue = r.IsIsColorantSetSelectionControlEnabledNull() || r.IsColorantSetSelectionControlEnabled;

                // Each selector takes the stored int cast straight to GUI_ELEMENT_STATE; a null
                // column falls back to HIDDEN here and for most of the fields below.
                this.visibilityColorantSetSelectionButton.EditValue = r.IsColorantSetSelectionButtonStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.ColorantSetSelectionButtonState;
                this.visibilityIlluminantsSelectionState.EditValue = r.IsIlluminantsSelectionStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.IlluminantsSelectionState;
                this.visibilityObserverSelectionState.EditValue = r.IsObserverSelectionStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.ObserverSelectionState;
                this.visibilityNoOfRecipeEditState.EditValue = r.IsNoOfRecipeEditStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.NoOfRecipeEditState;
                this.visibilityMaxDeltaEState.EditValue = r.IsMaxDeltaEStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.MaxDeltaEState;
                this.visibilityDecimalsEditState.EditValue = r.IsDecimalsEditStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.DecimalsEditState;
                this.visibilityPhysicalModel.EditValue = r.IsPhysicalModelSelectionStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.PhysicalModelSelectionState;
                this.visibilitySolids.EditValue = r.IsSolidsSelectionStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.SolidsSelectionState;
                // Identification is an exception to the rule above: a null column becomes EDIT,
                // not HIDDEN.
                this.visibilityIdentification.EditValue = r.IsIdentificationSelectionStateNull() ? GUI_ELEMENT_STATE.EDIT : (GUI_ELEMENT_STATE)r.IdentificationSelectionState;
                this.visibilityAuxiliaryTemplates.EditValue = r.IsAuxiliaryTemplateStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.AuxiliaryTemplateState;
                this.visibilityComment.EditValue = r.IsCommentsStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.CommentsState;
                this.visibilityCostCalculation.EditValue = r.IsCostCalculationStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.CostCalculationState;
                this.visibilityLimit.EditValue = r.IsLimitsStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.LimitsState;
                // Spectrum conditions also differs: a null column becomes VIEW_ONLY.
                this.visibilitySpectrumConditions.EditValue = r.IsSpectrumConditionsStateNull() ? GUI_ELEMENT_STATE.VIEW_ONLY : (GUI_ELEMENT_STATE)r.SpectrumConditionsState;
                this.visibilityRecipeSavePath.EditValue = r.IsRecipeSavePathStateNull() ? GUI_ELEMENT_STATE.HIDDEN : (GUI_ELEMENT_STATE)r.RecipeSavePathState;

                // Invokes the check box handler directly, as if the user had toggled it, so that
                // whatever it does runs with the loaded value.
                this.checkEditIsStepVisible_CheckedChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// This reverses the Load mapping field by field. Because a null column was shown as its
        /// default, accepting stores that default. For example, a null SpectrumConditionsState is
        /// saved as the int value of VIEW_ONLY.
        /// </summary>
        protected internal override void AcceptChanges()
        {
            // Nothing is written unless the popup has loaded, so a popup that was never shown
            // leaves the row untouched. A template without a state row (older versions) has
            // nothing to store.
            if (!this.IsLoaded || this.ColormatchTemplate.ColorantSetSelectionControlState.Count == 0)
                return;

            // Only the first row is used, the same one Load read, so any further rows are left
            // unchanged.
            ColormatchTemplateDS.ColorantSetSelectionControlStateRow r = this.ColormatchTemplate.ColorantSetSelectionControlState[0];

            // Casts the check box value to bool and each selector value to int, with no null
            // checks.
            r.IsColorantSetSelectionControlEnabled = (bool)this.checkEditIsStepVisible.EditValue;
            r.ColorantSetSelectionButtonState = (int)this.visibilityColorantSetSelectionButton.EditValue;
            r.IlluminantsSelectionState = (int)this.visibilityIlluminantsSelectionState.EditValue;
            r.ObserverSelectionState = (int)this.visibilityObserverSelectionState.EditValue;
            r.NoOfRecipeEditState = (int)this.visibilityNoOfRecipeEditState.EditValue;
            r.MaxDeltaEState = (int)this.visibilityMaxDeltaEState.EditValue;
            r.DecimalsEditState = (int)this.visibilityDecimalsEditState.EditValue;
            r.PhysicalModelSelectionState = (int)this.visibilityPhysicalModel.EditValue;
            r.SolidsSelectionState = (int)this.visibilitySolids.EditValue;
            r.IdentificationSelectionState = (int)this.visibilityIdentification.EditValue;
            r.AuxiliaryTemplateState = (int)this.visibilityAuxiliaryTemplates.EditValue;
            r.CommentsState = (int)this.visibilityComment.EditValue;
            r.CostCalculationState = (int)this.visibilityCostCalculation.EditValue;
            r.LimitsState = (int)this.visibilityLimit.EditValue;
            r.SpectrumConditionsState = (int)this.visibilitySpectrumConditions.EditValue;
            r.RecipeSavePathState = (int)this.visibilityRecipeSavePath.EditValue;
        }

        /// <summary>
        /// Disposes the components container if it was created, then lets the base class release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels and selectors and applies each one's text and layout from resources
        /// keyed by its name. It adds them to the inherited group box while layout is suspended,
        /// which avoids a relayout after every add. It sets a minimum size of 360 by 390 before the
        /// form's own resources are applied, and it finally attaches the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(VisibilityColorantSetStepPopup));
            label1 = new DevExpress.XtraEditors.LabelControl();
            visibilityColorantSetSelectionButton = new VisibilitySelectorControl();
            label2 = new DevExpress.XtraEditors.LabelControl();
            label3 = new DevExpress.XtraEditors.LabelControl();
            visibilityIlluminantsSelectionState = new VisibilitySelectorControl();
            label4 = new DevExpress.XtraEditors.LabelControl();
            visibilityObserverSelectionState = new VisibilitySelectorControl();
            label5 = new DevExpress.XtraEditors.LabelControl();
            visibilityNoOfRecipeEditState = new VisibilitySelectorControl();
            label6 = new DevExpress.XtraEditors.LabelControl();
            visibilityDecimalsEditState = new VisibilitySelectorControl();
            label7 = new DevExpress.XtraEditors.LabelControl();
            visibilityPhysicalModel = new VisibilitySelectorControl();
            label8 = new DevExpress.XtraEditors.LabelControl();
            visibilitySolids = new VisibilitySelectorControl();
            label9 = new DevExpress.XtraEditors.LabelControl();
            visibilityIdentification = new VisibilitySelectorControl();
            label10 = new DevExpress.XtraEditors.LabelControl();
            visibilityAuxiliaryTemplates = new VisibilitySelectorControl();
            label11 = new DevExpress.XtraEditors.LabelControl();
            visibilityLimit = new VisibilitySelectorControl();
            label12 = new DevExpress.XtraEditors.LabelControl();
            visibilityComment = new VisibilitySelectorControl();
            label13 = new DevExpress.XtraEditors.LabelControl();
            visibilityCostCalculation = new VisibilitySelectorControl();
            label14 = new DevExpress.XtraEditors.LabelControl();
            visibilityMaxDeltaEState = new VisibilitySelectorControl();
            visibilitySpectrumConditions = new VisibilitySelectorControl();
            visibilityRecipeSavePath = new VisibilitySelectorControl();
            DevExpress.XtraEditors.LabelControl label15 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).BeginInit();
            this.groupBoxVisibilityOfElements.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxVisibilityOfElements
            // 
            resources.ApplyResources(this.groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
            this.groupBoxVisibilityOfElements.Controls.Add(labelControl1);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityRecipeSavePath);
            this.groupBoxVisibilityOfElements.Controls.Add(label15);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySpectrumConditions);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label14);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityMaxDeltaEState);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label13);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityCostCalculation);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label12);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityComment);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label11);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLimit);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label10);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityAuxiliaryTemplates);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label9);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityIdentification);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label8);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySolids);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label7);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityPhysicalModel);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label6);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityDecimalsEditState);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label5);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityNoOfRecipeEditState);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label4);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityObserverSelectionState);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label3);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityIlluminantsSelectionState);
            this.groupBoxVisibilityOfElements.Controls.Add(this.label2);
            this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityColorantSetSelectionButton);
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // visibilityColorantSetSelectionButton
            // 
            resources.ApplyResources(this.visibilityColorantSetSelectionButton, "visibilityColorantSetSelectionButton");
            this.visibilityColorantSetSelectionButton.Name = "visibilityColorantSetSelectionButton";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // visibilityIlluminantsSelectionState
            // 
            resources.ApplyResources(this.visibilityIlluminantsSelectionState, "visibilityIlluminantsSelectionState");
            this.visibilityIlluminantsSelectionState.Name = "visibilityIlluminantsSelectionState";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // visibilityObserverSelectionState
            // 
            resources.ApplyResources(this.visibilityObserverSelectionState, "visibilityObserverSelectionState");
            this.visibilityObserverSelectionState.Name = "visibilityObserverSelectionState";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // visibilityNoOfRecipeEditState
            // 
            resources.ApplyResources(this.visibilityNoOfRecipeEditState, "visibilityNoOfRecipeEditState");
            this.visibilityNoOfRecipeEditState.Name = "visibilityNoOfRecipeEditState";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // visibilityDecimalsEditState
            // 
            resources.ApplyResources(this.visibilityDecimalsEditState, "visibilityDecimalsEditState");
            this.visibilityDecimalsEditState.Name = "visibilityDecimalsEditState";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // visibilityPhysicalModel
            // 
            resources.ApplyResources(this.visibilityPhysicalModel, "visibilityPhysicalModel");
            this.visibilityPhysicalModel.Name = "visibilityPhysicalModel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // visibilitySolids
            // 
            resources.ApplyResources(this.visibilitySolids, "visibilitySolids");
            this.visibilitySolids.Name = "visibilitySolids";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // visibilityIdentification
            // 
            resources.ApplyResources(this.visibilityIdentification, "visibilityIdentification");
            this.visibilityIdentification.Name = "visibilityIdentification";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // visibilityAuxiliaryTemplates
            // 
            resources.ApplyResources(this.visibilityAuxiliaryTemplates, "visibilityAuxiliaryTemplates");
            this.visibilityAuxiliaryTemplates.Name = "visibilityAuxiliaryTemplates";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // visibilityLimit
            // 
            resources.ApplyResources(this.visibilityLimit, "visibilityLimit");
            this.visibilityLimit.Name = "visibilityLimit";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // visibilityComment
            // 
            resources.ApplyResources(this.visibilityComment, "visibilityComment");
            this.visibilityComment.Name = "visibilityComment";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // visibilityCostCalculation
            // 
            resources.ApplyResources(this.visibilityCostCalculation, "visibilityCostCalculation");
            this.visibilityCostCalculation.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.visibilityCostCalculation.Name = "visibilityCostCalculation";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // visibilityMaxDeltaEState
            // 
            resources.ApplyResources(this.visibilityMaxDeltaEState, "visibilityMaxDeltaEState");
            this.visibilityMaxDeltaEState.Name = "visibilityMaxDeltaEState";
            // 
            // visibilitySpectrumConditions
            // 
            resources.ApplyResources(this.visibilitySpectrumConditions, "visibilitySpectrumConditions");
            this.visibilitySpectrumConditions.Name = "visibilitySpectrumConditions";
            // 
            // visibilityRecipeSavePath
            // 
            resources.ApplyResources(this.visibilityRecipeSavePath, "visibilityRecipeSavePath");
            this.visibilityRecipeSavePath.Name = "visibilityRecipeSavePath";
            // 
            // VisibilityColorantSetStepPopup
            // 
            this.Appearance.Options.UseBackColor = true;
            this.MinimumSize = new System.Drawing.Size(360, 390);
            this.Name = "VisibilityColorantSetStepPopup";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.VisibilityColorantSetStepPopup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).EndInit();
            this.groupBoxVisibilityOfElements.ResumeLayout(false);
            this.groupBoxVisibilityOfElements.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
