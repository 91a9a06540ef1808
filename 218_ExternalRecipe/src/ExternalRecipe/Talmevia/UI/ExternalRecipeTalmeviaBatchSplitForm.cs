/*
 * Shows a dialog in which the user splits one ingredient's total amount across several batch rows
 * bound to a grid. The constructor records the starting sum of amounts as desiredSum and derives
 * each row's percentage from it. Leaving a percent or amount cell sets that row, clamped at zero,
 * then asks TalmeviaChargenSplitHelper2 to rebalance the other rows against 100 percent or
 * desiredSum and recompute the other column. Insert and delete change the row list, and OK closes
 * the dialog only when no row has a negative DeltaAmount.
 */
namespace ExternalRecipe.Talmevia.UI {
    using DevExpress.Data;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.Utils;
    using DevExpress.XtraGrid;
    using DevExpress.XtraEditors.Controls;

    using ExternalRecipe.Talmevia.Adapter;
    using Selratia.Controls.UI;

    using SnapSpinEdit = Selratia.Controls.UI.SnapSpinEdit;
    using System.Windows.Forms;
    using Selratia.Framework.Interfaces;
    using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
    using System.Collections.Generic;
    using Selratia.Ui.Message.Windows;
    using LitResx = Selratia.Localization.Abstractions.LiteralsResx;

    public partial class ExternalRecipeTalmeviaBatchSplitForm : RootForm2 {
        private readonly IColibriLogger log = null;

        /// <summary>
        /// The grid is bound to this same list, so cell edits, inserts and deletes change it in
        /// place and callers read the edited rows back through Ingredients.
        /// </summary>
        public IList<BatchSplitIngredientData> ingredients;

        public IList<BatchSplitIngredientData> Ingredients {
            get {
                return ingredients;
            }
        }

        /// <summary>
        /// Holds only rows that came from the caller and were then deleted; rows added with the
        /// insert button are never put here.
        /// </summary>
        private IList<BatchSplitIngredientData> deletedIngredients;

        public IList<BatchSplitIngredientData> DeletedIngredients {
            get {
                return deletedIngredients;
            }
        }

        /// <summary>
        /// Fixed for the dialog's lifetime; every amount rebalance and every percentage
        /// recalculation targets this total.
        /// </summary>
        private readonly decimal desiredSum;

        /// <summary>
        /// A null list is replaced by an empty one. The order matters: the list must be set before
        /// the column check iterates it, and desiredSum must exist before the percentages are
        /// derived from it.
        /// </summary>
        public ExternalRecipeTalmeviaBatchSplitForm(IList<BatchSplitIngredientData> ingredientList) {
            this.InitializeComponent();
            this.log = ObjectFactory.CreateLogger(typeof(ExternalRecipeTalmeviaBatchSplitForm));
            this.ingredients = ingredientList;
            if (this.Ingredients == null) {
                this.ingredients = new List<BatchSplitIngredientData>(2);
            }
            this.EnableDeltaAmountColumnIfNeeded();
            this.deletedIngredients = new List<BatchSplitIngredientData>();
            this.desiredSum = TalmeviaChargenSplitHelper2.GetSumOfAmounts(this.Ingredients);
            TalmeviaChargenSplitHelper2.AdjustPercentages(this.Ingredients, this.desiredSum);
            this.batchSplitGridControl.Tag = "NoStateRestauration";
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.GridControl.DataSource = this.Ingredients;
            this.gridView.GridControl.RefreshDataSource();
        }

        /// <summary>
        /// The three comparison columns are all shown if at least one row has a PreviousAmount, and
        /// all hidden otherwise, including for an empty list.
        /// </summary>
        private void EnableDeltaAmountColumnIfNeeded() {
            bool enable = false;
            foreach (BatchSplitIngredientData data in this.Ingredients) {
                enable |= data.PreviousAmount.HasValue;
            }

            this.gridColumnDeltaAmount.Visible = enable;
            this.gridColumnPreviousAmount.Visible = enable;
            this.gridColumnDeltaAmountPercent.Visible = enable;
        }

