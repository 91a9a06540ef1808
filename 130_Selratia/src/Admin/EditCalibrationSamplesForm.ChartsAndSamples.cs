/*
 * Fills two optical-data charts with absorption (K) and scattering (S) curves for the selected
 * ingredient, and handles the calibration sample grid: formulation and ink input type changes,
 * adding, deleting and saving samples, and setting up new rows. OnColorantSetChanged reads the
 * TaskController selections and the form's calibrationSamples and opticalData fields. For each
 * ingredient it derives K = (1 − omega)·tau and S = omega·tau, and their propagated standard
 * deviations through CalcStdevK and CalcStdevS. It pushes the same series to both charts while
 * their updates are suppressed, then rescales and redraws them. The grid handlers call
 * FinalizeGridEditing before touching the data and set calibrationSamplesHasChanges, which
 * SaveSamples clears once samples and colorant set are both saved.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Datasets.ColorantSetDSTableAdapters;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Services;
using Selratia.Services.Colorants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Validators;
using Selratia.Ui.Message.Windows;
using Selratia.Computation.Matching.Calculation;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Controls.UI;
using V1 = Selratia.Computation.SpectrumCalc.SpectrumHelper;
using Resx = Selratia.Localization.Abstractions.LiteralsResx;

namespace Selratia.Admin
{
    /// <summary>
    /// Edit Calibration Samples via a data grid
    /// </summary>
	public partial class EditCalibrationSamplesForm : PopupForm
	{
        /// <summary>
        /// Handle a change of the colorant set cache.
        /// </summary>
        /// <param name="isVolumetric">True if measurement of volumetric calibration
        /// samples or false if measurement of gravimetric calibration samples.</param>
        private void OnColorantSetChanged(bool isVolumetric)
        {
            Log?.Debug("ColorantSet changed.");

            // The colorant set's model column is prepared before any optical data row is read for
            // the charts below.
            TaskController.ColorantSet.AddAndSetModelColumn();

            SpectrumChart oDChart1 = opticalDataChartControl1.GetChart();
            SpectrumChart oDChart2 = opticalDataChartControl2.GetChart();

            string title = TaskController.SelectedIngredientRow.Name;
            // Both optical-data charts stay in suppressed-update mode while their series are
            // replaced one by one; the flags are reset near the end of the method, just before
            // UpdateView.
            oDChart1.supressUpdate = true;
            oDChart2.supressUpdate = true;

            // The predicted spectra go to the spectrum charts, not to the optical-data charts; if
            // no gravimetric fit exists, whatever predicted spectra those charts already hold are
            // left as they are.
            if (opticalData.CalibrationSampleFitGravimetric != null)
            {
                // Aktuelle Recipe-Spektren setzen
                SpectrumBO currentOverWhiteSamplesSpectrum = new();
                // The third argument is true here for the over-white prediction and false below
                // for the over-black one, and both use the first spectrum condition of the
                // calibration samples.
                currentOverWhiteSamplesSpectrum.SetSpectrum(opticalData.CalibrationSampleFitGravimetric, calibrationSamples.SpectrumConditions[0], true);

                SpectrumChart chart1 = spectrumChartControl1.GetChart();
                SpectrumChart chart2 = spectrumChartControl2.GetChart();
                chart1.OverWhiteSpectraPredicted = currentOverWhiteSamplesSpectrum;
                chart2.OverWhiteSpectraPredicted = currentOverWhiteSamplesSpectrum;
                // Without both backings the over-black prediction is set to null on both charts,
                // so a curve from an earlier colorant set is not left showing.
                if (HasOverBlackAndOverWhite())
                {
                    SpectrumBO currentOverBlackSamplesSpectrum = new();
                    currentOverBlackSamplesSpectrum.SetSpectrum(opticalData.CalibrationSampleFitGravimetric, calibrationSamples.SpectrumConditions[0], false);
                    chart1.OverBlackSpectraPredicted = currentOverBlackSamplesSpectrum;

                    chart2.OverBlackSpectraPredicted = currentOverBlackSamplesSpectrum;
                }
                else
                {
                    chart1.OverBlackSpectraPredicted = null;
                    chart2.OverBlackSpectraPredicted = null;
                }
            }

            IOpticalData opticalDataBinder;
            // The accessor is bound to the selected ingredient and spectrum condition, and yields
            // the binder's own optical data rows for the Na model and for the current engine model
            // further down.
            opticalDataBinder = ServiceLocator.ObjectFactory.Create<IOpticalData>();
            opticalDataBinder.Init(TaskController.SelectedIngredientRow, TaskController.SelectedSpectrumCondition);

            // The white and black fields are reset first, so they stay null unless the selected
            // ingredient is a binder and the matching ingredient slot is filled.
            opticalDataW = null;
            opticalDataB = null;
            ColorantSetDS.OpticalDataRow opticalDataWRow = null;
            ColorantSetDS.OpticalDataRow opticalDataBRow = null;
            ColorantSetDS.OpticalDataRow opticalDataWRowSp = null;
            ColorantSetDS.OpticalDataRow opticalDataBRowSp = null;
            // For a binder, ingredient slot 2 holds the white and slot 3 the black. Each gets two
            // rows: the Na model row, which feeds the "6" series, and the current-model row, which
            // feeds the "16" series. Each name found is appended to the chart title, giving for
            // example "Binder / White / Black".
            if (TaskController.SelectedIngredientRow.IngredientType == (int)IngredientType.Binder)
            {
                if (calibrationSamples.Ingredients[2] != null) // White
                {
                    opticalDataW = ServiceLocator.ObjectFactory.Create<IOpticalData>();
                    opticalDataW.Init(calibrationSamples.Ingredients[2], TaskController.SelectedSpectrumCondition);

                    opticalDataWRow = opticalDataW.GetOpticalDataRow(ScientificEngineModel.Na, isVolumetric);
                    opticalDataWRowSp = opticalDataW.GetOpticalDataRow(ScientificEngineModel, isVolumetric);

                    title += " / " + calibrationSamples.Ingredients[2].Name;
                }
                if (calibrationSamples.Ingredients[3] != null) // Black
                {
                    opticalDataB = ServiceLocator.ObjectFactory.Create<IOpticalData>();
                    opticalDataB.Init(calibrationSamples.Ingredients[3], TaskController.SelectedSpectrumCondition);

                    opticalDataBRow = opticalDataB.GetOpticalDataRow(ScientificEngineModel.Na, isVolumetric);
                    opticalDataBRowSp = opticalDataB.GetOpticalDataRow(ScientificEngineModel, isVolumetric);

                    title += " / " + calibrationSamples.Ingredients[3].Name;
                }
                opticalDataChartControl1.SetBinderMode(true);
                opticalDataChartControl2.SetBinderMode(true);
            }
            opticalDataChartControl1.SetTitle(title);
            opticalDataChartControl2.SetTitle(title);

            // Runs before any series is set for the new ingredient, on both charts.
            oDChart1.ClearOmegaTauKS();
            oDChart2.ClearOmegaTauKS();

            // The Na model row, if present, supplies the "6" series. The number of points in the
            // stored omega string decides the target format, and omega and tau are both converted
            // to it, so the two arrays and xData have matching lengths.
            ColorantSetDS.OpticalDataRow? ingRow = opticalDataBinder.GetOpticalDataRow(ScientificEngineModel.Na, isVolumetric);
            if (ingRow != null)
            {
                double[] omegaD = V1.SpectrumStringToArray(ingRow.Omega);
		        int tempFormat = FormatDecisionMaker.GetFormatForSe(omegaD.Length);
                omegaD = V1.ConvertSpectrumFormat(omegaD, tempFormat);
                double[] tauD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(ingRow.Tau), tempFormat);
                double[] xData = V1.GetXData(omegaD);
                double[] KTemp = new double[xData.Length];
                double[] STemp = new double[xData.Length];
                double[] kStdev = new double[xData.Length];
                double[] sStdev = new double[xData.Length];
                for (int i = 0; i < xData.Length; i++)
                {
                    // Worked example: omega 0.8 and tau 5 give K = 0.2·5 = 1.0 and S = 0.8·5 =
                    // 4.0, so K + S always equals tau.
                    KTemp[i] = (1.0 - omegaD[i]) * tauD[i];
                    STemp[i] = omegaD[i] * tauD[i];
                    // Standard deviation arrays are indexed 0 for the binder, 1 for white and 2
                    // for black. When the arrays for that slot are null, the freshly allocated
                    // stdev entries stay 0.
                    if (isVolumetric)
                    {
                        if (opticalData.StDevOmega6Volumetric[0] != null && opticalData.StDevTau6Volumetric[0] != null)
                        {
                            kStdev[i] = CalcStdevK(opticalData.StDevOmega6Volumetric[0][i], opticalData.StDevTau6Volumetric[0][i]);
                            sStdev[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega6Volumetric[0][i],
                                opticalData.StDevTau6Volumetric[0][i]);
                        }
                    }
                    else
                    {
                        if (opticalData.StDevOmega6Gravimetric[0] != null && opticalData.StDevTau6Gravimetric[0] != null)
                        {
                            kStdev[i] = CalcStdevK(opticalData.StDevOmega6Gravimetric[0][i], opticalData.StDevTau6Gravimetric[0][i]);
                            sStdev[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega6Gravimetric[0][i],
                                opticalData.StDevTau6Gravimetric[0][i]);
                        }
                    }
                }

                // Series index 0 is the binder's curve; the white and black curves below use
                // indices 1 and 2 on the same x axis.
                oDChart1.XData = xData;
                oDChart1.K6(KTemp, 0);
                oDChart1.S6(STemp, 0);
                oDChart1.StdevK6(kStdev, 0);
                oDChart1.StdevS6(sStdev, 0);
                oDChart1.Omega6(omegaD, 0);
                oDChart1.Tau6(tauD, 0);
                oDChart1.StdevOmega6(opticalData.StDevOmega6Gravimetric[0], 0);
                oDChart1.StdevTau6(opticalData.StDevTau6Gravimetric[0], 0);
             

                oDChart2.XData = xData;
                oDChart2.K6(KTemp, 0);
                oDChart2.S6(STemp, 0);
                oDChart2.StdevK6(kStdev, 0);
                oDChart2.StdevS6(sStdev, 0);
                oDChart2.Omega6(omegaD, 0);
                oDChart2.Tau6(tauD, 0);
                oDChart2.StdevOmega6(opticalData.StDevOmega6Gravimetric[0], 0);
                oDChart2.StdevTau6(opticalData.StDevTau6Gravimetric[0], 0);

                // White and black rows are converted to the binder's format, so they line up with
                // the binder's xData.
                if (opticalDataWRow != null) // White
                {
                    STemp = new double[xData.Length];
                    KTemp = new double[xData.Length];
                    omegaD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataWRow.Omega), tempFormat);
                    tauD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataWRow.Tau), tempFormat);
                    // The loop runs over the binder's xData length, so the converted white arrays
                    // must have at least that many points.
                    for (int i = 0; i < xData.Length; i++)
                    {
                        KTemp[i] = (1.0 - omegaD[i]) * tauD[i];
                        STemp[i] = omegaD[i] * tauD[i];
                        if (opticalData.StDevOmega6Gravimetric[1] != null && opticalData.StDevTau6Gravimetric[1] != null)
                        {
                            kStdev[i] = CalcStdevK(opticalData.StDevOmega6Gravimetric[1][i], opticalData.StDevTau6Gravimetric[1][i]);
                            sStdev[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega6Gravimetric[1][i],
                                opticalData.StDevTau6Gravimetric[1][i]);
                        }
                    }
                     
                    oDChart1.K6(KTemp, 1);
                    oDChart1.S6(STemp, 1);
                    oDChart1.StdevK6(kStdev, 1);
                    oDChart1.StdevS6(sStdev, 1);
                    oDChart1.Omega6(omegaD, 1);
                    oDChart1.Tau6(tauD, 1);
                    oDChart1.StdevOmega6(opticalData.StDevOmega6Gravimetric[1], 1);
                    oDChart1.StdevTau6(opticalData.StDevTau6Gravimetric[1], 1);

                    oDChart2.K6(KTemp, 1);
                    oDChart2.S6(STemp, 1);
                    oDChart2.StdevK6(kStdev, 1);
                    oDChart2.StdevS6(sStdev, 1);
                    oDChart2.Omega6(omegaD, 1);
                    oDChart2.Tau6(tauD, 1);
                    oDChart2.StdevOmega6(opticalData.StDevOmega6Gravimetric[1], 1);
                    oDChart2.StdevTau6(opticalData.StDevTau6Gravimetric[1], 1);
                }

                if (opticalDataBRow != null) // Black
                {
                    STemp = new double[xData.Length];
                    KTemp = new double[xData.Length];
                    omegaD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataBRow.Omega), tempFormat);
                    tauD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataBRow.Tau), tempFormat);
                    // Same calculation as for white, using standard deviation slot 2 and chart
                    // series index 2.
                    for (int i = 0; i < xData.Length; i++)
                    {
                        KTemp[i] = (1.0 - omegaD[i]) * tauD[i];
                        STemp[i] = omegaD[i] * tauD[i];
                        if (opticalData.StDevOmega6Gravimetric[2] != null && opticalData.StDevTau6Gravimetric[2] != null)
                        {
                            kStdev[i] = CalcStdevK(opticalData.StDevOmega6Gravimetric[2][i], opticalData.StDevTau6Gravimetric[2][i]);
                            sStdev[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega6Gravimetric[2][i],
                                opticalData.StDevTau6Gravimetric[2][i]);
                        }
                    }

                    oDChart1.K6(KTemp, 2);
                    oDChart1.S6(STemp, 2);
                    oDChart1.StdevK6(kStdev, 2);
                    oDChart1.StdevS6(sStdev, 2);
                    oDChart1.Omega6(omegaD, 2);
                    oDChart1.Tau6(tauD, 2);
                    oDChart1.StdevOmega6(opticalData.StDevOmega6Gravimetric[2], 2);
                    oDChart1.StdevTau6(opticalData.StDevTau6Gravimetric[2], 2);

                    oDChart2.K6(KTemp, 2);
                    oDChart2.S6(STemp, 2);
                    oDChart2.StdevK6(kStdev, 2);
                    oDChart2.StdevS6(sStdev, 2);
                    oDChart2.Omega6(omegaD, 2);
                    oDChart2.Tau6(tauD, 2);
                    oDChart2.StdevOmega6(opticalData.StDevOmega6Gravimetric[2], 2);
                    oDChart2.StdevTau6(opticalData.StDevTau6Gravimetric[2], 2);
                }
            }

            // A second pass fills the "16" series from the row of the currently selected engine
            // model. It is skipped when that model is Na, because the Na data has already been
            // drawn above.
            ingRow = opticalDataBinder.GetOpticalDataRow(ScientificEngineModel, isVolumetric);
            if (ScientificEngineModel != ScientificEngineModel.Na && ingRow != null)
            {
                double[] omegaD = V1.SpectrumStringToArray(ingRow.Omega);
		        int tempFormat = FormatDecisionMaker.GetFormatForSe(omegaD.Length);
                omegaD = V1.ConvertSpectrumFormat(omegaD, tempFormat);
                double[] tauD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(ingRow.Tau), tempFormat);
                double[] xData = V1.GetXData(omegaD);
                double[] KTemp = new double[xData.Length];
                double[] STemp = new double[xData.Length];
                double[] kStdevSp = new double[xData.Length];
                double[] sStdevSp = new double[xData.Length];
                // A null Param1 column is read as an empty string, and whatever array that parses
                // to is passed to SetParam with index 1.
                double[] pParam1 = V1.SpectrumStringToArray(ingRow.IsParam1Null() ? "" : ingRow.Param1);
                for (int i = 0; i < xData.Length; i++)
                {
                    KTemp[i] = (1.0 - omegaD[i]) * tauD[i];
                    STemp[i] = omegaD[i] * tauD[i];
                    // The "16" series take their standard deviations from the 16-gravimetric
                    // arrays, with slot 0 for the binder, in both volumetric and gravimetric mode.
                    if (opticalData.StDevOmega16Gravimetric[0] != null && opticalData.StDevTau16Gravimetric[0] != null)
                    {
                        kStdevSp[i] = CalcStdevK(opticalData.StDevOmega16Gravimetric[0][i], opticalData.StDevTau16Gravimetric[0][i]);
                        sStdevSp[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega16Gravimetric[0][i],
                                opticalData.StDevTau16Gravimetric[0][i]);
                    }
                }

                // This replaces the xData set in the Na pass with the xData derived from the
                // current model's omega.
                oDChart1.XData = xData;
                oDChart1.K16(KTemp, 0);
                oDChart1.S16(STemp, 0);
                oDChart1.SetParam(pParam1, 1);
                oDChart1.StdevK16(kStdevSp, 0);
                oDChart1.StdevS16(sStdevSp, 0);
                oDChart1.Omega16(omegaD, 0);
                oDChart1.Tau16(tauD, 0);
                oDChart1.StdevOmega16(opticalData.StDevOmega16Gravimetric[0], 0);
                oDChart1.StdevTau16(opticalData.StDevTau16Gravimetric[0], 0);

                oDChart2.XData = xData;
                oDChart2.K16(KTemp, 0);
                oDChart2.S16(STemp, 0);
                oDChart2.SetParam(pParam1, 1);
                oDChart2.StdevK16(kStdevSp, 0);
                oDChart2.StdevS16(sStdevSp, 0);
                oDChart2.Omega16(omegaD, 0);
                oDChart2.Tau16(tauD, 0);
                oDChart2.StdevOmega16(opticalData.StDevOmega16Gravimetric[0], 0);
                oDChart2.StdevTau16(opticalData.StDevTau16Gravimetric[0], 0);

                // The white and black current-model rows are converted to the binder's format
                // chosen in this pass, so they fit its xData.
                if (opticalDataWRowSp != null) // White
                {
                    STemp = new double[xData.Length];
                    KTemp = new double[xData.Length];
                    omegaD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataWRowSp.Omega), tempFormat);
                    tauD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataWRowSp.Tau), tempFormat);
                    for (int i = 0; i < xData.Length; i++)
                    {
                        KTemp[i] = (1.0 - omegaD[i]) * tauD[i];
                        STemp[i] = omegaD[i] * tauD[i];
                        if (opticalData.StDevOmega16Gravimetric[1] != null && opticalData.StDevTau16Gravimetric[1] != null)
                        {
                            kStdevSp[i] = CalcStdevK(opticalData.StDevOmega16Gravimetric[1][i], opticalData.StDevTau16Gravimetric[1][i]);
                            sStdevSp[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega16Gravimetric[1][i],
                                opticalData.StDevTau16Gravimetric[1][i]);
                        }
                    }

                    oDChart1.K16(KTemp, 1);
                    oDChart1.S16(STemp, 1);
                    oDChart1.StdevK16(kStdevSp, 1);
                    oDChart1.StdevS16(sStdevSp, 1);
                    oDChart1.Omega16(omegaD, 1);
                    oDChart1.Tau16(tauD, 1);
                    oDChart1.StdevOmega16(opticalData.StDevOmega16Gravimetric[1], 1);
                    oDChart1.StdevTau16(opticalData.StDevTau16Gravimetric[1], 1);

                    oDChart2.K16(KTemp, 1);
                    oDChart2.S16(STemp, 1);
                    oDChart2.StdevK16(kStdevSp, 1);
                    oDChart2.StdevS16(sStdevSp, 1);
                    oDChart2.Omega16(omegaD, 1);
                    oDChart2.Tau16(tauD, 1);
                    oDChart2.StdevOmega16(opticalData.StDevOmega16Gravimetric[1], 1);
                    oDChart2.StdevTau16(opticalData.StDevTau16Gravimetric[1], 1);
                }

                if (opticalDataBRowSp != null) // Black
                {
                    STemp = new double[xData.Length];
                    KTemp = new double[xData.Length];
                    omegaD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataBRowSp.Omega), tempFormat);
                    tauD = V1.ConvertSpectrumFormat(V1.SpectrumStringToArray(opticalDataBRowSp.Tau), tempFormat);
                    for (int i = 0; i < xData.Length; i++)
                    {
                        KTemp[i] = (1.0 - omegaD[i]) * tauD[i];
                        STemp[i] = omegaD[i] * tauD[i];
                        if (opticalData.StDevOmega16Gravimetric[2] != null && opticalData.StDevTau16Gravimetric[2] != null)
                        {
                            kStdevSp[i] = CalcStdevK(opticalData.StDevOmega16Gravimetric[2][i], opticalData.StDevTau16Gravimetric[2][i]);
                            sStdevSp[i] = CalcStdevS(STemp[i], omegaD[i], tauD[i], opticalData.StDevOmega16Gravimetric[2][i],
                                opticalData.StDevTau16Gravimetric[2][i]);
                        }
                    }

                    oDChart1.K16(KTemp, 2);
                    oDChart1.S16(STemp, 2);
                    oDChart1.StdevK16(kStdevSp, 2);
                    oDChart1.StdevS16(sStdevSp, 2);
                    oDChart1.Omega16(omegaD, 2);
                    oDChart1.Tau16(tauD, 2);
                    oDChart1.StdevOmega16(opticalData.StDevOmega16Gravimetric[2], 2);
                    oDChart1.StdevTau16(opticalData.StDevTau16Gravimetric[2], 2);

                    oDChart2.K16(KTemp, 2);
                    oDChart2.S16(STemp, 2);
                    oDChart2.StdevK16(kStdevSp, 2);
                    oDChart2.StdevS16(sStdevSp, 2);
                    oDChart2.Omega16(omegaD, 2);
                    oDChart2.Tau16(tauD, 2);
                    oDChart2.StdevOmega16(opticalData.StDevOmega16Gravimetric[2], 2);
                    oDChart2.StdevTau16(opticalData.StDevTau16Gravimetric[2], 2);
                }
            }
            // The model is handed to the charts before AutoScale, and the suppress flags are
            // cleared only after both charts are rescaled. That way, UpdateView draws the full set
            // of series once.
            opticalDataChartControl1.Chart.ScientificEngineModel = ScientificEngineModel;
            opticalDataChartControl1.Chart.AutoScale();

            opticalDataChartControl2.Chart.ScientificEngineModel = ScientificEngineModel;
            opticalDataChartControl2.Chart.AutoScale();
            oDChart1.supressUpdate = false;
            oDChart2.supressUpdate = false;

            opticalDataChartControl1.UpdateView();
            opticalDataChartControl2.UpdateView();
            // The density check runs last, after both charts are redrawn.
            CheckDensityOfIngredients();
        }

        /// <summary>
        /// Propagates relative errors for the product S = omega·tau: σS = S·sqrt((σω/ω)² +
        /// (στ/τ)²). For example, S 4, omega 0.8 with σ 0.08 and tau 5 with σ 0.5 give relative
        /// errors 0.1 and 0.1, so σS = 4·0.1414 ≈ 0.566.
        /// </summary>
        private static double CalcStdevS(double s, double omega, double tau, double stdevOmega, double stdevTau)
        {
            // When omega or tau is within 1e-7 of zero, 0 is returned so the divisions below never
            // run on a near-zero value.
            if (Math.Abs(omega) < 0.0000001 || Math.Abs(tau) < 0.0000001)
            {
                return 0.0;
            }

            stdevOmega /= omega;
            stdevTau /= tau;

            return s * Math.Sqrt((stdevOmega * stdevOmega) + (stdevTau * stdevTau));
        }

        /// <summary>
        /// Combines the two absolute deviations as a root sum of squares, with no weighting by
        /// omega or tau. For example, 0.08 and 0.5 give sqrt(0.0064 + 0.25) ≈ 0.506.
        /// </summary>
        private static double CalcStdevK(double stdevOmega, double stdevTau)
        {
            return Math.Sqrt((stdevOmega * stdevOmega) + (stdevTau * stdevTau));
        }

        private void OnBackingChanged(object sender, EventArgs e)
        {
            // Refreshes the backing names held in the calibration samples from the current
            // backings table, for the selected spectrum condition.
            TaskController.CalibrationSamples.AddBackingNames(TaskController.Backings, TaskController.SelectedSpectrumCondition);
        }
 
        private void OnSelectedBackingChanged(object sender, EventArgs e)
        {
            // With no backing selected, only the label text changes and the backings table is left
            // untouched.
            if (TaskController.SelectedBacking == null)
            {
                textSubstrateForMeasurement.Text = Resx.NO_SUBSTRATE_SELECTED;

                return;
            }

            textSubstrateForMeasurement.Text = TaskController.SelectedBacking.Sample[0].Name;

            // Any row with the same Sample_OID is deleted and committed first, so the table no
            // longer holds it when the selected backing's rows are merged in. AcceptChanges
            // applies to the whole Backings dataset, so every other pending change in it is
            // committed as well.
            SampleDS.SampleRow? backingInOldDataSet = TaskController.Backings.Sample.FindBySample_OID(TaskController.SelectedBacking.Sample[0].Sample_OID);
            if (backingInOldDataSet != null)
            {
                backingInOldDataSet.Delete();
                TaskController.Backings.AcceptChanges();
            }

            TaskController.Backings.Merge(TaskController.SelectedBacking);
        }

        #region GridViewRecipes Events
        private void gridViewRecipes_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
        }

        private void cboxFormulationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means nothing is selected. If a pending grid edit cannot be
            // finalized, the type change is ignored.
            if (cboxFormulationType.SelectedIndex < 0) return;
            if (!FinalizeGridEditing()) return;
            
            // If the edit value is not a FormulationType, or its Unit is null, the default
            // formulation type is used.
            FORMULATION_TYPE type = ((cboxFormulationType.EditValue as FormulationType)?.Unit ?? FormulationTypeSafe.Default().TypeEnum);
            TaskController.ColorantSet.FormulationType = type;
            
            // Sample rows are rebuilt from the solid recipes after the colorant set's formulation
            // type has been updated.
            calibrationSamples.SolidRecipesToSampleRows();
            
            // In reflectance mode the binder column is locked; new rows get 100 written into it in
            // gridViewRecipes_InitNewRow instead.
            if (type == FORMULATION_TYPE.FT_REFLECTANCE)
            {
                colBinder.OptionsColumn.ReadOnly = true;
                colBinder.OptionsColumn.AllowEdit = false;
                colBinder.OptionsColumn.AllowFocus = false;
            }
            else
            {
                colBinder.OptionsColumn.ReadOnly = false;
                colBinder.OptionsColumn.AllowEdit = true;
                colBinder.OptionsColumn.AllowFocus = true;
            }
            
            calibrationSamplesHasChanges = true;
        }

        private void cboxInkDisplayType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // An edit value that is not an InkCalibrationSampleInputType is logged and ignored,
            // and the colorant set is left unchanged.
            InkCalibrationSampleInputType? input = selectionBoxInkInputType.EditValue as InkCalibrationSampleInputType;
            if (input == null)
            {
                Log?.ErrorFormat("Could not find type for edit value '{0}'.", selectionBoxInkInputType.EditValue);
                return;
            }
            
            // Control visibility depending on having a viscosity or not
            if (!TaskController.ColorantSet.GetHasViscosity())
                colViscosity.VisibleIndex = -1;

            // Notify the task controller.
            TaskController.ColorantSet.ColorantSet[0].InkInputType = (int)input.TypeEnum;
            
            // The input type is already stored in the colorant set row at this point. During
            // initialization only the ingredients-changed handling is skipped.
            if(inInit) 
                return;
            
            OnIngredientsChanged(this, e);
        }

        private void cboxInkDisplayType_EditValueChanging(object? sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // A null or empty old value means the first value is being assigned, so no
            // confirmation is asked for.
            if (e.OldValue == null ||
                e.OldValue.ToString()?.Length == 0)
                return;

            // A change is asked about only when samples exist, and it is cancelled for any answer
            // other than Yes.
            if (calibrationSamples.Sample.Count > 0)
            {
                var answer = MessageBoxHelper.Instance.YesNoQuestion(Resx.DoYouReallyWantToChangeTheInputType);
                e.Cancel = answer != DialogResult.Yes;
            }
        }

        private void btnEditNew_ItemClick(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!FinalizeGridEditing()) return;
            Cursor = Cursors.WaitCursor;

            // AddNewRow raises gridViewRecipes_InitNewRow, which fills defaults and the new
            // Sample_OID before the name editor is opened.
            gridViewRecipes.AddNewRow();
            gridViewRecipes.FocusedColumn = colName;
            gridViewRecipes.ShowEditor();

            // Focus is moved to the row handle equal to the table's row count, and the sample set
            // is marked as changed.
            gridViewRecipes.FocusedRowHandle = calibrationSamplesTable.Count;

            calibrationSamplesHasChanges = true;

            Cursor = Cursors.Default;
        }

        private void btnAddIngredient_ItemClick(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!FinalizeGridEditing()) return;
            // A pending grid edit must be finalized before the task controller is asked to add an
            // ingredient.
            TaskController.ToAddIngredient();
        }

        private void btnEditDelete_ItemClick(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            DeleteSample();
            Cursor = Cursors.Default;
        }

        private void DeleteSample()
        {
            if (!FinalizeGridEditing())
                return;

            // Nothing is deleted, and the user is told to select samples, when no row is selected;
            // the strings passed here are message keys.
            int[] selectedRowIndices = gridViewRecipes.GetSelectedRows();
            if (selectedRowIndices.Length == 0)
            {
                MessageBoxHelper.Instance.Information("SELECT_SAMPLES_TO_DELETE");
                return;
            }

            if (MessageBoxHelper.Instance.YesNoQuestion("DELETING_SAMPLES_ARE_YOU_SURE") != DialogResult.Yes)
                return;
            
            // Selected rows are walked from last to first, so removing a sample does not shift the
            // handles still waiting to be read. Handles that do not map to a SampleRow are
            // skipped.
            for (int i = selectedRowIndices.Length - 1; i >= 0; i--)
            {
                var selectedRowIndex = selectedRowIndices[i];
                if (gridViewRecipes.GetDataRow(selectedRowIndex) is not SampleDS.SampleRow sample) 
                    continue;

                calibrationSamples.RemoveSample_BySample_OID(sample.Sample_OID);
            }

            calibrationSamplesHasChanges = true;
            
            // Assigning the property to itself runs its setter again with the changed sample set.
            TaskController.CalibrationSamples = TaskController.CalibrationSamples;
        }

        private void btnSelectAll_ItemClick(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            gridViewRecipes.SelectAll();
        }

        private void btnDeselectAll_ItemClick(object? sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            gridViewRecipes.ClearSelection();
        }

        private void SaveSamples()
        {
            // A pending grid edit must be finalized before saving; if it cannot be, nothing is
            // saved.
            if (!FinalizeGridEditing()) return;
            
            Cursor = Cursors.WaitCursor;
            
            // Samples are saved first. The first colorant set row then gets the current
            // formulation type as its default and a UTC modification time before the colorant set
            // is saved.
            TaskController.SaveCalibrationSamples();

            ColorantSetDS.ColorantSetRow row = TaskController.ColorantSet.ColorantSet[0];

            row.DefaultFormulationType = (int)TaskController.ColorantSet.FormulationType;
            row.ModificationDate = DateTime.UtcNow;

            TaskController.SaveColorantSet();
            
            // The change flag is cleared only after both saves have returned.
            calibrationSamplesHasChanges = false;
            Cursor = Cursors.Default;
        }
        #endregion GridViewRecipes Events

        /// <summary>
        /// Initializes rows of a data grid when adding new data.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private void gridViewRecipes_InitNewRow(object sender,
            InitNewRowEventArgs e)
        {
            // The handle is kept in a field so later grid handling can find the row being added.
            newRowHandle = e.RowHandle;

            // Thickness as selected by the user:
            double thickness = 1.0;
            // The thickness defaults to 1.0 in the current unit. A stored default thickness is in
            // millimetres and is converted to the selected unit, so 2 mm shown in micrometres
            // would become 2000.
            ColorantSetDS.ColorantSetRow row = TaskController.ColorantSet.ColorantSet[0];
            if (!row.IsDefaultThicknessNull())
            {
                thickness = ThicknessUnit.ThicknessFromMillimeter(row.DefaultThickness, thicknessUnit);
            }

            if (TaskController.ColorantSet.FormulationType is FORMULATION_TYPE.FT_REFLECTANCE)
            {
                gridViewRecipes.SetRowCellValue(newRowHandle, colBinder, 100);
            }

            // Cell defaults are written through the view before the data row check, so the new row
            // shows them even if it turns out not to be a SampleRow.
            gridViewRecipes.SetRowCellValue(newRowHandle, colSelected, false);
            gridViewRecipes.SetRowCellValue(newRowHandle, colThickness, thickness);
            if (gridViewRecipes.GetDataRow(e.RowHandle) is not SampleDS.SampleRow sample)
            {
                Log?.Error("Current row was not a SampleRow!");
                return;
            }

            // Each new sample gets a sequential GUID, the calibration sample type, a UTC creation
            // date and a contact flag of 1 or 0 taken from the colorant set.
            sample.Sample_OID = SequentialGuidCreator.NewGuid();
            sample.SampleType = (int)SAMPLE_TYPE.Calibration; // Set type to CalibrationRecipe

            sample.CreationDate = DateTime.UtcNow;
            sample.Contact = (row.HasOpticalContact() ? 1 : 0);

            // With a backing selected, the sample is linked to the first sample row of that
            // backing; without one, the field is left unset.
            if (TaskController.SelectedBacking != null)
                sample.Backing_Sample_OID = TaskController.SelectedBacking.Sample[0].Sample_OID;

            gridViewRecipes.SelectRow(newRowHandle);
            // The new row is selected, and the current handle is set to the last visible row
            // index.
            currentRowHandle = gridViewRecipes.RowCount - 1;
        }
    }
}
