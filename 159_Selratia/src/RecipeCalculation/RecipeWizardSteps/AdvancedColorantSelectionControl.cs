/*
 * Shows recipe ingredients in a two-level grid: each ingredient row can expand into the
 * ingredients attached to it. Clicking a cell or a column header changes an ingredient's fixed,
 * mandatory and pot flags. The host supplies the rows through DataSource and a separate ingredient
 * table through Ingredients, and uses the visibility properties to show or hide column groups. The
 * mouse-up handlers change IngredientRow flags directly and then call SetMandatory and
 * SetInCalculation, which keep the flags consistent with each other. Open cell editors are
 * committed when focus moves, when the control is left, and before any click is handled, so the
 * handlers always read current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using C5.Windows.Utils;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using DevExpress.Data;
using DevExpress.Utils;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.Biz.Datasets;
using Selratia.Framework.Interfaces;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class AdvancedColorantSelectionControl : XtraUserControl
    {
        /// <summary>
        /// May be null when no object factory is registered, so every use goes through the
        /// null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Logger = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        private CombinatoricsParametersDS dummyDesignerDataset; // This dataset is *ONLY* used for design-time purposes.
        /// <summary>
        /// Lookup table for the unbound columns; until Ingredients is set it stays null and
        /// gridViewIngredient_CustomUnboundColumnData leaves those cells empty.
        /// </summary>
        private ColorantSetDS.IngredientDataTable ingredients;

        /// <summary>
        /// Localizes the caption of the attach button and hides the price column when the current
        /// principal lacks the ShowCost permission; without an object factory the permission check
        /// is skipped and the price column stays visible.
        /// </summary>
        public AdvancedColorantSelectionControl()
        {
            this.InitializeComponent();
            this.repositoryItemButtonEdit1.Buttons[0].Caption = Literals.Instance.GetLiteral("ATTACH");
            var iObjectFactory = ServiceLocator.ObjectFactory;
            if (iObjectFactory != null &&
                !iObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ShowCost))
            {
                this.gridColumnPrice.Visible = false;
                this.gridColumnPrice.OptionsColumn.ShowInCustomizationForm = false;
            }
        }

        /// <summary>
        /// Returns the editor that InitializeComponent assigned to the measure-leftover column.
        /// </summary>
        internal RepositoryItem ReMeasureLeftoverRepositoryItem => this.gridColumnMeasureLeftover.ColumnEdit;

        /// <summary>
        /// Write-only; replaces the design-time dataset binding with the given view, and the
        /// relation between ingredients and attached ingredients then comes from that view's table.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Data.DataView DataSource { set => this.gridAdvancedControlColorantSelection.DataSource = value; }

        /// <summary>
        /// Suspends grid repainting; every call must be matched by EndUpdate, or the grid stays
        /// frozen.
        /// </summary>
        public void BeginUpdate()
        {
            this.gridAdvancedControlColorantSelection.BeginUpdate();
        }

        public void EndUpdate()
        {
            this.gridAdvancedControlColorantSelection.EndUpdate();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetDS.IngredientDataTable Ingredients { set =>ingredients = value;}

        /// <summary>
        /// Clears every existing column filter, then applies the given criteria string as a custom
        /// filter on the ingredient group column, using the same string as its display text.
        /// </summary>
        public void SetColumnFilter(string filter)
        {
            this.gridViewIngredient.ClearColumnsFilter();
            this.gridColumnIngredientGroupID.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Custom, null, filter, filter);
            this.gridViewIngredient.ApplyColumnsFilter();
        }

        /// <summary>
        /// A single switch for both the attach-button column and the mandatory column.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MandatoryAndAttachmentVisible
        {
            set
            {
                this.gridColumnAttachToParent.Visible = value;
                this.gridColumnMandatory.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PotsVisible
        {
            set
            {
                this.gridColumnPot1.Visible = value;
                this.gridColumnPot2.Visible = value;
                this.gridColumnPot3.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ColorGroupVisible { set => this.gridColumnColorGroup.Visible = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveColorantVisible {set => this.gridColumnRemoveColorant.Visible = value;}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InStockAmountVisible {set => this.gridColumnInStockAmount.Visible = value;}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MeasureLeftoverVisible {set => this.gridColumnMeasureLeftover.Visible = value;}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseAsColorantVisible {set => this.gridColumnUseAsColorant.Visible = value;}

        /// <summary>
        /// Appends a bracketed unit suffix to the upper, lower and fixed concentration captions;
        /// for a mode whose ShortDisplayString is "abc" and volumetric true, the upper caption
        /// becomes UPPER + " [abc " + the Volumetric literal + "]".
        /// </summary>
        public void SetMinMaxFixedUnit(bool volumetric, MinMaxFixMode minMaxFixMode)
        {
            var sb = " [" + minMaxFixMode.ShortDisplayString + " " +
                     (volumetric
                         ? LiteralsResx.Volumetric
                         : LiteralsResx.Gravimetric) + "]";
            this.gridColumnUpperLimit.Caption = LiteralsResx.UPPER + sb;
            this.gridColumnLowerLimit.Caption = LiteralsResx.LOWER + sb;
            this.gridColumnFixedConc.Caption = LiteralsResx.FIXED + sb;
        }

        /// <summary>
        /// Changes only what a cell shows, never the stored value. Skipped in design mode, where no
        /// real rows exist.
        /// </summary>
        private void gridViewIngredient_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (this.DesignMode || e == null)
            {
                return;
            }

            var gridView1 = sender as GridView;
            if (e.Column == this.gridColumnDisplayColorWhiteBlack)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
            else if (e.Column == this.gridColumnColorGroup)
            {
                // A color group cell holds an enum value that is shown as its display string; null
                // and DBNull show as blank.
                e.DisplayText = e.CellValue != null && e.CellValue != DBNull.Value
                    ? ColorGroupTypeSafe.FromEnum((ColorGroup)e.CellValue).DisplayString
                    : "";
            }
            else if (e.Column == this.gridColumnFixedConc || e.Column == this.gridColumnInStockAmount)
            {
                // Fixed concentration and in-stock amount show blank when the row is not fixed and
                // the value is zero or missing; for example, fix false and fixConc 0.0 shows
                // nothing, while fix true and 0.0 still shows the formatted zero.
                var ingredientRow = gridView1.GetDataRow(e.RowHandle) as CombinatoricsParametersDS.IngredientRow;
                if (ingredientRow is not {fix: true} &&
                    (e.Column != null && e.CellValue != DBNull.Value && e.CellValue != null ? (double)e.CellValue : 0.0) == 0.0)
                {
                    e.DisplayText = ""; // If "undefined" leave blank.
                }
            }
        }

        /// <summary>
        /// Columns are matched by name because this handler runs for every detail view cloned from
        /// the attached-ingredient template, not for the template itself.
        /// </summary>
        private void gridViewAttachedIngredient_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.Name == this.gridColumnDisplayColor.Name)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
            else if (e.Column.Name == this.gridColumnParentPercentage.Name &&
                     ((sender as GridView).GetDataRow(e.RowHandle) as CombinatoricsParametersDS.AttachedIngredientRow)
                     .IsParentPercentageNull())
            {
                // A null parent percentage is shown as a full share; the row still holds null.
                e.DisplayText = "100.0";
            }
        }

        /// <summary>
        /// Paints the row indicator solid blue for ingredients that have at least one attached
        /// ingredient; Handled stops the default indicator from being drawn over it.
        /// </summary>
        private void gridViewIngredient_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Negative handles belong to group or special rows, which have no data row to inspect.
            if (e.RowHandle < 0)
            {
                return;
            }

            var gridView1 = sender as GridView;
            var ingredientRow = gridView1.GetDataRow(e.RowHandle) as CombinatoricsParametersDS.IngredientRow;
            if (ingredientRow != null && ingredientRow.GetAttachedIngredientRows().Length > 0)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Blue), e.Bounds);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles both header clicks, which change a flag on every visible row, and cell clicks,
        /// which change one row. Each branch ends with SetMandatory and then SetInCalculation; that
        /// order matters because SetInCalculation reads the Mandatory flag that SetMandatory may
        /// have just cleared.
        /// </summary>
        private void gridViewIngredient_MouseUp(object sender, MouseEventArgs e)
        {
            var gridView = sender as GridView;
            var gridHitInfo = gridView.CalcHitInfo(new Point(e.X, e.Y));
            // Commits any open editor first, so the flags read below include the user's last edit.
            FinishPendingEditor();
            CombinatoricsParametersDS.IngredientRow ingredientRow;
            bool isPot;
            if (gridView.DataRowCount > 0 && gridHitInfo.InColumnPanel)
            {
                if (gridView.DataRowCount > 0 && gridHitInfo.Column == this.gridColumnPot1)
                {
                    var controlPressed = ModifierKeys == Keys.Control;
                    // The new state is the opposite of the first row's state, or always true with
                    // Ctrl; if the first row has Pot1 set, a plain click clears Pot1 on every row.
                    isPot = !(gridView.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).Pot1 | controlPressed;
                    for (var i = 0; i < gridView.DataRowCount; i++)
                    {
                        ingredientRow = gridView.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                        ingredientRow.Pot1 = isPot;
                        // With Ctrl, the pots up to the clicked one are set and later ones are
                        // cleared (here only Pot1 remains), so Ctrl-clicking a header selects pots
                        // cumulatively.
                        if (controlPressed)
                        {
                            ingredientRow.Pot2 = false;
                            ingredientRow.Pot3 = false;
                        }

                        SetMandatory(ingredientRow);
                        SetInCalculation(ingredientRow);
                    }
                }

                if (gridView.DataRowCount > 0 && gridHitInfo.Column == this.gridColumnPot2)
                {
                    var controlPressed = ModifierKeys == Keys.Control;
                    // Same toggle rule for Pot2; with Ctrl, Pot1 is also set and Pot3 cleared.
                    isPot = !(gridView.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).Pot2 | controlPressed;
                    for (var i = 0; i < gridView.DataRowCount; i++)
                    {
                        ingredientRow = gridView.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                        ingredientRow.Pot2 = isPot;
                        if (controlPressed)
                        {
                            ingredientRow.Pot1 = true;
                            ingredientRow.Pot3 = false;
                        }

                        SetMandatory(ingredientRow);
                        SetInCalculation(ingredientRow);
                    }
                }

                if (gridView.DataRowCount > 0 && gridHitInfo.Column == this.gridColumnPot3)
                {
                    var controlPressed = ModifierKeys == Keys.Control;
                    // Same toggle rule for Pot3; with Ctrl, all three pots end up set.
                    isPot = !(gridView.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).Pot3 | controlPressed;
                    for (var i = 0; i < gridView.DataRowCount; i++)
                    {
                        ingredientRow = gridView.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                        ingredientRow.Pot3 = isPot;
                        if (controlPressed)
                        {
                            ingredientRow.Pot2 = true;
                            ingredientRow.Pot1 = true;
                        }

                        SetMandatory(ingredientRow);
                        SetInCalculation(ingredientRow);
                    }
                }
            }
            else if (gridView.DataRowCount > 0 && gridHitInfo.InRowCell)
            {
                ingredientRow = gridView.GetDataRow(gridHitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;
                if (gridHitInfo.Column == this.gridFixed)
                {
                    // A null fix counts as not fixed, so the first click sets it.
                    isPot = ingredientRow.IsfixNull() || !ingredientRow.fix;
                    ingredientRow.fix = isPot;
                    // A fixed ingredient is forced to be mandatory and leaves every pot, because
                    // SetMandatory treats pots and mandatory or fixed as mutually exclusive.
                    if (isPot)
                    {
                        ingredientRow.Mandatory = true;
                        ingredientRow.Pot1 = false;
                        ingredientRow.Pot2 = false;
                        ingredientRow.Pot3 = false;
                    }
                    else
                    {
                        // Unfixing zeroes the fixed concentration and stock amount, which
                        // CustomDrawCell then shows as blank.
                        ingredientRow.fixConc = 0.0;
                        ingredientRow.InStockAmount = 0.0;
                    }

                    SetInCalculation(ingredientRow);
                }
                else if (gridHitInfo.Column == this.gridColumnMandatory)
                {
                    // Turning mandatory on clears every pot; turning it off also clears fix, since
                    // a fixed ingredient must be mandatory.
                    ingredientRow.Mandatory = !ingredientRow.Mandatory;
                    if (ingredientRow.Mandatory)
                    {
                        ingredientRow.Pot1 = false;
                        ingredientRow.Pot2 = false;
                        ingredientRow.Pot3 = false;
                    }
                    else
                    {
                        ingredientRow.fix = false;
                    }

                    SetInCalculation(ingredientRow);
                }
                else if (gridHitInfo.Column == this.gridColumnPot1)
                {
                    // Ctrl-click on a pot cell sets the pots cumulatively up to the clicked one,
                    // for example Pot2 gives Pot1 and Pot2 true and Pot3 false; a plain click
                    // toggles only the clicked pot.
                    if (ModifierKeys == Keys.Control)
                    {
                        ingredientRow.Pot1 = true;
                        ingredientRow.Pot2 = false;
                        ingredientRow.Pot3 = false;
                    }
                    else
                    {
                        ingredientRow.Pot1 = !ingredientRow.Pot1;
                    }

                    SetMandatory(ingredientRow);
                    SetInCalculation(ingredientRow);
                }
                else if (gridHitInfo.Column == this.gridColumnPot2)
                {
                    if (ModifierKeys == Keys.Control)
                    {
                        ingredientRow.Pot1 = true;
                        ingredientRow.Pot2 = true;
                        ingredientRow.Pot3 = false;
                    }
                    else
                    {
                        ingredientRow.Pot2 = !ingredientRow.Pot2;
                    }

                    SetMandatory(ingredientRow);
                    SetInCalculation(ingredientRow);
                }
                else if (gridHitInfo.Column == this.gridColumnPot3)
                {
                    if (ModifierKeys == Keys.Control)
                    {
                        ingredientRow.Pot1 = true;
                        ingredientRow.Pot2 = true;
                        ingredientRow.Pot3 = true;
                    }
                    else
                    {
                        ingredientRow.Pot3 = !ingredientRow.Pot3;
                    }

                    SetMandatory(ingredientRow);
                    SetInCalculation(ingredientRow);
                }
                else if (gridHitInfo.Column == this.gridColumnAttachToParent)
                {
                    (ParentForm as RecipeCalculationForm)?.TaskController.ToAttachIngredientForm(ingredientRow.Ingredient_OID);
                }
                else if (gridHitInfo.Column == this.gridColumnRemoveColorant &&
                         DialogResult.Yes == MessageBoxHelper.Instance.YesNoQuestion("REALLY_DELETE_INGREDIENT"))
                {
                    (ParentForm as RecipeCalculationForm)?.TaskController.DeleteIngredient(ingredientRow.Ingredient_OID);
                }
            }

            // Repaints at once so that flags changed on other rows, and the blue indicators, are
            // shown right away.
            gridView.GridControl.Update();
        }

        /// <summary>
        /// Works on whichever view has focus, which may be a detail view; the editor is closed and
        /// the row committed to its DataRow.
        /// </summary>
        private void FinishPendingEditor()
        {
            if (gridAdvancedControlColorantSelection.FocusedView != null)
            {
                gridAdvancedControlColorantSelection.FocusedView.CloseEditor();
                gridAdvancedControlColorantSelection.FocusedView.UpdateCurrentRow();
            }
        }

        /// <summary>
        /// Deletes the attached ingredient whose remove cell was clicked; clicks on other cells or
        /// on empty space are ignored.
        /// </summary>
        private void gridViewAttachedIngredient_MouseUp(object sender, MouseEventArgs e)
        {
            var gridView = sender as GridView;
            var gridHitInfo = gridView.CalcHitInfo(new Point(e.X, e.Y));
            if (gridView.DataRowCount <= 0 || !gridHitInfo.InRowCell ||
                !(gridHitInfo.Column.Name == this.gridColumnRemoveAttached.Name))
            {
                return;
            }

            (gridView.GetDataRow(gridHitInfo.RowHandle) as CombinatoricsParametersDS.AttachedIngredientRow)?
                .Delete();
        }

        /// <summary>
        /// An ingredient takes part in the calculation only when it is mandatory or in at least one
        /// pot; with all four flags false it is excluded.
        /// </summary>
        private static void SetInCalculation(CombinatoricsParametersDS.IngredientRow row)
        {
            row.InCalculation = row.Mandatory || row.Pot1 || row.Pot2 || row.Pot3;
        }

        /// <summary>
        /// When any pot is set, the row stops being mandatory and fixed; when no pot is set, both
        /// flags are left as they are, so clearing the last pot never restores Mandatory.
        /// </summary>
        private static void SetMandatory(CombinatoricsParametersDS.IngredientRow row)
        {
            if (!row.Pot1 && !row.Pot2 && !row.Pot3)
            {
                return;
            }

            row.Mandatory = false;
            row.fix = false;
        }

        /// <summary>
        /// Commits the edited cell as soon as the focused row changes, so typed limits or
        /// concentrations reach the DataRow.
        /// </summary>
        private void gridViewIngredient_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.gridViewIngredient.CloseEditor();
            this.gridViewIngredient.UpdateCurrentRow();
        }

        /// <summary>
        /// Commits the same way when the user moves to another column in the same row.
        /// </summary>
        private void gridViewIngredient_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            this.gridViewIngredient.CloseEditor();
            this.gridViewIngredient.UpdateCurrentRow();
        }

        /// <summary>
        /// Commits the open editor when focus leaves the control, for example when the wizard moves
        /// to the next step.
        /// </summary>
        private void AdvancedColorantSelectionControl_Leave(object sender, EventArgs e)
        {
            FinishPendingEditor();
        }

        /// <summary>
        /// Fills the unbound columns from the ingredients table by matching Ingredient_OID. A value
        /// that is not a Guid string makes Guid.Parse throw.
        /// </summary>
        private void gridViewIngredient_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            var gridView = sender as GridView;
            if (gridView == null || ingredients == null)
            {
                return;
            }

            var ingredientOid = Guid.Parse(gridView.GetListSourceRowCellValue(e.ListSourceRowIndex, "Ingredient_OID").ToString());
            // Only reads are served; values written to unbound cells are ignored.
            if (e.Column.FieldName == "colLotNo" && e.IsGetData)
            {
                // Every matching row with a non-null value overwrites e.Value, so the last match
                // wins; without any match the cell stays empty.
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsLotNoNull()))
                    e.Value = ingredientDataRow.LotNo;
            }
            else if (e.Column.FieldName == "colColorIndex" && e.IsGetData)
            {
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsColorIndexNull()))
                    e.Value = ingredientDataRow.ColorIndex;
            }
            else if (e.Column.FieldName == "colBindConc" && e.IsGetData)
            {
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsBindConcNull()))
                    e.Value = ingredientDataRow.BindConc;
            }
            else if (e.Column.FieldName == "colConc" && e.IsGetData)
            {
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsConcNull()))
                    e.Value = ingredientDataRow.Conc;
            }
            else if (e.Column.FieldName == "colName" && e.IsGetData)
            {
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsNameNull()))
                    e.Value = ingredientDataRow.Name;
            }
            else if (e.Column.FieldName == "colProductCode" && e.IsGetData)
            {
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsProductCodeNull()))
                    e.Value = ingredientDataRow.ProductCode;
            }
            else if (e.Column.FieldName == "colStrength" && e.IsGetData)
            {
                foreach (var ingredientDataRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid).Where(ingredientRow => !ingredientRow.IsStrengthNull()))
                    e.Value = ingredientDataRow.Strength;
            }
        }

        /// <summary>
        /// Groups color group values by their integer value; a value that cannot be cast to int
        /// compares as equal and is logged, so grouping still finishes.
        /// </summary>
        private void gridViewIngredient_CustomColumnGroup(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == this.gridColumnColorGroup)
            {
                try
                {
                    var colorGroup1 = (int)e.Value1;
                    var colorGroup2 = (int)e.Value2;
                    e.Result = Comparer.Default.Compare(colorGroup1, colorGroup2);
                }
                catch (Exception ex)
                {
                    e.Result = 0;
                    Logger?.Error("Can't parse ColumnGroup values for comparison/sorting", ex);
                }

                // Marks the comparison as done so the grid's default comparison is skipped.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Gives the color group column, including its group rows, the enum display string instead
        /// of the raw number; null and DBNull show as blank.
        /// </summary>
        private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == this.gridColumnColorGroup)
            {
                e.DisplayText = e.Value != null && e.Value != DBNull.Value
                    ? ColorGroupTypeSafe.FromEnum((ColorGroup)e.Value).DisplayString
                    : "";
            }
        }
    }
}