        /// <summary>
        /// Returns true as soon as one row has a PreviousAmount, and false for an empty list.
        /// </summary>
        private bool ContainsAnyPreviousAmount() {
            bool anyPreviousValue = false;

            foreach (BatchSplitIngredientData data in this.Ingredients) {
                anyPreviousValue |= data.PreviousAmount.HasValue;
            }

            return anyPreviousValue;
        }

        /// <summary>
        /// The new row copies the product code, name and DeltaAmountTotal of the first row and
        /// starts at zero amount and zero percent, so the total is unchanged until the user edits
        /// it. Nothing happens when the list is empty.
        /// </summary>
        private void InsertSplitButton_Click(object sender, System.EventArgs e) {
            if (this.Ingredients.Count > 0) {
                BatchSplitIngredientData newdata = new BatchSplitIngredientData(this.Ingredients[0].ProductCode);
                newdata.Name = this.Ingredients[0].Name;
                newdata.BatchDesc = "";
                newdata.Amount = 0;
                newdata.AmountPercent = 0;
                newdata.DeltaAmountTotal = this.Ingredients[0].DeltaAmountTotal;

                // New ones created in editor do not really need to be deleted
                newdata.CreatedInEditor = true;

                this.Ingredients.Add(newdata);
                this.gridView.GridControl.RefreshDataSource();
            }
        }

