/*
 * Runs a modal dispensing session against a balance for the ingredients built from a sample,
 * showing them in a grid with large labels for the focused one. Start resets and tares the
 * balance, then a background loop polls the weight about every 10 ms and posts each reading to the
 * UI thread, where it is stored on the focused row. Next and Done stop that loop, take a stable
 * reading, check it against the configured tolerance, and either tare for the next ingredient or
 * close with OK. The ingredients list, the focused row handle used as an index into it, the
 * replaceable cancellation source and balanceLock are the state these paths share; Start has to
 * succeed before Next or Done.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;
using Selratia.Ui.Message.MessageBoxEx;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Math = System.Math;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Selratia.Dispenser.Driver
{
    public partial class DispensingForm : RootForm2
    {
        /// <summary>
        /// Point sizes for ordinary rows and for the focused row; they also set the row heights
        /// below.
        /// </summary>
        private static readonly int standardFontSize = 11;
        private static readonly int highlightedFontSize = 33;

        /// <summary>
        /// The focused row's font, also used to size the actual-amount column so a focused value
        /// fits.
        /// </summary>
        private Font highlightFont = new Font(FontFamily.GenericSansSerif, highlightedFontSize, FontStyle.Bold);
        private Font standardFont = new Font(FontFamily.GenericSansSerif, standardFontSize, FontStyle.Regular);
        /// <summary>
        /// Only used for the "Corrections" caption drawn above the first correction row.
        /// </summary>
        private Font boldFont = new Font(FontFamily.GenericSansSerif, standardFontSize, FontStyle.Bold);

        /// <summary>
        /// Bound to the grid and returned through DispensedIngredients; grid row handles are used
        /// directly as indexes into it.
        /// </summary>
        private readonly List<DispenseIngredientData> ingredients;
        /// <summary>
        /// Decimal places for every amount shown, used as the "N" format precision.
        /// </summary>
        private readonly int digits;

        private readonly IMettlerBalance mettlerBalance;
        /// <summary>
        /// Controls the current polling loop; it is replaced each time polling restarts and set to
        /// null by CancelAndDisposeTokenSource.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Serialises balance access between the polling thread's immediate reads and the UI
        /// thread's stable reads.
        /// </summary>
        private readonly object balanceLock = new object();
        private readonly DOSAGE_UNIT dosageUnit;
        private readonly MettlerToledoIcs425DispenserConfiguration configuration;

        /// <summary>
        /// True until the first successful tare; while true NextIngredientIndex returns 0.
        /// </summary>
        private bool isFirstIngredient = true;

        /// <summary>
        /// Shown in place of any amount that is null.
        /// </summary>
        private const string underloadOverload = "[ _ _ _ _ ]";

        private const double heightFactor = 1.8;
        /// <summary>
        /// Row heights truncate 1.8 times the font size: 59.4 gives 59 for the focused row and 19.8
        /// gives 19 for the others.
        /// </summary>
        private int highlightBoundsHeight = (int)(heightFactor * highlightedFontSize);
        private int standardBoundsHeight = (int)(heightFactor * standardFontSize);
        private const int defaultMargin = 2;
        /// <summary>
        /// Builds and sorts the ingredient list, binds it to the grid, sets captions and number
        /// formats, and leaves the form in its pre-start layout with the balance object created but
        /// not yet reset.
        /// </summary>
        public DispensingForm(SampleDS sample, DOSAGE_UNIT dosageUnit, int numberOfDecimals, MettlerToledoIcs425DispenserConfiguration configuration)
        {
            digits = numberOfDecimals;
            InitializeComponent();
            this.dosageUnit = dosageUnit;
            this.configuration = configuration;

            // Conversion, adding sort keys by target amount and sorting happen in this order; the
            // list is reassigned because SortIngredientData returns a list.
            ingredients = MettlerService.ConvertSolidRecipeToDispenseIngredientData(sample, dosageUnit, configuration);
            MettlerService.AddSortOrderByTargetAmount(ingredients);
            ingredients = MettlerService.SortIngredientData(ingredients);

            string unitName = Literals.Instance.GetEnumLiteral(dosageUnit);
            labelControlTargetAndUnit.Text = string.Format(TextRes.TargetAmountAndUnit, unitName);
            labelControlActualAndUnit.Text = string.Format(TextRes.ActualAmountAndUnit, unitName);

            gridControlIngredients.DataSource = ingredients;

            gridColumnIngredientName.Caption = TextRes.CaptionIngredientName;
            gridColumnTargetAmount.Caption = TextRes.CaptionTargetAmount;
            gridColumnActualAmount.Caption = TextRes.CaptionActualAmount;

            // With digits 2 the format is "N2", so 1234.5 shows with group separators and two
            // decimals in the current culture.
            string format = "N" + digits.ToString();
            gridColumnTargetAmount.DisplayFormat.FormatType = FormatType.Numeric;
            gridColumnTargetAmount.DisplayFormat.FormatString = format;
            gridColumnTargetAmount.SummaryItem.DisplayFormat = $"{{0:N{digits}}}";
            // The actual-amount column is made wide enough for the wider of the placeholder and
            // the first ingredient's target with two extra characters, both measured in the
            // highlight font.
            int width = TextRenderer.MeasureText(underloadOverload, highlightFont).Width;
            if (ingredients.Count > 0)
            {
                int width2 = TextRenderer.MeasureText("--" + ingredients[0].TargetAmount.ToString(format), highlightFont).Width;
                width = Math.Max(width, width2);
            }

            gridColumnActualAmount.DisplayFormat.FormatType = FormatType.Numeric;
            gridColumnActualAmount.DisplayFormat.FormatString = format;
            gridColumnActualAmount.SummaryItem.DisplayFormat = $"{{0:N{digits}}}";
            gridColumnActualAmount.Width = width;

            // Start becomes the only enabled action until the balance has been reset and tared.
            SetIsPreStart(true);
            mettlerBalance = MettlerBalanceFactory.GetBalance(configuration);

            gridViewIngredients.BestFitColumns();
        }

        /// <summary>
        /// Stops the polling loop by cancelling its token once, disposing the source and clearing
        /// the field; any exception from cancelling or disposing is swallowed so callers always go
        /// on.
        /// </summary>
        private void CancelAndDisposeTokenSource()
        {
            try
            {
                if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested)
                {
                    cancellationTokenSource?.Cancel();
                }
                cancellationTokenSource?.Dispose();
            }
            catch(Exception)
            {
            }
            cancellationTokenSource = null;
        }

        public List<DispenseIngredientData> DispensedIngredients => ingredients;

        /// <summary>
        /// Takes a stable reading and returns true only when the amount is within tolerance, or was
        /// accepted as off, and no correction was chosen; in that case it also sets DialogResult to
        /// OK.
        /// </summary>
        private bool IsDispensingDone()
        {
            if (!GetLastStableWeight())
            {
                return false;
            }
            Tuple<bool, bool> isValidCorrect = CheckValidityAndIfContinue();
            // Item1 is validity and Item2 whether a correction was applied; after a correction the
            // form stays open so the added correction can be dispensed.
            if (isValidCorrect.Item1 && !isValidCorrect.Item2)
            {
                DialogResult = DialogResult.OK;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stops polling, then either finishes the session or, when the check fails or leads to a
        /// correction, restarts polling and refreshes the buttons.
        /// </summary>
        private async void simpleButtonDone_Click(object sender, EventArgs e)
        {
            CancelAndDisposeTokenSource();
            // A short pause after cancelling lets the polling loop see the cancellation; a read
            // already under balanceLock still makes the following stable read wait for it.
            await Task.Delay(20);
            if (IsDispensingDone())
            {
                MettlerService.RemoveCorrection(ingredients, FocusedDispenseIngredientData);
                DialogResult = DialogResult.OK;
            }
            else
            {
                // A new source and token are made for each polling run because the previous source
                // was disposed.
                cancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = cancellationTokenSource.Token;
                Task.Run(() => InfinitelyRetrieveBalanceWeightAsync(cancellationToken), cancellationToken);
                UpdateButtonVisibility();
                simpleButtonNext.Focus();
            }
        }

        /// <summary>
        /// Advances to the next row only after a stable reading passes the check, correction
        /// applied or not, and the balance has been tared for that next row.
        /// </summary>
        private void MoveToNextIngredient()
        {
            if (!GetLastStableWeight())
            {
                return;
            }

            if (CheckValidityAndIfContinue().Item1)
            {
                MettlerService.RemoveCorrection(ingredients, FocusedDispenseIngredientData);
                // If taring fails, focus stays on the current ingredient so the step can be
                // retried.
                if (!SetBalanceTare())
                {
                    return;
                }

                if (gridViewIngredients.RowCount > 0)
                {
                    // NextIngredientIndex is read again here after the tare; it gives the same row
                    // as during SetBalanceTare only while focus has not changed in between.
                    SetFocusRow(NextIngredientIndex);
                }
            }
        }

        /// <summary>
        /// Polling restarts whether or not the move succeeded, so live readings keep arriving for
        /// whichever row is focused.
        /// </summary>
        private async void simpleButtonNext_Click(object sender, EventArgs e)
        {
            CancelAndDisposeTokenSource();
            await Task.Delay(20);
            MoveToNextIngredient();
            cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            Task.Run(() => InfinitelyRetrieveBalanceWeightAsync(cancellationToken), cancellationToken);
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The focused row is drawn in red with the large bold font; HighPriority lets this style
        /// win over other appearance settings.
        /// </summary>
        private void gridViewIngredients_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (gridViewIngredients.FocusedRowHandle == e.RowHandle)
            {
                e.HighPriority = true;
                e.Appearance.Options.UseForeColor = true;
                e.Appearance.ForeColor = Color.Red;
                e.Appearance.Font = highlightFont;
            }
            else
            {
                e.Appearance.Options.UseForeColor = false;
                e.Appearance.Font = standardFont;
            }
        }

        /// <summary>
        /// Row heights depend on focus, so SetFocusRow calls LayoutChanged to have them recomputed.
        /// </summary>
        private void gridView_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            if  (e.RowHandle == gridViewIngredients.FocusedRowHandle)
            {
                e.RowHeight = highlightBoundsHeight;
            }
            else
            {
                e.RowHeight = standardBoundsHeight;
            }

            // The first correction row gets an extra band of highlight height above its content
            // for the caption; a focused first correction row is 59 plus 59, so 118 pixels tall.
            if (e.RowHandle == FirstCorrectionRowHandle)
            {
                e.RowHeight += highlightBoundsHeight;
            }
        }

        /// <summary>
        /// Draws colour swatches and, for the first correction row, draws the cell content in its
        /// lower part, a separator line and the "Corrections" caption in the band above.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "ColorPreview")
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }

            // For a non-focused row at Y 100 with height 78, the content region starts at Y 159
            // with height 19, the text region is 17 high and inset 2 on each side, and the line
            // sits at Y 157.
            if (e.RowHandle == FirstCorrectionRowHandle)
            {
                /// region for column header over columns
                Rectangle headerRegion = e.Bounds;
                headerRegion.Y += highlightBoundsHeight;
                headerRegion.Height -= highlightBoundsHeight;

                /// region for custom drawn item inside column
                Rectangle correctionRegion = e.Bounds;
                correctionRegion.Y += highlightBoundsHeight;
                correctionRegion.Height -= highlightBoundsHeight + defaultMargin;
                correctionRegion.X += defaultMargin;
                correctionRegion.Width -= 2 * defaultMargin;

                // Filling the whole cell also paints over the swatch drawn above, which is why the
                // swatch is redrawn in the lower region.
                e.Appearance.FillRectangle(e.Cache, e.Bounds);
                e.Cache.DrawString(e.DisplayText, e.Appearance.GetFont(), e.Appearance.GetForeBrush(e.Cache), correctionRegion, e.Appearance.GetStringFormat());
                // Handled stops the grid from drawing the cell again over the custom drawing.
                e.Handled = true;

                /// Draw a line to mark the border
                var viewInfo = (GridViewInfo)((GridView)sender).GetViewInfo();
                using (var horzLinePen = new Pen(this.gridViewIngredients.PaintAppearance.HorzLine.BackColor))
                {
                    // The line spans from the left edge of the first column to the right edge of
                    // the last, so it is drawn across the full row once per cell.
                    var lineY = headerRegion.Y - defaultMargin;
                    e.Graphics.DrawLine(horzLinePen, new Point(viewInfo.ColumnsInfo.FirstColumnInfo.Bounds.Left, lineY),
                        new Point(viewInfo.ColumnsInfo.LastColumnInfo.Bounds.Right, lineY));
                }

                /// special handling for a few columns
                if (e.Column == gridColumnColorPreview)
                {
                    DevExpressHelperWin.DrawColorPreview(e, headerRegion);
                }
                else if (e.Column == gridColumnIngredientName)
                {
                    // The caption area is the top highlight-height band of the name cell, inset by
                    // the margin.
                    Rectangle region = e.Bounds;
                    region.Height = highlightBoundsHeight;
                    region.X += defaultMargin;
                    e.Cache.DrawString(TextRes.Corrections, boldFont, gridColumnIngredientName.AppearanceCell.ForeColor, region, e.Appearance.GetStringFormat());
                }
            }
        }

        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateIngredientDetails(gridViewIngredients.FocusedRowHandle);
        }

        private void SetFocusRow(int rowIndex)
        {
            gridViewIngredients.FocusedRowHandle = rowIndex;
            // LayoutChanged makes the grid recompute row heights and styles for the new focused
            // row.
            gridViewIngredients.LayoutChanged();

            UpdateButtonVisibility();
        }

        /// <summary>
        /// Done is enabled only on the last row or with no rows; on any other row only Next is
        /// enabled. With 3 rows, focus on 2 enables Done and focus on 0 enables Next.
        /// </summary>
        private void UpdateButtonVisibility()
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

        /// <summary>
        /// Indexes outside the list leave the labels unchanged.
        /// </summary>
        private void UpdateIngredientDetails(int index)
        {
            if (index >= 0 && index < ingredients.Count)
            {
                labelControlIngredient.Text = ingredients[index].IngredientName;
                labelControlTargetAmount.Text = GetStringifiedAmount(ingredients[index].TargetAmount); ;
                labelControlActualAmount.Text = GetStringifiedAmount(ingredients[index].ActualAmount);
            }
        }

        /// <summary>
        /// A null amount shows the placeholder; otherwise the value is formatted with the form's
        /// precision.
        /// </summary>
        private string GetStringifiedAmount(double? amount)
        {
            if (amount == null)
            {
                return underloadOverload;
            }

            return amount.Value.ToString("N" + digits.ToString());
        }

        /// <returns>is the value inside delta and if the Correct button was pressed</returns>
        private Tuple<bool, bool> CheckValidityAndIfContinue()
        {
            // Returns (valid, corrected); with no focused ingredient or no reading yet it returns
            // (false, false) without asking.
            var currentFocusedIngredientData = FocusedDispenseIngredientData;
            double? actualAmount = currentFocusedIngredientData?.ActualAmount;
            if (actualAmount == null)
            {
                return new Tuple<bool, bool>(false, false);
            }
            double targetAmount = currentFocusedIngredientData.TargetAmount;

            // The deviation is relative to the target: target 10, actual 10.6 and Percent 5 give
            // 0.06 above 0.05, so the user is asked. With a zero target any nonzero reading
            // divides to infinity and is asked about, while a zero reading gives NaN and passes.
            if ((Math.Abs(actualAmount.Value - targetAmount) / targetAmount) > (configuration.Percent / 100d))
            {
                MessageBoxExResult result;
                // The custom Correct button is offered only when more than the target was
                // dispensed.
                if (actualAmount.Value - targetAmount > 0.0)
                {
                    result = MessageBoxHelper.Instance.YesNoCustomWarning(TextRes.QuestionSeemsOff, TextRes.Correct);
                }
                else
                {
                    result = MessageBoxHelper.Instance.YesNoCustomWarning(TextRes.QuestionSeemsOff, null);
                }

                // Yes accepts the off amount; the custom button applies a correction; any other
                // answer rejects the reading.
                if (result.Button == MessageBoxExResult.YES.Button)
                {
                    return new Tuple<bool, bool>(true, false);
                }
                else if (result == MessageBoxExResult.USERDEF1)
                {
                    MettlerService.Correct(ingredients, FocusedDispenseIngredientData);
                    return new Tuple<bool, bool>(true, true);
                }

                return new Tuple<bool, bool>(false, false);
            }

            return new Tuple<bool, bool>(true, false);
        }

        private void DispensingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a cancel result asks for confirmation; declining keeps the form open and
            // polling running, while any close that goes ahead stops polling.
            if (this.DialogResult == DialogResult.Cancel && !ShouldWeLeave())
            {
                e.Cancel = true;
                return;
            }

            CancelAndDisposeTokenSource();
        }

        /// <summary>
        /// Confirming sets DialogResult to Cancel again so the form closes with Cancel.
        /// </summary>
        private bool ShouldWeLeave()
        {
            if (MessageBoxHelper.Instance.YesNoQuestion(TextRes.QuestionSureToCancel, TextRes.Question) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Cancel;
                return true;
            }

            return false;
        }

        private void DispensingForm_Shown(object sender, EventArgs e)
        {
            simpleButtonStart.Focus();
        }

        /// <summary>
        /// A failed reset or tare leaves the form in its pre-start layout with Start still enabled,
        /// so Start can be pressed again.
        /// </summary>
        private void simpleButtonStart_Click(object sender, EventArgs e)
        {
            CancelAndDisposeTokenSource();

            if(!mettlerBalance.Reset())
            {
                MessageBoxHelper.Instance.Error(TextRes.BalanceCantCommunicate);
                return;
            }
            if (!SetBalanceTare())
            {
                return;
            }
            // SetBalanceTare has already cleared isFirstIngredient, and focus goes to row 0 before
            // the layout switches and polling begins.
            SetFocusRow(0);
            SetIsPreStart(false);
            simpleButtonNext.Focus();
            cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            Task.Run(() => InfinitelyRetrieveBalanceWeightAsync(cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Polls until cancelled; a successful immediate reading is applied on the UI thread, and
        /// failed readings are skipped without a message.
        /// </summary>
        private async Task InfinitelyRetrieveBalanceWeightAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                Tuple<bool, double?, DOSAGE_UNIT, int> balanceResponse;
                lock (balanceLock)
                {
                    // Checked again inside the lock because waiting for it can outlast a
                    // cancellation made by a button handler.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    balanceResponse = mettlerBalance.ReadBalanceImmediately();
                }
                if (balanceResponse.Item1)
                {
                    // Run through Task.Run, this loop is normally off the UI thread, so readings
                    // are posted with BeginInvoke.
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // A posted reading can run after Next or Done has cancelled; this
                            // check keeps it from overwriting the stable reading they just stored.
                            if (!cancellationToken.IsCancellationRequested)
                            {
                                SetActualAmount(balanceResponse);
                            }
                        }));
                    }
                    else
                    {
                        SetActualAmount(balanceResponse);
                    }
                }

                // Cancellation during this delay ends the task in a cancelled state instead of
                // through the return above.
                await Task.Delay(10, cancellationToken);
            }
        }

        /// <returns>true if weight is available false for a read error</returns>
        private bool GetLastStableWeight()
        {
            Tuple<bool, double?, DOSAGE_UNIT, int> result;
            // Runs on the UI thread and blocks it while the lock is held and the stable read
            // completes.
            lock (balanceLock)
            {
                result = mettlerBalance.ReadBalanceStableWeight();
            }
            if (!result.Item1)
            {
                MessageBoxHelper.Instance.Error(TextRes.BalanceErrorStableWeight);
                return false;
            }

            SetActualAmount(result);
            return true;
        }

        private void SetActualAmount(Tuple<bool, double?, DOSAGE_UNIT, int> balanceResponse)
        {
            if (balanceResponse.Item1)
            {
                var (success, weight, unit, decimalPlaces) = balanceResponse;
                // The reading is stored on the focused row. A response that arrives while the
                // focus is not on a valid ingredient index is ignored.
                var focusedRowHandle = gridViewIngredients.FocusedRowHandle;
                if (focusedRowHandle < 0 || focusedRowHandle >= ingredients.Count)
                {
                    return;
                }
                var ingredient = ingredients[focusedRowHandle];
                // ActualAmount uses the configured tare mode and is what the tolerance check
                // compares; BalanceAmount uses TareMode.Zero and only replaces the grid text of
                // the focused row.
                var actualAmount = MettlerService.GetActualAmount(weight, ingredient.TargetAmount, unit, dosageUnit, configuration.TareMode, decimalPlaces);
                var balanceAmount = MettlerService.GetActualAmount(weight, ingredient.TargetAmount, unit, dosageUnit, TareMode.Zero, decimalPlaces);
                ingredient.ActualAmount = actualAmount;
                ingredient.BalanceAmount = balanceAmount;
                UpdateIngredientDetails(gridViewIngredients.FocusedRowHandle);
                // RefreshDataSource redraws the grid so the new values and footer summaries show.
                gridControlIngredients.RefreshDataSource();
            }
        }

        /// <summary>
        /// Switches between the start prompt and the labels for the current ingredient, with Start
        /// and Next enabled the other way round.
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

        /// <returns>success</returns>
        private bool SetBalanceTare()
        {
            // Any non-success tare result shows a matching error and returns false without
            // touching isFirstIngredient.
            var response = mettlerBalance.Tare();
            if (response.Item1 != MettlerBalanceResponse.TareResponse.Success)
            {
                if (response.Item1 == MettlerBalanceResponse.TareResponse.UpperLimitExceeded)
                {
                    MessageBoxHelper.Instance.Error(TextRes.TareErrorUpperLimitExceeded);
                }
                else if (response.Item1 == MettlerBalanceResponse.TareResponse.LowerLimitExceeded)
                {
                    MessageBoxHelper.Instance.Error(TextRes.TareErrorLowerLimitExceeded);
                }
                else
                {
                    MessageBoxHelper.Instance.Error(TextRes.TareError);
                }

                return false;
            }

            // In TargetWeight mode a tare value is also set for the ingredient about to be
            // dispensed, when it exists and the balance reported its tare.
            if (configuration.TareMode == TareMode.TargetWeight)
            {
                var nextIngredientIndex = NextIngredientIndex;
                if (ingredients.Count > nextIngredientIndex)
                {
                    if (response.Item2.HasValue)
                    {
                        var (balanceTare, tareUnit) = (MettlerService.GetRoundedTareValueInGram(response.Item2.Value, response.Item3), response.Item3);
                        // Both parts are rounded grams: a reported tare of 50 g and a next target
                        // of 2.5 g send 52.5 g in GRAMM, before rounding.
                        var (result, maximumExceeded) = mettlerBalance.SetTareValue(balanceTare + MettlerService.GetRoundedTareValueInGram(ingredients[nextIngredientIndex].TargetAmount, dosageUnit), DOSAGE_UNIT.GRAMM);
                        if (!result)
                        {
                            if (maximumExceeded)
                            {
                                MessageBoxHelper.Instance.Error(TextRes.TareErrorMaximumExceeded);
                            }
                            else
                            {
                                MessageBoxHelper.Instance.Error(TextRes.TareError);
                            }
                            return false;
                        }
                    }
                }
            }

            // Cleared only after a full success, so a failed first tare keeps NextIngredientIndex
            // at 0.
            isFirstIngredient = false;
            return true;
        }

        private void gridViewIngredients_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Null readings show the placeholder; for the focused row a non-null value is replaced
            // by its BalanceAmount.
            if (e.Column == gridColumnActualAmount)
            {
                if (((double?)e.Value) == null)
                {
                    e.DisplayText = underloadOverload;
                }
                else if (gridViewIngredients.ViewRowHandleToDataSourceIndex(gridViewIngredients.FocusedRowHandle) == e.ListSourceRowIndex)
                {
                    // The list-source index is passed where a row handle is expected; the two
                    // match while the grid stays unsorted and ungrouped.
                    var tableRow = gridViewIngredients.GetRow(e.ListSourceRowIndex) as DispenseIngredientData;
                    if (tableRow != null)
                    {
                        if (tableRow.BalanceAmount != null)
                        {
                            e.DisplayText = tableRow.BalanceAmount.Value.ToString(gridColumnActualAmount.DisplayFormat.FormatString);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A focus handle past the end falls back to the last ingredient; with no ingredients it is null.
        /// </summary>
        private DispenseIngredientData FocusedDispenseIngredientData => ingredients.Count == 0 ? null : (gridViewIngredients.FocusedRowHandle >= ingredients.Count) ?
            ingredients[ingredients.Count - 1] : ingredients[gridViewIngredients.FocusedRowHandle];

        /// <summary>
        /// Row to tare for and move to next: 0 before the first tare or with no focus, the first
        /// correction row while a correction row is focused, otherwise the following row, wrapping
        /// to 0 after the last. With 3 rows, focus on 1 gives 2 and focus on 2 gives 0.
        /// </summary>
        private int NextIngredientIndex
        {
            get
            {
                if (isFirstIngredient)
                {
                    return 0;
                }

                var currentIngredientIndex = gridViewIngredients.FocusedRowHandle;
                if (currentIngredientIndex < 0)
                {
                    return 0;
                }

                if (FocusedDispenseIngredientData.Correction)
                {
                    return FirstCorrectionRowHandle;
                }

                if (gridViewIngredients.FocusedRowHandle >= 0
                    && (currentIngredientIndex < gridViewIngredients.RowCount - 1))
                {
                    return currentIngredientIndex + 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// The RowHandle of the first element with Correction true.
        /// </summary>
        private int FirstCorrectionRowHandle => gridViewIngredients.GetRowHandle(ingredients.FindIndex((DispenseIngredientData dispenseIngredientData) => dispenseIngredientData.Correction));
    }
}
