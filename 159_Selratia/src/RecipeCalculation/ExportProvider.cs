/*
 * Builds a tab-separated text snapshot of a recipe calculation and puts it on the Windows
 * clipboard so it can be pasted into other applications. CopyToClipboard reads the formula
 * captions, values and sums from the controller, then appends the colorimetric table and the delta
 * tables that callers must assign to this object beforehand. Between these it adds a tristimulus
 * and chromaticity comparison of the target against the predicted recipe, plus text sections for
 * the standard, target, physical sample and predicted recipe when each is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Colorimetry;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.RecipeCalculation;

/// <summary>
/// Clase auxiliar para exportar los datos a clipboard.
/// </summary>
public class ExportProvider
{
    #region Fields

    /// <summary>
    /// Must be assigned before CopyToClipboard runs, because that method exports it without a null
    /// check.
    /// </summary>
    private PrintTable colorimetricDataTable;

    /// <summary>
    /// Optional: CopyToClipboard skips it when it is null or empty, and otherwise exports each
    /// table in list order with a blank line after each one.
    /// </summary>
    private IList<PrintTable> deltaDataTables;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Propiedad que contiene los datos de las condiciones y coordenadas colorimetrícas de la muestra física y
    /// recetado
    /// </summary>
    public PrintTable ColorimetricDataTable
    {
        [DebuggerStepThrough]
        get { return colorimetricDataTable; }
        [DebuggerStepThrough]
        set { colorimetricDataTable = value; }
    }

    /// <summary>
    /// Propiedad que contiene los datos de tonalidad y mancha  de la muestra física y recetada.
    /// </summary>
    public IList<PrintTable> DeltaDataTables
    {
        [DebuggerStepThrough]
        get { return deltaDataTables; }
        [DebuggerStepThrough]
        set { deltaDataTables = value; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Método que copia la información correspondiente al recetado
    /// para poder ser pegada en otras aplicaciones
    /// </summary>
    public void CopyToClipboard(RecipeCalculationController controller)
    {
        // Empezamos copiando la fórmula
        StringBuilder clipBoard = new StringBuilder(2048);
        clipBoard.Append(Literals.Instance.GetLiteral("RECIPE"));
        clipBoard.Append(Environment.NewLine);

        // The captions form one header line, and each caption is followed by a tab, so the line
        // ends with a trailing tab.
        for (int row = 0; row < controller.FormulationCaptions.Count; row++)
        {
            clipBoard.Append(controller.FormulationCaptions[row]);
            clipBoard.Append("\t");
        }

        clipBoard.Append(Environment.NewLine);

        // Writes one text line per formulation row, with the cells separated by tabs in column
        // order.
        for (int row = 0; row < controller.FormulationValues.Count; row++)
        {
            for (int column = 0; column < controller.FormulationValues[row].Count; column++)
            {
                clipBoard.Append(controller.FormulationValues[row][column]);
                clipBoard.Append("\t");
            }

            clipBoard.Append(Environment.NewLine);
        }

        // A blank line separates the ingredient rows from the totals line that follows.
        clipBoard.Append(Environment.NewLine);

        for (int row = 0; row < controller.FormulationSums.Count; row++)
        {
            clipBoard.Append(controller.FormulationSums[row]);
            clipBoard.Append("\t");
        }

        clipBoard.Append(Environment.NewLine);

        colorimetricDataTable.Export(clipBoard);

        //Comparativa en condiciones
        SpectrumBO sourceSpectrum = ((SampleBO)controller.Target)?.OverWhiteSpectrum;
        SpectrumBO predictedSpectrum = controller.PredictedRecipe?.OverWhiteSpectrum;

        // The comparison is written only when both over-white spectra exist and hold at least one
        // entry, because the bandpass state is read from their first spectrum.
        if (sourceSpectrum != null && sourceSpectrum.Spectrum.Count > 0 &&
            predictedSpectrum != null && predictedSpectrum.Spectrum.Count > 0)
        {
            // Each side uses the default angle sequence of its own first sample row, but both use
            // the controller's current calculation condition, so the two sets of coordinates are
            // computed under the same condition.
            int angleSpectrumSequence = SampleBO.GetDefaultAngleSpectrumSequence(((SampleDS)controller.Target).Sample[0]);
            ColorCoordinateDS sourceColorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(sourceSpectrum,
                new SpectrumDescriptorImpl((SampleDS)controller.Target), controller.CurrentCoordCalcCondition,
                angleSpectrumSequence, sourceSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());

            angleSpectrumSequence = SampleBO.GetDefaultAngleSpectrumSequence(((SampleDS)controller.PredictedRecipe).Sample[0]);
            ColorCoordinateDS targetColorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(predictedSpectrum,
                new SpectrumDescriptorImpl(controller.PredictedRecipe), controller.CurrentCoordCalcCondition,
                angleSpectrumSequence, predictedSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());

            //Colorimetric coordinates
            ColorCoordinateDS.ColorCoordinateRow sourceColorCoordinateRow = sourceColorCoordinateDs.ColorCoordinate[0];
            ColorCoordinateDS.ColorCoordinateRow targetColorCoordinateRow = targetColorCoordinateDs.ColorCoordinate[0];

            // Each line holds a label, the Target value, the predicted value, and predicted minus
            // Target, all in F format with the culture's default decimal count. For example, with
            // two decimals, an X of 20.5 against 21 gives 20.50, 21.00 and 0.50.
            clipBoard.Append("X / ΔX\t" + sourceColorCoordinateRow.X.ToString("F") + "\t" +
                             targetColorCoordinateRow.X.ToString("F") + "\t" +
                             (targetColorCoordinateRow.X - sourceColorCoordinateRow.X).ToString("F") +
                             Environment.NewLine);

            clipBoard.Append("Y / ΔY\t" + sourceColorCoordinateRow.Y.ToString("F") + "\t" +
                             targetColorCoordinateRow.Y.ToString("F") + "\t" +
                             (targetColorCoordinateRow.Y - sourceColorCoordinateRow.Y).ToString("F") +
                             Environment.NewLine);

            clipBoard.Append("Z / ΔZ\t" + sourceColorCoordinateRow.Z.ToString("F") + "\t" +
                             targetColorCoordinateRow.Z.ToString("F") + "\t" +
                             (targetColorCoordinateRow.Z - sourceColorCoordinateRow.Z).ToString("F") +
                             Environment.NewLine);

            // Chromaticity differences use E3 instead of F, so a difference of 0.0012 appears as
            // 1.200E-003 rather than rounding to zero at two decimals.
            clipBoard.Append("x / Δx\t" + sourceColorCoordinateRow.x.ToString("F") + "\t" +
                             targetColorCoordinateRow.x.ToString("F") + "\t" +
                             (targetColorCoordinateRow.x - sourceColorCoordinateRow.x).ToString("E3") +
                             Environment.NewLine);

            clipBoard.Append("y / Δy\t" + sourceColorCoordinateRow.y.ToString("F") + "\t" +
                             targetColorCoordinateRow.y.ToString("F") + "\t" +
                             (targetColorCoordinateRow.y - sourceColorCoordinateRow.y).ToString("E3") +
                             Environment.NewLine);

            clipBoard.Append(Environment.NewLine);
        }

        // Each sample section is written only when its dataset exists and has at least one sample
        // row. The sections always follow the fixed order standard, target, physical sample,
        // predicted.
        if (controller.Standard != null && controller.Standard.Sample.Count > 0)
        {
            clipBoard.Append(CustomizedLiterals.Standard);
            clipBoard.Append(Environment.NewLine);
            clipBoard.Append(controller.Standard.ToClipboardString());
            clipBoard.Append(Environment.NewLine);
        }

        if (controller.Target != null && controller.Target.Sample.Count > 0)
        {
            clipBoard.Append(Literals.Instance.GetLiteral("TARGET"));
            clipBoard.Append(Environment.NewLine);
            clipBoard.Append(((SampleBO)controller.Target).ToClipboardString());
            clipBoard.Append(Environment.NewLine);
        }

        if (controller.PhysicalSample != null && controller.PhysicalSample.Sample.Count > 0)
        {
            clipBoard.Append(Literals.Instance.GetLiteral("PHYSYCAL SAMPLE"));
            clipBoard.Append(Environment.NewLine);
            clipBoard.Append(controller.PhysicalSample.ToClipboardString());
            clipBoard.Append(Environment.NewLine);
        }

        if (controller.PredictedRecipe != null && controller.PredictedRecipe.Sample.Count > 0)
        {
            clipBoard.Append(Literals.Instance.GetLiteral("PREDICTED"));
            clipBoard.Append(Environment.NewLine);
            clipBoard.Append(controller.PredictedRecipe.ToClipboardString());
            clipBoard.Append(Environment.NewLine);
        }

        if (deltaDataTables != null && deltaDataTables.Count > 0)
        {
            foreach (PrintTable printTable in deltaDataTables)
            {
                printTable.Export(clipBoard);
                clipBoard.Append(Environment.NewLine);
            }
        }
        // Passing true keeps the text on the clipboard after the application exits.
        Clipboard.SetDataObject(clipBoard.ToString(), true);
    }

    #endregion Methods
}