        private void CancelButton_Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Scans every row; if several have a negative DeltaAmount, the last one found is the one
        /// logged and shown in the warning.
        /// </summary>
        private void OkButton_Click(object sender, System.EventArgs e) {

            bool anyNegative = false;
            string referenceBatch = "";
            decimal refAmount = 0;

            // DeltaAmount must not be negative
            foreach (BatchSplitIngredientData data in this.Ingredients) {
                if (data.DeltaAmount.HasValue) {
                    if (data.DeltaAmount.Value < 0) {
                        anyNegative = true;
                        referenceBatch = data.BatchDesc;
                        refAmount = data.DeltaAmount.Value;
                    }
                }
            }

            if (anyNegative) {
                this.log.Info($"!ExternalRecipeTalmeviaBatchSplitForm OkButton_Click NO_NEGATIVE_VALUES: {referenceBatch}: {refAmount.ToString("#.00####")} {refAmount}");
                MessageBoxHelper.Instance.Warning(LitResx.NO_NEGATIVE_VALUES
                    + System.Environment.NewLine + referenceBatch + ": " + refAmount.ToString("#0.00####"));
                // okButton carries DialogResult.OK from the designer, so resetting it to None is
                // what keeps the dialog open after the warning.
                this.DialogResult = DialogResult.None;
            }
            else {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Looks up the row by its index in the bound list, not by grid row handle, so sorting the
        /// grid does not mix up values.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e) {
            if (e.Column == this.gridColumnName) {
                e.Value = this.Ingredients[e.ListSourceRowIndex].Name;
            }
            else if (e.Column == this.gridColumnBatchDesc) {
                e.Value = this.Ingredients[e.ListSourceRowIndex].BatchDesc;
            }
            else if (e.Column == this.gridColumnAmount) {
                e.Value = this.Ingredients[e.ListSourceRowIndex].Amount;
            }
        }

        /// <summary>
        /// Maps the focused grid row to its list index; a negative index or text that does not
        /// parse as a number leaves the row unchanged.
        /// </summary>
        private void repositoryItemTextEditAmount_EditValueChanged(object sender, System.EventArgs e) {
            int num = this.gridView.FocusedRowHandle;
            int index = this.gridView.GetDataSourceRowIndex(num);
            if (index >= 0) {
                double amount;
                if (double.TryParse(((TextEdit)sender).EditValue.ToString(), out amount)) {
                    ((List<BatchSplitIngredientData>)this.gridView.DataSource)[index].Amount = (decimal)amount;
                    gridView.OptionsView.ShowGroupPanel = false;
                }
            }
        }

        /// <summary>
        /// Percentages are balanced first, around the edited row, to 100, and amounts are then
        /// derived from them against desiredSum. For example, entering -5 is stored as 0 before
        /// balancing.
        /// </summary>
        private void repositoryItemSnapSpinEditAmountPercent_Leave(object sender, System.EventArgs e) {
            int num = this.gridView.FocusedRowHandle;
            int index = this.gridView.GetDataSourceRowIndex(num);
            if (index >= 0) {
                decimal value = ((SpinEdit)(SnapSpinEdit)sender).Value;
                BatchSplitIngredientData batchSplitIngredientData = ((List<BatchSplitIngredientData>)this.gridView.DataSource)[index];
                if (value < 0m) {
                    batchSplitIngredientData.AmountPercent = 0m;
                }
                else {
                    batchSplitIngredientData.AmountPercent = value;
                }

                TalmeviaChargenSplitHelper2.BalancePercents(this.Ingredients, batchSplitIngredientData, 100m);
                TalmeviaChargenSplitHelper2.AdjustAmounts(this.Ingredients, this.desiredSum);
                this.gridView.GridControl.RefreshDataSource();
            }
        }

        /// <summary>
        /// The inverse of the percent handler: amounts are balanced against desiredSum around the
        /// edited row, then percentages are recomputed from the new amounts.
        /// </summary>
        private void repositoryItemSnapSpinEditAmount_Leave(object sender, System.EventArgs e) {
            int num = this.gridView.FocusedRowHandle;
            int index = this.gridView.GetDataSourceRowIndex(num);
            if (index >= 0) {
                decimal value = ((SpinEdit)(SnapSpinEdit)sender).Value;
                BatchSplitIngredientData batchSplitIngredientData = ((List<BatchSplitIngredientData>)this.gridView.DataSource)[index];
                if (value < 0m) {
                    batchSplitIngredientData.Amount = 0m;
                }
                else {
                    batchSplitIngredientData.Amount = value;
                }

                TalmeviaChargenSplitHelper2.BalanceAmounts(this.Ingredients, batchSplitIngredientData, this.desiredSum);
                TalmeviaChargenSplitHelper2.AdjustPercentages(this.Ingredients, this.desiredSum);
                this.gridView.GridControl.RefreshDataSource();
            }
        }

        private void RowUpdated(object sender, RowObjectEventArgs e) {
            gridView.GridControl.RefreshDataSource();
        }

        /// <summary>
        /// Does nothing when no row is focused or the handle is negative, refuses rows that have a
        /// PreviousAmount, and refuses to delete the only remaining row.
        /// </summary>
        private void repositoryItemButtonDelete_ButtonClick(object sender, ButtonPressedEventArgs e) {
            if (this.Ingredients.Count > 1) {
                int currentHandle = this.gridView.FocusedRowHandle;
                if (currentHandle < 0) {
                    return;
                }
                BatchSplitIngredientData batchSplitIngredientData = ((List<BatchSplitIngredientData>)this.gridView.DataSource)[this.gridView.GetDataSourceRowIndex(currentHandle)];
                // ingredients used before cannot be removed
                if (batchSplitIngredientData.PreviousAmount != null) {
                    this.log.Info($"repositoryItemButtonDelete_ButtonClick {batchSplitIngredientData.ProductCode}  {batchSplitIngredientData.BatchDesc} -> CANT_DELETE_USED_INGREDIENT");
                    MessageBoxHelper.Instance.Information(LitResx.CANT_DELETE_USED_INGREDIENT);
                    return;
                }

                // Zeroing the amount while the row is still in the list lets BalanceAmounts spread
                // its share over the other rows before it is removed, so they still sum toward
                // desiredSum.
                batchSplitIngredientData.Amount = 0m;
                TalmeviaChargenSplitHelper2.BalanceAmounts(this.Ingredients, batchSplitIngredientData, this.desiredSum);
                TalmeviaChargenSplitHelper2.AdjustPercentages(this.Ingredients, this.desiredSum);
                
                this.ingredients.Remove(batchSplitIngredientData);
                // Only rows that came from the caller are recorded as deleted; rows added in this
                // dialog simply disappear.
                if (!batchSplitIngredientData.CreatedInEditor) {
                    this.DeletedIngredients.Add(batchSplitIngredientData);
                }
                this.gridView.GridControl.RefreshDataSource();
            }
            else if (this.Ingredients.Count == 1) {
                this.log.Info($"repositoryItemButtonDelete_ButtonClick -> CANT_DELETE_LAST_ROW");
                MessageBoxHelper.Instance.Information(LitResx.CANT_DELETE_LAST_ROW);
            }
        }
    }
}
