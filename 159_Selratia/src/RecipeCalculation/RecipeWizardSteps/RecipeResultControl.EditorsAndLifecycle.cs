/*
 * Handles the result step's grid editors, the rule for the "use for correction" check box, the
 * recipe summary totals, the form cursor, batch initialisation and disposal. The instrument
 * correction and offset spin editors take one of two routes, chosen by the render correction type
 * in the first calculation parameters row. The older types write the value into the physical
 * sample rows and save them. The "_2" types push the value into the standard selection control and
 * rebuild the corrected target. Every handler reads and changes state through TaskController.
 */
namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using Selratia.Biz.Datasets;
    using Selratia.Controls.UI;
    using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
    using Selratia.Ui.Message.Windows;
    using Selratia.XtraGrid;
    using CombiShadeViewUserControl = Selratia.Controls.ColormatchCombiShadeView;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.Controls;

    public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, System.ComponentModel.ISupportInitialize
    {
        #region Controls
        internal CombiShadeViewUserControl combiShadeView;
        private DevExpress.Utils.Menu.DXMenuItem savePhysicalAsStandardDxMenuItem;
        internal Selratia.XtraGrid.SelratiaGridControl gridControlResult;
        private Selratia.XtraGrid.ColibriGridColumn colSequence;
        private Selratia.XtraGrid.SelratiaGridView gridViewResult;
        private System.ComponentModel.IContainer components;
        internal Selratia.XtraGrid.ColibriGridColumn colInstrumentCorrection;
        internal Selratia.XtraGrid.ColibriGridColumn colInstrumentOffset;
        private System.Windows.Forms.Timer warningFlashTimer;
        private SimpleDropDownButton dropDownButton1;
        private SimpleDropDownButton dropDownButton2;
        internal Selratia.XtraGrid.ColibriGridColumn colPhysicalSampleAmountInUnits;
        internal ColibriGridColumn colPredictedSampleAmountInUnits;
        internal ColibriGridColumn colPredictedAdditionInUnits;
        private SynchronizedTabPage synchronizedTabPage;
        private RepositoryItemImageComboBox repositoryItemImageComboBoxRecipeType;
        #endregion

        private void repositoryItemSpinEditInstrCorr_ValueChanged(object? sender, EventArgs e)
        {
            // The first CalculationParameters row picks the branch, so that table needs at least
            // one row. Types other than SIMPLE, MIXED, SIMPLE_2 and MIXED_2 make this handler do
            // nothing.
            var renderCorrectionType = (Selratia.Domain.Constants.RENDER_CORRECTION_TYPE)((CalculationParametersDS)this.TaskController.CalculationParameters).CalculationParameters[0].RenderCorrectionType;
            // The editor value is decimal and is turned into double here because the sample rows
            // hold doubles.
            var value = (double)((SnapSpinEdit)sender).Value;

            if (renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.SIMPLE || renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.MIXED)
            {
                if (this.TaskController.PhysicalSample != null)
                {
                    // Rows marked Deleted are skipped because their fields can't be written. Every
                    // other spectrum row gets the same correction, then the sample is saved once
                    // after the loop.
                    foreach (var spectrumRow in this.TaskController.PhysicalSample.Spectrum)
                    {
                        if (spectrumRow.RowState != DataRowState.Deleted)
                        {
                            spectrumRow.InstrumentCorrection = value;
                        }
                    }

                    this.TaskController.SavePhysicalSampleAfterChange();
                }
            }
            else
            {
                if (renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.SIMPLE_2 || renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.MIXED_2)
                {
                    // In this mode the value lives on the standard selection control. The target
                    // is then recomputed from that control: collect the offset and correction,
                    // copy into the corrected sample, and raise the change notice. The three calls
                    // run in that order.
                    this.TaskController.StandardSelectionControl.spinEditInstrumentCorrection.Value = (decimal)value;
                    this.TaskController.CollectLabChOffsetAndCorrection(this.TaskController.Target);
                    this.TaskController.CopyTargetSampleToCorrected(this.TaskController.Target);
                    this.TaskController.Target.FireChangedEvent();
                }
            }
        }

        private void repositoryItemSpinEditInstrOffset_ValueChanged(object? sender, EventArgs e)
        {
            // Uses the same branch choice as the correction handler, except that the offset goes
            // into the Sample rows as RenderCorrection instead of the Spectrum rows.
            var renderCorrectionType = (Selratia.Domain.Constants.RENDER_CORRECTION_TYPE)((CalculationParametersDS)this.TaskController.CalculationParameters).CalculationParameters[0].RenderCorrectionType;
            var value = (double)((SnapSpinEdit)sender).Value;

            if (renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.SIMPLE || renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.MIXED)
            {
                if (this.TaskController.PhysicalSample != null)
                {
                    foreach (var sampleRow in this.TaskController.PhysicalSample.Sample)
                    {
                        sampleRow.RenderCorrection = value;
                    }
                }

                // In this handler the save call sits outside the PhysicalSample null check, so it
                // runs for SIMPLE and MIXED even when there is no physical sample.
                this.TaskController.SavePhysicalSampleAfterChange();
            }
            else
            {
                if (renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.SIMPLE_2 || renderCorrectionType == Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.MIXED_2)
                {
                    // Works like the correction handler but writes the standard selection
                    // control's new offset spin editor before the target is rebuilt.
                    this.TaskController.StandardSelectionControl.spinEditInstrumentOffsetNew.Value = (decimal)value;
                    this.TaskController.CollectLabChOffsetAndCorrection(this.TaskController.Target);
                    this.TaskController.CopyTargetSampleToCorrected(this.TaskController.Target);
                    this.TaskController.Target.FireChangedEvent();
                }
            }
        }

        private void RecipeResultControl_VisibleChanged(object? sender, EventArgs e)
        {
            // Only visible columns are moved. The fixed indices 98 and 99 keep the offset column
            // directly after the correction column.
            if (this.colInstrumentCorrection.Visible)
            {
                this.colInstrumentCorrection.VisibleIndex = 98;
            }

            if (this.colInstrumentOffset.Visible)
            {
                this.colInstrumentOffset.VisibleIndex = 99;
            }
        }

        /// <summary>
        /// Part of ISupportInitialize. It puts the shade view, grid control and grid view into
        /// batch initialisation so their property changes are held back until EndInit.
        /// </summary>
        public void BeginInit()
        {
            this.combiShadeView.BeginInit();
            this.gridControlResult.BeginInit();
            
            this.gridViewResult.BeginInit();
        }

        public void EndInit()
        {
            this.combiShadeView.EndInit();
            this.gridControlResult.EndInit();
            this.gridViewResult.EndInit();
            // The sort is set only after all three components have finished initialisation. A
            // descending sort on colSequence puts the highest sequence at the top, for example
            // sequences 1, 2, 3 appear as 3, 2, 1.
            this.gridViewResult.SortInfo.ClearAndAddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSequence, DevExpress.Data.ColumnSortOrder.Descending) }); 
        }

        private void pictureBoxManuallyChanged_Click(object? sender, EventArgs e)
        {
            // Does nothing unless a predicted recipe exists with at least one Sample row and one
            // Sample_Spectrum row.
            if (this.TaskController.PredictedRecipe == null ||
                this.TaskController.PredictedRecipe.Sample.Count <= 0 ||
                this.TaskController.PredictedRecipe.Sample_Spectrum.Count <= 0)
            {
                return;
            }

            // The change event fires only when the flag goes from true to false, so a click on an
            // unchanged recipe raises no notice.
            if (this.TaskController.PredictedRecipe.ManuallyChangedRecipe)
            {
                this.TaskController.PredictedRecipe.ManuallyChangedRecipe = false;
                this.TaskController.PredictedRecipe.FireChangedEvent();
            }
        }

        private void repositoryItemCheckEditUseForCorrection_EditValueChanging(object? sender, ChangingEventArgs e)
        {
            var selectedResultRow = this.TaskController.SelectedResultRow;

            // Setting Cancel rejects the new check state before the grid stores it, so the cell
            // keeps its old value.
            e.Cancel = !this.IsUseForCorrectionChangeAllowed(selectedResultRow);
        }

        /// <summary>
        /// Three rules are checked in order and the first match denies the change. A row with no
        /// physical sample can't be toggled. The row whose Sequence equals that of the last row in
        /// the Result table can't be toggled either.
        /// </summary>
        private bool IsUseForCorrectionChangeAllowed(ResultDS.ResultRow resultRow)
        {
            var changeIsAllowed = true;

            if (resultRow.IsPhysical_Sample_OIDNull())
            {
                changeIsAllowed = false;
            }
            else if (resultRow.Sequence == this.TaskController.Result.Result[this.TaskController.Result.Result.Count - 1].Sequence)
            {
                changeIsAllowed = false;
            }
            else if (!resultRow.UsePhysSampleInCorrection && !this.DoesPredictedOrPhysicalSampleContainOnlyExistingIngredients(resultRow))
            {
                MessageBoxHelper.Instance.Information("RecipeWithRemovedIngredients");
                changeIsAllowed = false;
            }

            return changeIsAllowed;
        }

        /// <summary>
        /// Despite the "Or" in the name, the result is true only when both the physical and the
        /// predicted sample OIDs are set, both samples are found in the controller cache, and both
        /// solid recipes pass the ingredient check.
        /// </summary>
        private bool DoesPredictedOrPhysicalSampleContainOnlyExistingIngredients(ResultDS.ResultRow selectedResultRow)
        {
            if (selectedResultRow.IsPhysical_Sample_OIDNull())
            {
                return false;
            }

            if (selectedResultRow.IsPredicted_Sample_OIDNull())
            {
                return false;
            }

            var physicalSample = this.TaskController.GetCachedSample(selectedResultRow.Physical_Sample_OID);
            var predictedSample = this.TaskController.GetCachedSample(selectedResultRow.Predicted_Sample_OID);

            if (physicalSample == null || predictedSample == null)
                return false;

            if (!this.DoesSolidRecipeContainOnlyExistingIngredients(physicalSample.SolidRecipe) || !this.DoesSolidRecipeContainOnlyExistingIngredients(predictedSample.SolidRecipe))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true for an empty recipe. Deleted rows and rows with ingredient type 6 or 8 are
        /// ignored. Every other row's Ingredient_OID must be found in the current colorant set, and
        /// the first one missing returns false.
        /// </summary>
        private bool DoesSolidRecipeContainOnlyExistingIngredients(IEnumerable<SampleDS.SolidRecipeRow> solidRecipe)
        {
            foreach (var solidRecipeRow in solidRecipe)
            {
                if (solidRecipeRow.RowState == DataRowState.Deleted)
                    continue;

                if (solidRecipeRow.Ingredient_Type == 6 ||
                    solidRecipeRow.Ingredient_Type == 8)
                    continue;

                if (this.TaskController.ColorantSet.Ingredient.FindByIngredient_OID(solidRecipeRow.Ingredient_OID) == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Summary items are told apart by the string in their Tag and not by their column. The
        /// totals come from precomputed sums on TaskController instead of adding up the grid rows.
        /// An item whose Tag matches none of the three names keeps its TotalValue unchanged.
        /// </summary>
        private void gridViewRecipe_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            var item = e.Item as DevExpress.XtraGrid.GridSummaryItem;
            if (item == null || item.Tag == null)
                return;
            if (item.Tag.ToString().Equals("colPhysicalSampleAmountInUnits"))
            {
                e.TotalValue = this.TaskController.SumPhysicalSampleInUnits;
            }
            else if (item.Tag.ToString().Equals("colPredictedSampleAmountInUnits"))
            {
                e.TotalValue = this.TaskController.SumPredictedSampleInUnits;
            }
            else if (item.Tag.ToString().Equals("colPredictedAdditionInUnits"))
            {
                e.TotalValue = this.TaskController.SumPredictedAdditionInUnits;
            }
        }

        public void SetWaitCursor()
        {
            this.SetCursor(Cursors.WaitCursor);
        }

        public void SetDefaultCursor()
        {
            this.SetCursor(Cursors.Default);
        }

        /// <summary>
        /// The cursor goes on the containing form so that it covers the whole window. While the
        /// control isn't placed on a form, FindForm returns null and the call has no effect.
        /// </summary>
        private void SetCursor(Cursor cursor)
        {
            var form = this.FindForm();
            if (form != null)
            {
                form.Cursor = cursor;
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            // The timer is unhooked and stopped whether or not disposing is true. Removing the
            // Tick handler first keeps a pending tick from reaching a control that is being torn
            // down.
            if (this.warningFlashTimer != null)
            {
                this.warningFlashTimer.Tick -= this.warningFlashTimer_Tick;
                this.warningFlashTimer.Enabled = false;
                this.warningFlashTimer.Stop();
                this.warningFlashTimer = null;
            }
            // Each handler that this class attached to a child control or menu item is detached
            // here. A null check guards each one, because a field can still be null if
            // initialisation didn't finish.
            if (disposing)
            {
                if (this.savePhysicalAsStandardDxMenuItem != null)
                {
                    this.savePhysicalAsStandardDxMenuItem.Click -= this.SavePhysicalAsStandardDxMenuItem_Click;
                }
                if (this.gridViewResult != null)
                {
                    this.gridViewResult.PopupMenuShowing -= this.GridViewResult_PopupMenuShowing;
                }
                if (this.repositoryItemImageComboBoxRecipeType != null)
                {
                    this.repositoryItemImageComboBoxRecipeType.EditValueChanged -= this.RepositoryItemImageComboBoxRecipeType_EditValueChanged;
                    this.repositoryItemImageComboBoxRecipeType.Enter -= this.RepositoryItemImageComboBoxRecipeType_Enter;
                }
                if (this.synchronizedTabPage != null)
                {
                    this.synchronizedTabPage.SelectedPageChanged -= this.SynchronizedTabPage_SelectedPageChanged;
                }
                if (this.combiShadeView != null)
                {
                    this.combiShadeView.HeaderChangedEvent -= this.combiShadeView_HeaderChangedEvent;
                    if (this.combiShadeView.MultiLightBoothControl != null)
                    {
                        this.combiShadeView.MultiLightBoothControl.IlluminantObserverChanged -= this.MultiLightBoothControl_IlluminantObserverChanged;
                    }
                }
                if (this.dropDownButton1 != null)
                {
                    this.dropDownButton1.DefaultMenuItemChanged -= this.dropDownButton_DefaultMenuItemChanged;
                }
                if (this.dropDownButton2 != null)
                {
                    this.dropDownButton2.DefaultMenuItemChanged -= this.dropDownButton_DefaultMenuItemChanged;
                }
                // The components container disposes the designer-created components it holds. It
                // runs last, after every handler has been detached.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
