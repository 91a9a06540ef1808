/*
 * Walks an operator through weighing each ingredient of a sample's solid recipe on a balance, one
 * grid row at a time. The constructor converts each recipe concentration from grams into the
 * chosen dosage unit and binds the list to the grid. Start resets and tares the balance, focuses
 * the first row and launches a background loop that polls the balance and writes live readings
 * into the focused ingredient through Invoke. Next and Done stop that loop, take a stable reading
 * and check it against the target within configuration.Percent; Next then tares and advances, Done
 * closes with OK, and the loop is restarted whenever the form stays open. balanceLock keeps
 * polling reads and stable reads from reaching the balance at the same time.
 */
using C5.Windows.Utils;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Services.UnitUtils;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Constants;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Selratia.Dispenser.Driver
{

    public partial class DispensingForm : RootForm2
    {
        /// <summary>
        /// One entry per recipe row in recipe order; the grid has sorting, grouping and filtering
        /// switched off, so a grid row handle is used directly as an index into this list.
        /// </summary>
        private readonly List<DispenseIngredientData> ingredients;
        private readonly int digits;
        /// <summary>
        /// Row fonts for the RowStyle and CalcRowHeight handlers; rows are 1.8 times the font size,
        /// so 33 gives a focused row 59 pixels and 11 gives other rows 19.
        /// </summary>
        static readonly int standardFontSize = 11;
        static readonly int highlightedFontSize = 33;
        /// <summary>
        /// True only inside SetFocusRow, which lets FocusedRowChanged tell a move made by code from
        /// one made by the user.
        /// </summary>
        bool changeFocus = false;
        private readonly IBalance mettlerBalance;
        /// <summary>
        /// Controls the running polling loop; null when no loop runs.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private readonly object balanceLock = new object();
        private readonly UnitHelper uh;
        private readonly DOSAGE_UNIT dosageUnit;
        private readonly ManualMettlerDispenserConfiguration configuration;
                
        public DispensingForm(SampleDS sample, DOSAGE_UNIT dosageUnit, int numberOfDecimals, ManualMettlerDispenserConfiguration configuration)
        {
            digits = numberOfDecimals;
            InitializeComponent();

            ingredients = new List<DispenseIngredientData>(sample.SolidRecipe.Count);
            this.dosageUnit = dosageUnit;
            this.configuration = configuration;
            uh = new UnitHelper();
            // Recipe concentrations are taken to be in grams; with a factor of 1000, a
            // concentration of 0.25 becomes a target of 250.
            double conversionFactor = (double)uh.UnitConversionFactor(DOSAGE_UNIT.GRAMM, dosageUnit);
            foreach (SampleDS.SolidRecipeRow ing in sample.SolidRecipe)
            {
                DispenseIngredientData newDispenseData = new DispenseIngredientData(ing.Ingredient_OID);
                newDispenseData.ColorPreview = ing.ColorPreview;
                newDispenseData.IngredientName = ing.IngredientName;
                newDispenseData.TargetAmount = ing.FormulationConcentration * conversionFactor;
                newDispenseData.ActualAmount = 0;
                ingredients.Add(newDispenseData);
            }
            var dosageUnitString = Selratia.Localization.Abstractions.Literals.Instance.GetEnumLiteral(dosageUnit);
            labelControlTargetAndUnit.Text = String.Format(TextRes.TargetAmountAndUnit, dosageUnitString);
            labelControlActualAndUnit.Text = String.Format(TextRes.ActualAmountAndUnit, dosageUnitString);
            gridControlIngredients.DataSource = ingredients;
            gridViewIngredients.Columns["ColorPreview"].Caption = TextRes.CaptionColorPreview;
            gridViewIngredients.Columns["IngredientName"].Caption = TextRes.CaptionIngredientName;
            gridViewIngredients.Columns["TargetAmount"].Caption = TextRes.CaptionTargetAmount;
            gridViewIngredients.Columns["ActualAmount"].Caption = TextRes.CaptionActualAmount;
            // Only the two amount columns get the "N" format, so 2 digits shows 1234.5 as 1,234.50
            // in the current culture.
            foreach (GridColumn col in gridViewIngredients.Columns)
            {
                if (col.FieldName == "TargetAmount" || col.FieldName == "ActualAmount")
                {
                    col.DisplayFormat.FormatType = FormatType.Numeric;
                    col.DisplayFormat.FormatString = "N" + digits;
                }
            }

            // The form opens in the pre-start state: only the start text and Start button are
            // usable until the balance has been reset and tared.
            SetIsPreStart(true);
            mettlerBalance = MettlerBalanceFactory.GetBalance(configuration);
        }

        /// <summary>
        /// Stops the current polling loop and forgets its source. When the field is already null,
        /// the exception raised by the first check is swallowed and the field stays null, so every
        /// caller can call this without checking first.
        /// </summary>
        private void CancelAndDisposeTokenSource()
        {
            try
            {
                if (!cancellationTokenSource.IsCancellationRequested)
                {
                    cancellationTokenSource?.Cancel();
                }
                cancellationTokenSource?.Dispose();
            }
            catch (Exception)
            {
            }
            cancellationTokenSource = null;
        }

        /// <summary>
        /// The same list instance the grid shows, with ActualAmount filled in from the balance
        /// readings.
        /// </summary>
        public List<DispenseIngredientData> DispensedIngredients
        {
            get { return ingredients; }
        }

        /// <summary>
        /// Takes a stable reading for the focused row and, if it passes the tolerance check, sets
        /// DialogResult to OK, which closes the modal form.
        /// </summary>
        private bool IsDispensingDone()
        {
            if (!GetLastStableWeight()) return false;
            
            if (CheckValidityAndIfContinue())
            {
                DialogResult = DialogResult.OK;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Polling is stopped and given 20 ms before the stable read, so a live reading does not
        /// overwrite the stable value stored for the row.
        /// </summary>
        private async void simpleButtonDone_Click(object sender, EventArgs e)
        {
            CancelAndDisposeTokenSource();
            await Task.Delay(20);
            if (IsDispensingDone())
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                // The check failed or was declined, so live readings resume and the operator can
                // adjust the amount.
                cancellationTokenSource = new CancellationTokenSource();
                var token = cancellationTokenSource.Token;
                _ = Task.Run(() => InfinitelyRetrieveBalanceWeightAsync(token), token);
            }
        }

        /// <summary>
        /// Stores a stable reading, checks it and tares the balance before moving on, so the next
        /// ingredient is weighed from zero. A failed reading, a declined check or a failed tare
        /// keeps focus on the current row. Focus wraps to row 0 when it is on the last row or on no
        /// row.
        /// </summary>
        private void MoveToNextIngredient()
        {
            if (!GetLastStableWeight()) return;

            if (CheckValidityAndIfContinue())
            {
                if (!mettlerBalance.SetBalanceToZero()) return;
                if (gridViewIngredients.FocusedRowHandle >= 0 && gridViewIngredients.FocusedRowHandle < gridViewIngredients.RowCount - 1)
                {
                    SetFocusRow(gridViewIngredients.FocusedRowHandle + 1);
                }
                else
                {
                    if (gridViewIngredients.RowCount > 0)
                    {
                        SetFocusRow(0);
                    }
                }
            }
            else return;
        }

        private async void simpleButtonNext_Click(object sender, EventArgs e)
        {
            CancelAndDisposeTokenSource();
            await Task.Delay(20);
            MoveToNextIngredient();
            // Polling restarts whether or not the move succeeded.
            cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;
            _ = Task.Run(() => InfinitelyRetrieveBalanceWeightAsync(token), token);
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The focused row is drawn in red, bold, 33 point; HighPriority lets this style win over
        /// other row appearances.
        /// </summary>
        private void gridViewIngredients_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (gridViewIngredients.FocusedRowHandle == e.RowHandle)
            {
                e.HighPriority = true;
                e.Appearance.Options.UseForeColor = true;
                e.Appearance.ForeColor = System.Drawing.Color.Red;
                e.Appearance.Font = new Font(FontFamily.GenericSerif, highlightedFontSize, FontStyle.Bold);
            }
            else
            {
                e.Appearance.Options.UseForeColor = false;
                e.Appearance.Font = new Font(FontFamily.GenericSerif, standardFontSize, FontStyle.Regular);
            }
        }

        private void gridView_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            if (e.RowHandle == gridViewIngredients.FocusedRowHandle)
            {
                int height = (int)(1.8 * highlightedFontSize);
                e.RowHeight = height;
            }
            else
            {
                int height = (int)(1.8 * standardFontSize);
                e.RowHeight = height;
            }
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "ColorPreview")
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }

        /// <summary>
        /// A focus change made by the user is undone by refocusing the previous row, which raises
        /// this event again with changeFocus set and so runs the button logic. For three rows,
        /// focus on row 2 disables Next and enables Done; focus on rows 0 or 1 does the reverse.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (changeFocus == true)
            {
                if (gridViewIngredients.RowCount == 0)
                {
                    simpleButtonNext.Enabled = false;
                    simpleButtonDone.Enabled = true;
                }
                if (gridViewIngredients.FocusedRowHandle == gridViewIngredients.RowCount - 1)
                {
                    simpleButtonNext.Enabled = false;
                    simpleButtonDone.Enabled = true;
                }
                else if (gridViewIngredients.RowCount > 0)
                {
                    simpleButtonNext.Enabled = true;
                    simpleButtonDone.Enabled = false;
                }
            }
            else SetFocusRow(e.PrevFocusedRowHandle);
            UpdateIngredientDetails(gridViewIngredients.FocusedRowHandle);
        }

        /// <summary>
        /// LayoutChanged makes the grid recompute row heights and styles, which depend on which row
        /// has focus.
        /// </summary>
        private void SetFocusRow(int rowIndex)
        {
            changeFocus = true;
            gridViewIngredients.FocusedRowHandle = rowIndex;
            changeFocus = false;
            gridViewIngredients.LayoutChanged();
        }

        /// <summary>
        /// Indexes outside the list, such as -1 when no row has focus, leave the labels unchanged.
        /// </summary>
        private void UpdateIngredientDetails(int index)
        {
            if (index >= 0 && index < ingredients.Count)
            {
                labelControlIngredient.Text = ingredients[index].IngredientName;
                labelControlTargetAmount.Text = GetStringifiedAmount(ingredients[index].TargetAmount);
                labelControlActualAmount.Text = GetStringifiedAmount(ingredients[index].ActualAmount);
            }
        }

        private string GetStringifiedAmount(double amount)
        {
            return amount.ToString("N" + digits);
        }

        /// <summary>
        /// Compares the relative deviation with configuration.Percent. For target 2.0, actual 2.1
        /// and Percent 3, the deviation is 0.05, which is above 0.03, so the operator is asked;
        /// answering No rejects the reading.
        /// </summary>
        private bool CheckValidityAndIfContinue()
        {
            if (gridViewIngredients.FocusedRowHandle < 0 || gridViewIngredients.FocusedRowHandle >= ingredients.Count) return false;
            var actual = ingredients[gridViewIngredients.FocusedRowHandle].ActualAmount;
            var target = ingredients[gridViewIngredients.FocusedRowHandle].TargetAmount;
            if (Math.Abs(actual - target) / target > configuration.Percent / 100d)
            {
                var res = MessageBoxHelper.Instance.YesNoQuestion(TextRes.QuestionSeemsOff, TextRes.Question);
                if (res == System.Windows.Forms.DialogResult.No) return false;
            }

            return true;
        }

        /// <summary>
        /// Only a Cancel result asks for confirmation; a declined answer keeps the form open. An OK
        /// result closes directly. Polling stops on every close that goes ahead.
        /// </summary>
        private void DispensingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                if (!ShouldWeLeave())
                {
                    e.Cancel = true;
                    return;
                }
            }
            CancelAndDisposeTokenSource();
        }

        private bool ShouldWeLeave()
        {
            var res = MessageBoxHelper.Instance.YesNoQuestion(TextRes.QuestionSureToCancel, TextRes.Question);
            if (res == System.Windows.Forms.DialogResult.Yes)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            return false;
        }

        private void DispensingForm_Shown(object sender, EventArgs e)
        {
            simpleButtonStart.Focus();
        }

        /// <summary>
        /// Reset and tare must both succeed; a failure shows an error and keeps the pre-start
        /// state, so Start can be pressed again.
        /// </summary>
        private void simpleButtonStart_Click(object sender, EventArgs e)
        {
            CancelAndDisposeTokenSource();

            if (!mettlerBalance.Reset())
            {
                MessageBoxHelper.Instance.Error(TextRes.BalanceCantCommunicate);
                return;
            }
            if (!mettlerBalance.SetBalanceToZero())
            {
                MessageBoxHelper.Instance.Error(TextRes.BalanceCantCommunicate);
                return;
            }
            SetFocusRow(0);
            SetIsPreStart(false);
            simpleButtonNext.Focus();
            cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;
            _ = Task.Run(() => InfinitelyRetrieveBalanceWeightAsync(token), token);
        }

        /// <summary>
        /// Cancellation is checked before and inside the lock, so no read starts once a stop has
        /// been requested. Only successful readings reach the UI thread, and the callback checks
        /// the token again before storing. When the token is cancelled during the delay, Task.Delay
        /// throws and ends the task; the callers discard that task.
        /// </summary>
        private async Task InfinitelyRetrieveBalanceWeightAsync(CancellationToken cancellationToken)
        {
                while (true)
                {
                    if (cancellationToken.IsCancellationRequested) return;

                    Tuple<bool, double, DOSAGE_UNIT> res;
                    lock (balanceLock)
                    {
                        if (cancellationToken.IsCancellationRequested) return;
                        res = mettlerBalance.ReadBalanceImmediately();
                    }
                    if (res.Item1)
                    {
                        Invoke(new Action(() =>
                        {
                            if (!cancellationToken.IsCancellationRequested) SetActualAmount(res);
                        }));
                    }
                    await Task.Delay(10, cancellationToken);                    
                }            
        }

        /// <summary>
        /// Runs on the UI thread under the same lock as the polling loop. A failed read shows an
        /// error and returns false; a successful one is stored on the focused row.
        /// </summary>
        private bool GetLastStableWeight() 
        {
            Tuple<bool, double, DOSAGE_UNIT> ret;
            lock (balanceLock)
            {
                ret = mettlerBalance.ReadBalanceStableWeight();
            }
            if (!ret.Item1)
            {
                MessageBoxHelper.Instance.Error(TextRes.BalanceErrorStableWeight);
                return false;
            }
            SetActualAmount(ret);
            return true;
        }

        private void SetActualAmount(Tuple<bool, double, DOSAGE_UNIT> balanceResponse)
        {
            // A reading that arrives while no ingredient row has focus, e.g. for a sample without
            // ingredients, is ignored.
            if (balanceResponse.Item1 && gridViewIngredients.FocusedRowHandle >= 0 && gridViewIngredients.FocusedRowHandle < ingredients.Count)
            {
                double amount = balanceResponse.Item2;
                DOSAGE_UNIT balanceUnit = balanceResponse.Item3;
                // The balance reports its own unit, so each reading is converted into the dosage
                // unit the targets use before it is stored.
                double conversionFactor = uh.UnitConversionFactor(balanceUnit, dosageUnit);
                amount *= conversionFactor;
                ingredients[gridViewIngredients.FocusedRowHandle].ActualAmount = amount;
                UpdateIngredientDetails(gridViewIngredients.FocusedRowHandle);
                // List<T> raises no change notifications, so the grid has to be told to reread its
                // data to show the new ActualAmount.
                gridControlIngredients.RefreshDataSource();
            }
        }

        /// <summary>
        /// Done is not changed here; its enabled state comes from FocusedRowChanged once a row gets
        /// focus.
        /// </summary>
        private void SetIsPreStart(bool preStart)
        {
            labelControlStartText.Visible = preStart;
            labelControlActualAmount.Visible = !preStart;
            labelControlTargetAmount.Visible = !preStart;
            labelControlIngredient.Visible = !preStart;
            labelControlActualAndUnit.Visible = !preStart;
            labelControlTargetAndUnit.Visible = !preStart;
            simpleButtonStart.Enabled = preStart;
            simpleButtonNext.Enabled = !preStart;
        }
    }
}
