/*
 * Moves settings between a TintingDS.CanDataRow and the editors on this control: PropagateData
 * copies the row's label, decimal, display-mode and cost values into the spin edits and check
 * boxes, and CollectData writes the editors' state back into the same row. CanDataRow must be
 * assigned before either call, because both methods read the field directly. Each amount or
 * percentage check box stands for one DISPENSING_MODE (INITIAL or BATCH_CORRECTION) within one of
 * the row's show-enums. Any exception in either direction is logged and rethrown to the caller.
 */
using System;

using log4net;

using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Framework.Enum;

namespace Selratia.Dispenser.UI;

public partial class DisplayConfigurationControl : DevExpress.XtraEditors.XtraUserControl
{
    /// <summary>
    /// Hidden from designer serialization, so InitializeComponent never writes this property; the
    /// row is supplied only at run time.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public TintingDS.CanDataRow CanDataRow
    {
        get => canDataRow;
        set => canDataRow = value;
    }

    /// <summary>
    /// Null until CanDataRow is set; a call to PropagateData or CollectData before that throws and
    /// goes through the log-and-rethrow path.
    /// </summary>
    TintingDS.CanDataRow canDataRow;

    #region Constructor

    private static readonly ILog Log = LogManager.GetLogger(typeof(DisplayConfigurationControl));

    public DisplayConfigurationControl()
    {
      // Sets editor defaults (3 absolute and 2 percentage decimals, maximum 10; label counts up to
      // 1000), which PropagateData then overwrites from the row.
      InitializeComponent();
    }
    #endregion Constructor

    /// <summary>
    /// Payload von der Business-Ebene --> Übertragen in die GUI
    /// </summary>
    public void PropagateData()
    {
      try
      {
        snapSpinEditLabelsPerCan.IntValue = canDataRow.NumberOfLabelsPerCan;
        snapSpinEditAdditionalLabels.IntValue = canDataRow.NumberOfAdditionalLabelsVal;
        checkEditAutoPrintLabels.Checked = canDataRow.LabelAutoPrint;

        snapSpinEditDecimalsAbsolute.IntValue = canDataRow.NumberOfDecimals;
        snapSpinEditDecimalsPercentage.IntValue = canDataRow.NumberOfDecimalsPercent;

        // Each show-enum is queried once per mode, so one enum feeds two check boxes. For example,
        // a ShowTotalAmountEnum holding INITIAL but not BATCH_CORRECTION checks
        // checkEditInitialTotalAbsolute and leaves checkEditCorrTotalAbsolute unchecked.
        checkEditCorrTotalAbsolute.Checked = canDataRow.ShowTotalAmountEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
        checkEditInitialTotalAbsolute.Checked = canDataRow.ShowTotalAmountEnum.Has(DISPENSING_MODE.INITIAL);
        checkEditCorrDispenseAbsolute.Checked = canDataRow.ShowDispenseAmountEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
        checkEditInitialDispenseAbsolute.Checked = canDataRow.ShowDispenseAmountEnum.Has(DISPENSING_MODE.INITIAL);
        checkEditCorrPrefilledAbsolute.Checked = canDataRow.ShowPrefilledAmountEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
        checkEditInitialPrefilledAbsolute.Checked = canDataRow.ShowPrefilledAmountEnum.Has(DISPENSING_MODE.INITIAL);
        checkEditCorrTotalPercent.Checked = canDataRow.ShowTotalPercentageEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
        checkEditInitialTotalPercent.Checked = canDataRow.ShowTotalPercentageEnum.Has(DISPENSING_MODE.INITIAL);
        checkEditCorrPrefilledPercent.Checked = canDataRow.ShowPrefilledPercentageEnum.Has(DISPENSING_MODE.BATCH_CORRECTION);
        checkEditInitialPrefilledPercent.Checked = canDataRow.ShowPrefilledPercentageEnum.Has(DISPENSING_MODE.INITIAL);

        // Null cost columns default differently: a null ShowProductionCost or ShowRecipeCost shows
        // as checked, while a null ShowDispensedCost shows as unchecked.
        checkEditShowProductionCost.Checked = canDataRow.IsShowProductionCostNull() || canDataRow.ShowProductionCost;
        checkEditShowRecipeCost.Checked = canDataRow.IsShowRecipeCostNull() || canDataRow.ShowRecipeCost;
        checkEditShowDispensedCost.Checked = !canDataRow.IsShowDispensedCostNull() && canDataRow.ShowDispensedCost;
      }
      catch (Exception exception)
      {
        // The bare throw keeps the original stack trace for the caller after logging.
        Log.Error("PropagateData error: ", exception);
        throw;
      }
    }

    /// <summary>
    /// GUI --> Übertragen ins Payload
    /// </summary>
    public void CollectData()
    {
      try
      {
        canDataRow.NumberOfLabelsPerCan = snapSpinEditLabelsPerCan.IntValue;
        canDataRow.NumberOfAdditionalLabelsVal = snapSpinEditAdditionalLabels.IntValue;
        canDataRow.LabelAutoPrint = checkEditAutoPrintLabels.Checked;

        canDataRow.NumberOfDecimals = snapSpinEditDecimalsAbsolute.IntValue;
        canDataRow.NumberOfDecimalsPercent = snapSpinEditDecimalsPercentage.IntValue;

        // Set's return value is stored back into the row, and the second call starts from the
        // value the first one stored, so the choices for both modes end up in the same enum.
        canDataRow.ShowTotalAmountEnum = canDataRow.ShowTotalAmountEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrTotalAbsolute.Checked);
        canDataRow.ShowTotalAmountEnum = canDataRow.ShowTotalAmountEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialTotalAbsolute.Checked);

        canDataRow.ShowDispenseAmountEnum = canDataRow.ShowDispenseAmountEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrDispenseAbsolute.Checked);
        canDataRow.ShowDispenseAmountEnum = canDataRow.ShowDispenseAmountEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialDispenseAbsolute.Checked);

        canDataRow.ShowPrefilledAmountEnum = canDataRow.ShowPrefilledAmountEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrPrefilledAbsolute.Checked);
        canDataRow.ShowPrefilledAmountEnum = canDataRow.ShowPrefilledAmountEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialPrefilledAbsolute.Checked);

        canDataRow.ShowTotalPercentageEnum = canDataRow.ShowTotalPercentageEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrTotalPercent.Checked);
        canDataRow.ShowTotalPercentageEnum = canDataRow.ShowTotalPercentageEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialTotalPercent.Checked);

        canDataRow.ShowPrefilledPercentageEnum = canDataRow.ShowPrefilledPercentageEnum.Set(DISPENSING_MODE.BATCH_CORRECTION, checkEditCorrPrefilledPercent.Checked);
        canDataRow.ShowPrefilledPercentageEnum = canDataRow.ShowPrefilledPercentageEnum.Set(DISPENSING_MODE.INITIAL, checkEditInitialPrefilledPercent.Checked);

        // These writes always store a plain boolean, so a cost column that was null before
        // PropagateData holds an explicit value after CollectData.
        canDataRow.ShowProductionCost = checkEditShowProductionCost.Checked;
        canDataRow.ShowRecipeCost = checkEditShowRecipeCost.Checked;
        canDataRow.ShowDispensedCost = checkEditShowDispensedCost.Checked;
      }
      catch (Exception exception)
      {
        Log.Error("CollectData error: ", exception);
        throw;
      }
    }
  }
