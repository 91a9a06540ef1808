/*
 * Computes optical data (omega, tau, and either a concentration-correction or a refractive-index
 * spectrum) for one selected ingredient under one selected spectrum condition, and stores standard
 * deviations and calibration-sample fits for display. Init stores the ingredient and spectrum
 * condition, sizes the standard-deviation arrays and indexes the ingredient's compatible optical
 * data rows by model into a gravimetric and a volumetric dictionary. HasData, GetOpticalDataRow
 * and the other query methods read those dictionaries, so Init must run before them.
 * CalcOpticalDataVolumetricAndGravimetric runs the gravimetric case and, when permission, mode and
 * the other ingredients' data allow it, also the volumetric case. Each case builds sample,
 * substrate, light and pigment DTOs, calls the calculation engine, writes the results into the
 * colorant set dataset, re-indexes the rows, fills the deviations and then predicts every
 * calibration sample to produce the fit arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using SpectrumMeasurementService = Selratia.BusinessObject.SpectrumMeasurementService;
using Selratia.Computation.Matching;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Specify.Domain;
using Selratia.Specify.Infrastructure;
using log4net;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.C15.Biz.ColorantSet;

/// <summary>
/// Each instance serves one ingredient and spectrum condition set by Init. The dictionaries and fit
/// arrays are replaced as calculations run, so values read before a calculation may differ from
/// those read after it.
/// </summary>
public class OpticalData : Selratia.BusinessLayer.I_BL_DALTELIX_API.IOpticalData
{
    /// <summary>
    /// Extra boolean column that RememberSelectedSamples adds to the calibration sample table,
    /// holding a copy of each row's SelectedCalibration taken before a calculation.
    /// </summary>
    private const string RememberSelectedCalibrationColumnName = "RememberedSelectedCalibration";

    private static readonly ILog Log = LogManager.GetLogger(typeof(OpticalData));

    /// <summary>
    /// Services are resolved once per type from the service locator when the class is first used.
    /// The last two use ?., so they stay null when ObjectFactory is null at that time. The other
    /// services are created without that check.
    /// </summary>
    private static readonly IVolumetricGravimetricService VolumetricGravimetricService =
        ServiceLocator.ObjectFactory.Create<IVolumetricGravimetricService>();

    private static readonly IInkFormulationService InkFormulationService =
        ServiceLocator.ObjectFactory.Create<IInkFormulationService>();

    private static readonly IFormulationService FormulationService =
        ServiceLocator.ObjectFactory.Create<IFormulationService>();

    private static readonly IFormulationParametersFactory FormulationParametersFactory =
        ServiceLocator.ObjectFactory.Create<IFormulationParametersFactory>();

    private static readonly ISelratiaCalc Calc = ServiceLocator.ObjectFactory.Create<ISelratiaCalc>();

    private static readonly IInstrumentTypeService InstrumentTypeService =
        ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

    private static readonly DsMatchingIngredientSetFactory DsMatchingIngredientSetFactory =
        ServiceLocator.ObjectFactory?.Create<DsMatchingIngredientSetFactory>();
        
    /// <summary>
    /// The outer index is a pigment slot (0 to 2). Init sizes each inner array to ValuesCount. The
    /// "6" arrays receive SixSigma results and the "16" arrays receive every other model, kept
    /// separately for the gravimetric and volumetric cases.
    /// </summary>
    private readonly double[][] stDevOmega6Gravimetric = new double[3][];
    private readonly double[][] stDevOmega16Gravimetric = new double[3][];
    private readonly double[][] stDevTau6Gravimetric = new double[3][];
    private readonly double[][] stDevTau16Gravimetric = new double[3][];
    private readonly double[][] stDevOmega6Volumetric = new double[3][];
    private readonly double[][] stDevOmega16Volumetric = new double[3][];
    private readonly double[][] stDevTau6Volumetric = new double[3][];
    private readonly double[][] stDevTau16Volumetric = new double[3][];


    /// <summary>
    /// Maps each model to the ingredient's optical data row for the selected spectrum condition.
    /// UpdateOpticalData rebuilds both maps, and only rows whose spectrum condition is compatible
    /// are kept.
    /// </summary>
    private IDictionary<ScientificEngineModel, ColorantSetDS.OpticalDataRow> storeGravimetric;
    private IDictionary<ScientificEngineModel, ColorantSetDS.OpticalDataRow> storeVolumetric;

    private ColorantSetDS.IngredientRow selectedIngredient;
    private SpectrumConditionsDS.SpectrumConditionsRow selectedSpectrumCondition;
    /// <summary>
    /// Dataset that owns selectedIngredient. New optical data rows and a missing spectrum condition
    /// row are added to it by FillOpticalData.
    /// </summary>
    private ColorantSetBO colorantSetBo;
    /// <summary>
    /// Null until a calculation for that case returns a result. They are set from the engine
    /// diagnostics first and then overwritten by the prediction results.
    /// </summary>
    private CalibrationSampleFitDto[] calibrationSampleFitsGravimetric;
    private CalibrationSampleFitDto[] calibrationSampleFitsVolumetric;

    /// <summary>
    /// Must be called before any other member. The cast at the third step requires the ingredient
    /// row's table to belong to a ColorantSetBO, and it throws otherwise.
    /// </summary>
    public void Init(ColorantSetDS.IngredientRow ingredientRowNew,
        SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRowNew)
    {
        selectedIngredient = ingredientRowNew;
        selectedSpectrumCondition = spectrumConditionsRowNew;
        colorantSetBo = (ColorantSetBO)selectedIngredient.Table.DataSet;

        // Allocates three zero-filled slots per array, each ValuesCount long. For example,
        // ValuesCount 31 gives three 31-element arrays per field. Calling Init again replaces the
        // inner arrays, so earlier deviations are lost.
        for (var i = 0; i < 3; i++)
        {
            stDevOmega6Gravimetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevTau6Gravimetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevOmega16Gravimetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevTau16Gravimetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevOmega6Volumetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevTau6Volumetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevOmega16Volumetric[i] = new double[selectedSpectrumCondition.ValuesCount];
            stDevTau16Volumetric[i] = new double[selectedSpectrumCondition.ValuesCount];
        }

        // Builds the model dictionaries that HasData and GetOpticalDataRow depend on.
        UpdateOpticalData();
    }

    /// <summary>
    /// The properties return the arrays themselves, so callers holding them see later writes made
    /// by FillStandardDeviations.
    /// </summary>
    public double[][] StDevOmega6Gravimetric => stDevOmega6Gravimetric;

    public double[][] StDevOmega16Gravimetric => stDevOmega16Gravimetric;

    public double[][] StDevTau6Gravimetric => stDevTau6Gravimetric;

    public double[][] StDevTau16Gravimetric => stDevTau16Gravimetric;

    public double[][] StDevOmega6Volumetric
    {
        [DebuggerStepThrough] get => stDevOmega6Volumetric;
    }

    public double[][] StDevOmega16Volumetric
    {
        [DebuggerStepThrough] get => stDevOmega16Volumetric;
    }

    public double[][] StDevTau6Volumetric
    {
        [DebuggerStepThrough] get => stDevTau6Volumetric;
    }

    public double[][] StDevTau16Volumetric
    {
        [DebuggerStepThrough] get => stDevTau16Volumetric;
    }

    /// <summary>
    /// Stays null until CalcOpticalData has completed for the gravimetric or volumetric case
    /// respectively.
    /// </summary>
    public CalibrationSampleFitDto[] CalibrationSampleFitGravimetric => calibrationSampleFitsGravimetric;

    public CalibrationSampleFitDto[] CalibrationSampleFitVolumetric => calibrationSampleFitsVolumetric;

    /// <summary>
    /// Rebuilds both dictionaries from scratch. It runs from Init and again after FillOpticalData
    /// has added or updated rows, so new results become visible to HasData.
    /// </summary>
    private void UpdateOpticalData()
    {
        var opticalDataRows = selectedIngredient.GetOpticalDataRows();

        storeGravimetric = new Dictionary<ScientificEngineModel, ColorantSetDS.OpticalDataRow>();
        storeVolumetric = new Dictionary<ScientificEngineModel, ColorantSetDS.OpticalDataRow>();

        foreach (var opticalDataRow in opticalDataRows)
        {
            // A row with no Model gets the value from GetNewBitVector for SixSigma, and the
            // dataset row itself is changed.
            if (opticalDataRow.IsModelNull())
            {
                opticalDataRow.Model = VolumetricCalculation.GetNewBitVector(ScientificEngineModel.SixSigma, false);
            }

            var spectrumConditionsRow = opticalDataRow.SpectrumConditionsRow;

            // Rows without a linked spectrum condition cannot be compared and are left out.
            if (spectrumConditionsRow is null)
            {
                continue;
            }

            // Compatibility uses the warning level from ColibriStatus, so the same rows may be
            // kept or dropped depending on that setting.
            if (!BusinessLayerHelper.IsSpectrumConditionCompatible(
                    BusinessLayerHelper.ToSpectrumConditionsRow(spectrumConditionsRow),
                    selectedSpectrumCondition,
                    ColibriStatus.GetCompatibleWarningLevel(),
                    InstrumentTypeService))
            {
                continue;
            }

            // If several rows share a model and case, the later row in the enumeration overwrites
            // the earlier one.
            if (opticalDataRow.Volumetric)
            {
                storeVolumetric[opticalDataRow.ScientificEngineModel] = opticalDataRow;
            } else
            {
                storeGravimetric[opticalDataRow.ScientificEngineModel] = opticalDataRow;
            }
        }
    }

    /// <summary>
    /// Throws NullReferenceException if Init has not run, because the dictionaries are still null.
    /// </summary>
    public bool HasData(ScientificEngineModel scientificEngineModel, bool volumetric)
    {
        if (!volumetric)
        {
            return storeGravimetric.ContainsKey(scientificEngineModel);
        }

        return storeVolumetric.ContainsKey(scientificEngineModel);
    }

    /// <summary>
    /// Returns true when any model other than SixSigma has data for the case.
    /// </summary>
    public bool HasMultiFluxData(bool volumetric)
    {
        return HasData(ScientificEngineModel.FourSigma, volumetric) ||
               HasData(ScientificEngineModel.SixteenSigma, volumetric) ||
               HasData(ScientificEngineModel.Monte, volumetric);
    }

    /// <summary>
    /// Returns null when the model has no compatible row for the requested case.
    /// </summary>
    public ColorantSetDS.OpticalDataRow GetOpticalDataRow(ScientificEngineModel scientificEngineModel,
        bool volumetric)
    {
        if (volumetric)
        {
            if (storeVolumetric.TryGetValue(scientificEngineModel, out var rowVol))
            {
                return rowVol;
            }
        } else
        {
            if (storeGravimetric.TryGetValue(scientificEngineModel, out var rowGra))
            {
                return rowGra;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts gravimetric models only, and volumetric rows are not included.
    /// </summary>
    public int Count => storeGravimetric.Count;

    /// <summary>
    /// Checks the models from highest to lowest and returns the first one with data. It returns
    /// SixSigma even when no data exists at all.
    /// </summary>
    public ScientificEngineModel GetHighestPossibleModel(bool volumetric)
    {
        var modelOrder = new[]
        {
            ScientificEngineModel.Monte,
            ScientificEngineModel.SixteenSigma,
            ScientificEngineModel.FourSigma,
            ScientificEngineModel.SixSigma
        };

        foreach (var model in modelOrder)
        {
            if (HasData(model, volumetric))
            {
                return model;
            }
        }

        return ScientificEngineModel.SixSigma;
    }

    /// <summary>
    /// Returns true when SixSigma data is missing, or when a non-SixSigma model is requested and
    /// missing. Otherwise it reads Br from the gravimetric row of the model and returns true if any
    /// value differs from the first by more than 1e-7. For example, [1.5, 1.5, 1.5] gives false,
    /// and [1.5, 1.52] gives true. Zero or one value gives false.
    /// </summary>
    public bool IsOpticalDataWithDefaultRefractiveIndex(
        ScientificEngineModel theScientificEngineModel, bool volumetric)
    {
        if (!HasData(ScientificEngineModel.SixSigma, volumetric))
        {
            return true;
        }

        if (theScientificEngineModel != ScientificEngineModel.SixSigma &&
            !HasData(theScientificEngineModel, volumetric))
        {
            return true;
        }

        var refractiveIndex = SpectrumHelper.SpectrumStringToArray(
            GetOpticalDataRow(theScientificEngineModel, false).Br);
        for (var i = 1; i < refractiveIndex.Length; i++)
        {
            if (Math.Abs(refractiveIndex[i] - refractiveIndex[0]) > 1e-7)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compares element by element with the default binder table of the same length, using a 1e-7
    /// tolerance. An empty array returns true.
    /// </summary>
    public bool IsRefractiveIndexDefaultValues(double[] refractiveIndex)
    {
        var defaultRefractiveIndex = DefaultRefractiveIndexOfBinder.Value(refractiveIndex.Length);
        for (var i = 0; i < refractiveIndex.Length; i++)
        {
            if (Math.Abs(defaultRefractiveIndex[i] - refractiveIndex[i]) > 1e-7)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A binder needs nothing else and returns true. For other ingredients, every non-null
    /// ingredient other than the selected one must already have optical data for this model and
    /// case. Null slots are skipped. This gates the volumetric run.
    /// </summary>
    public bool CheckOpticalDataOfUsedIngredients(CalibrationSampleBO calibrationSamples,
        ScientificEngineModel scientificEngineModel, bool volumetric)
    {
        if (selectedIngredient.IsBinder())
        {
            return true;
        }

        foreach (var ingredient in calibrationSamples.Ingredients)
        {
            // ReSharper disable once PossibleNullReferenceException
            if (ingredient is not { } ||
                ingredient.Ingredient_OID == selectedIngredient.Ingredient_OID)
            {
                continue;
            }

            if (calibrationSamples.GetOpticalData(ingredient, scientificEngineModel, volumetric) is not { })
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The gravimetric case always runs first. The volumetric message is appended only when it is
    /// non-empty and differs from the gravimetric one. For example, "A" and "B" give "A / B", while
    /// "A" and "A" give "A".
    /// </summary>
    public string CalcOpticalDataVolumetricAndGravimetric(CalibrationSampleBO calibrationSamples,
        SampleBO backingBo, OpticalDataUserInput userInput,
        OPTICAL_DATA_MODE opticalDataMode, ScientificEngineModel scientificEngineModel,
        OptDatGraVolMode optDatMode)
    {
        // For ink colorant sets, solids are recomputed from the formulation concentrations before
        // either case runs, so the recipes used below reflect them.
        if (calibrationSamples.ColorantSet.IsInks)
        {
            CalculateSolidsFromFormulationConcentrationForPrintingIndustry(calibrationSamples);
        }

        var message = CalcOpticalData(calibrationSamples, backingBo, userInput, opticalDataMode,
            scientificEngineModel, false);
        // Requires all three conditions together: the volumetric permission of the current
        // principal, the volumetric mode flag, and optical data for the other ingredients in the
        // volumetric case.
        if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission
                .VolumetricCalculationAllowed) &&
            optDatMode.VolumetricEnabled && CheckOpticalDataOfUsedIngredients(
                calibrationSamples, scientificEngineModel, true))
        {
            var volumetricMessage = CalcOpticalData(calibrationSamples, backingBo, userInput, opticalDataMode,
                scientificEngineModel, true);
            if (!string.IsNullOrEmpty(volumetricMessage) && message != volumetricMessage)
            {
                message += " / " + volumetricMessage;
            }
        }

        return message;
    }

    /// <summary>
    /// Uses the first colorant set row for the formulation, parameters and input type. For each
    /// non-deleted sample, it fixes the viscosity properties first and then calculates solids, so
    /// the solids calculation sees the corrected viscosity data.
    /// </summary>
    private void CalculateSolidsFromFormulationConcentrationForPrintingIndustry(
        CalibrationSampleBO calibrationSamples)
    {
        var colorantSet = calibrationSamples.ColorantSet;
        var sample = calibrationSamples.Sample;
        var partialFormulation = FormulationService.CreatePartialFormulation(
            colorantSet.ColorantSet.FirstOrDefault(), CoatingTypeEnum.Undefined);
        var formulationParameters =
            FormulationParametersFactory.Create(colorantSet.ColorantSet.FirstOrDefault());
        var inkCalibrationSampleInputType = colorantSet.ColorantSet[0].GetInkCalibrationSampleInputTypeOrDefault();
        var colorantSetRow = colorantSet.ColorantSet.FirstOrDefault();
        foreach (var sampleRow in sample)
        {
            if (sampleRow.RowState == DataRowState.Deleted)
            {
                continue;
            }

            colorantSetRow.FixViscosityProperties(sampleRow, sampleRow.GetSolidRecipeRows(),
                calibrationSamples.IngredientGetter(), calibrationSamples.ViscosityCalibrationGetter,
                formulationParameters);
            InkFormulationService.CalculateSolidsForSingleCalibrationSampleForInks(partialFormulation,
                sampleRow, formulationParameters, inkCalibrationSampleInputType, null);
        }
    }

    /// <summary>
    /// Returns null on success or when there are no substrates. Otherwise it returns a message or
    /// message key. A prediction failure throws instead of returning a message.
    /// </summary>
    private string CalcOpticalData(CalibrationSampleBO calibrationSamplesBo,
        SampleBO substrateBo, OpticalDataUserInput userInput, OPTICAL_DATA_MODE opticalDataMode,
        ScientificEngineModel scientificEngineModel, bool volumetric)
    {
        Log.DebugFormat("Calculating optical data for the {0} case.", volumetric ? "volumetric" : "gravimetric");
        Log.InfoFormat("Optical data mode: {0}", opticalDataMode);

        // Copies the current selection into the extra column before filtering, which begins to
        // modify substrate datasets.
        RememberSelectedSamples(calibrationSamplesBo);

        // Drops deleted samples and samples without a backing. It throws
        // IncompatibleSubstrateException if a selected sample's substrate has no spectrum
        // compatible with the selected condition.
        var filteredCalibrationSamples =
            FilterCalibrationSamples(calibrationSamplesBo, substrateBo, selectedSpectrumCondition);
        // Builds one substrate per distinct Backing_Sample_OID, in first-seen order. The position
        // in this list becomes the substrate index that GetCalibrationSampleDtos finds with
        // FindIndex.
        var subSamples = filteredCalibrationSamples
            .DistinctBy(s => s.Backing_Sample_OID)
            .Select(s => GetSubstrateWithCompatibleSpectrumConditions(substrateBo, s,
                selectedSpectrumCondition))
            .ToList();
        var substrateDtos = GetSubstrateDtos(subSamples, selectedSpectrumCondition);
        // Without substrates nothing is calculated, and null is returned as if no message were
        // needed.
        if (substrateDtos is null || substrateDtos.Count == 0)
        {
            Log.Warn("CalcOpticalData No backings ==> Do nothing");
            return null;
        }

        var calibrationSampleDtos = GetCalibrationSampleDtos(
            calibrationSamplesBo, filteredCalibrationSamples, subSamples, userInput, volumetric);
        // The light DTO depends on the value count and the bandpass state of the selected spectrum
        // condition.
        var lightDto = LightDtoFactory.CreateFromColorimetryGlobals(
            selectedSpectrumCondition.ValuesCount,
            selectedSpectrumCondition.GetBandpassCorrectedState());
        // Throws when more than six ingredients are present.
        var opticalDataPigmentInputDtos =
            GetOpticalDataPigmentInputDtos(calibrationSamplesBo, userInput, scientificEngineModel,
                volumetric);

        // Outside the two-step mode, a model other than SixSigma needs existing SixSigma data for
        // this case. Otherwise the key "Missing6FluxData" is returned before the engine is called.
        if (opticalDataMode != OPTICAL_DATA_MODE.TWO_STEP_VENDLA &&
            scientificEngineModel != ScientificEngineModel.SixSigma &&
            !HasData(ScientificEngineModel.SixSigma, volumetric))
        {
            return "Missing6FluxData";
        }

        // Passes 0 to the engine for the three-step mode and 20 for the other modes.
        var withSortSolution = opticalDataMode == OPTICAL_DATA_MODE.THREE_STEP_VENDLA ? 0 : 20;
        // The two-step mode uses the V2 call and the other modes use the standard call. Both block
        // synchronously on the task's Result.
        var result = opticalDataMode == OPTICAL_DATA_MODE.TWO_STEP_VENDLA
            ? Calc
                .OpticalDataV2(new OpticalDataV2SeRequest(calibrationSampleDtos, opticalDataPigmentInputDtos,
                    substrateDtos, lightDto, scientificEngineModel.ToPredictionModelDto(),
                    withSortSolution))
                .Result
            : Calc
                .OpticalData(new OpticalDataSeRequest(calibrationSampleDtos, opticalDataPigmentInputDtos,
                    substrateDtos, lightDto, scientificEngineModel.ToPredictionModelDto(),
                    withSortSolution)).Result;
        // Engine errors become localized messages. The fit arrays and stored data are left
        // unchanged.
        if (result.is_error)
        {
            var errorMessage = "error message:" + result.error.error_message;
            Log.Error(errorMessage);
            return HandleOpticalDataError(result.error);
        }

        Log.DebugFormat("Gravimetric OD calc - SE return code: '{0}'.", result.diagnostics.return_code);

        // These fits come from the engine diagnostics and are replaced by the prediction results
        // further down.
        var dataPigmentResultDtos = result.result.ToArray();
        if (volumetric)
        {
            calibrationSampleFitsVolumetric =
                result.diagnostics.calibration_sample_prediction_result.calculated_calibration_samples.ToArray();
        } else
        {
            calibrationSampleFitsGravimetric =
                result.diagnostics.calibration_sample_prediction_result.calculated_calibration_samples.ToArray();
        }

        // The three-step mode neither writes rows to the dataset nor refreshes the dictionaries.
        // Deviations and predictions are still computed.
        if (opticalDataMode != OPTICAL_DATA_MODE.THREE_STEP_VENDLA)
        {
            FillOpticalData(scientificEngineModel, calibrationSamplesBo, dataPigmentResultDtos, userInput,
                volumetric);
            UpdateOpticalData();
        }

        FillStandardDeviations(scientificEngineModel, volumetric, opticalDataPigmentInputDtos,
            dataPigmentResultDtos);

        // Replaces each pigment's input data with the engine result whose guid matches, and keeps
        // the input data when no result matches. The prediction therefore uses new values for
        // calculated pigments and stored values for the others.
        opticalDataPigmentInputDtos = opticalDataPigmentInputDtos.Select(i => i with
        {
            OpticalDataPigmentInputDto = i.OpticalDataPigmentInputDto with
            {
                optical_data = dataPigmentResultDtos.FirstOrDefault(r =>
                    r.config.guid == i.OpticalDataPigmentInputDto.config.guid)?.optical_data ?? i
                    .OpticalDataPigmentInputDto.optical_data
            }
        }).ToList();

        // Every sample is marked used, so the prediction fits all filtered samples, including
        // unselected ones. Unlike the optical data call, an error here throws
        // ApplicationException.
        var predictionResult = Calc.Predict(new PredictSeRequest(SetAllToUsed(calibrationSampleDtos), opticalDataPigmentInputDtos,
            substrateDtos, lightDto, scientificEngineModel.ToPredictionModelDto())).Result;
        if (predictionResult.is_error)
        {
            var errorMessage = "error message:" + predictionResult.error.error_message;
            Log.Error(errorMessage);
            throw new ApplicationException(errorMessage);
        }

        if (volumetric)
        {
            calibrationSampleFitsVolumetric =
                predictionResult.result.calculated_calibration_samples.ToArray();
        } else
        {
            calibrationSampleFitsGravimetric =
                predictionResult.result.calculated_calibration_samples.ToArray();
        }

        // Null signals success to CalcOpticalDataVolumetricAndGravimetric, which then appends no
        // text.
        return null;
    }

    /// <summary>
    /// The with-expressions create new records, so the list passed in keeps its used flags.
    /// </summary>
    private List<ColibriCalibrationSampleDto> SetAllToUsed(
        IEnumerable<ColibriCalibrationSampleDto> calibrationSampleDtos) =>
        calibrationSampleDtos.Select(c => c with
        {
            CalibrationSampleDto = c.CalibrationSampleDto with
            {
                used = true
            }
        }).ToList();

    /// <summary>
    /// Each component's density is looked up by its index, which is its position in the non-null
    /// ingredient array built in GetComponentConcentrationDtos. The volumetric values are paired
    /// back to the same indices by position through Zip.
    /// </summary>
    private static List<ComponentConcentrationDto> ConvertToVolumetric(
        IList<ComponentConcentrationDto> componentConcentrations, double[] densities)
    {
        var componentDensities = componentConcentrations
            .Select(p => densities[p.index])
            .ToArray();
        var gravimetricContent = componentConcentrations
            .Select(p => p.concentration)
            .ToArray();
        var indices = componentConcentrations
            .Select(p => p.index);
        var volumetricContent =
            VolumetricGravimetricService.FromSolidsToVolumetricContent(gravimetricContent,
                componentDensities);
        return indices
            .Zip(
                volumetricContent,
                (index, concentration) => new ComponentConcentrationDto(index, concentration))
            .ToList();
    }

    /// <summary>
    /// Deleted rows are skipped because reading or writing their values throws. The column is added
    /// only once, and later calls overwrite its values.
    /// </summary>
    private static void RememberSelectedSamples(SampleDS calibrationSampleBo)
    {
        if (!calibrationSampleBo.Sample.Columns.Contains(RememberSelectedCalibrationColumnName))
        {
            calibrationSampleBo.Sample.Columns.Add(RememberSelectedCalibrationColumnName, typeof(bool));
        }

        foreach (var sampleRow in calibrationSampleBo.Sample)
        {
            if (sampleRow.RowState == DataRowState.Deleted)
            {
                continue;
            }

            sampleRow[RememberSelectedCalibrationColumnName] = sampleRow.SelectedCalibration;
        }
    }

    /// <summary>
    /// Keeps the order of substrates, so a substrate's index in the list matches the index stored
    /// in each calibration sample DTO.
    /// </summary>
    private static List<ColibriMeasuredSubstrateDto> GetSubstrateDtos(IList<SampleBO> substrates,
        SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition) =>
        substrates
            .Select(s => s.GetSubstrateDto(spectrumCondition))
            .ToList();

    /// <summary>
    /// The predicate either returns true or throws, so it filters only by row state and backing,
    /// while also checking substrates for selected samples.
    /// </summary>
    private static IList<SampleDS.SampleRow> FilterCalibrationSamples(SampleBO calibrationSampleBo,
        SampleBO substrateBo, SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition) =>
        calibrationSampleBo.Sample.Where(s => s.RowState != DataRowState.Deleted &&
                                              !s.IsBacking_Sample_OIDNull() &&
                                              HasSubstrateWithCompatibleSpectrumConditionsOrThrow(
                                                  substrateBo, s, spectrumCondition)
        ).ToList();

    /// <summary>
    /// Only samples whose selected calibration is not false are checked. Unselected samples pass
    /// without a substrate check.
    /// </summary>
    private static bool HasSubstrateWithCompatibleSpectrumConditionsOrThrow(SampleBO substrateBo,
        SampleDS.SampleRow calibrationSample, SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition)
    {
        if (calibrationSample.GetSelectedCalibration() != false &&
            GetSubstrateWithCompatibleSpectrumConditions(substrateBo, calibrationSample, spectrumCondition)
                .Spectrum
                .Count <= 0)
        {
            throw new IncompatibleSubstrateException("Cannot find Substrate for Sample: " +
                                                     calibrationSample.Name);
        }

        return true;
    }

    /// <summary>
    /// Takes the single-sample dataset for the backing and deletes its spectra that are
    /// incompatible with the condition. The returned Spectrum table can therefore be empty.
    /// </summary>
    private static SampleBO GetSubstrateWithCompatibleSpectrumConditions(
        SampleBO substrateBo, SampleDS.SampleRow calibrationSample,
        SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition)
    {
        var substrateSample = substrateBo.GetSingleSampleDS(calibrationSample.Backing_Sample_OID);
        substrateSample.DeleteNonCompatibleSpectra(spectrumCondition, substrateSample.SpectrumConditions);
        return substrateSample;
    }

    /// <summary>
    /// Topcoat defaults to 0.0 when null, the second config value is always 0.0, and optical
    /// contact comes from the colorant set's sub-industry. A sample without a valid measurement is
    /// logged and returns null, which the Where clause removes. A successful lookup that yields a
    /// null measurement throws. The substrate index is -1 when no substrate matches. A sample
    /// counts as used only if it is selected and contains an ingredient flagged in
    /// userInput.Selected.
    /// </summary>
    private List<ColibriCalibrationSampleDto> GetCalibrationSampleDtos(CalibrationSampleBO calibrationSampleBo,
        IEnumerable<SampleDS.SampleRow> filteredCalibrationSamples, IList<SampleBO> substrates,
        OpticalDataUserInput userInput, bool volumetric) =>
        filteredCalibrationSamples
            .Select(calibrationSample =>
            {
                var sampleConfigDto = new SampleConfigDto(
                    calibrationSample.IsTopcoatNull() ? 0.0 : calibrationSample.Topcoat,
                    0.0,
                    colorantSetBo.GetSubIndustryOrDefault().HasOpticalContact,
                    calibrationSample.Thickness);

                if (!SpectrumMeasurementService.TryGetMeasurement(calibrationSampleBo, calibrationSample,
                        selectedSpectrumCondition, out Measurement measurement))
                {
                    Log.InfoFormat(
                        "Sample '{0}' does not have a valid measurement, it is skipped for calculation.",
                        calibrationSample.GetName());
                    return null;
                }

                if (measurement is null)
                {
                    throw new ApplicationException("Sample with strange number of spectra found!");
                }

                var calibrationSampleDto = new CalibrationSampleDto(sampleConfigDto,
                    calibrationSample.Sample_OID,
                    GetComponentConcentrationDtos(calibrationSampleBo, calibrationSample, volumetric),
                    substrates.FindIndex(s => s.Sample[0].Sample_OID == calibrationSample.Backing_Sample_OID),
                    calibrationSample.SelectedCalibration &&
                    IsIngredientUsedInSample(calibrationSample, userInput.Selected),
                    measurement.NumberOfMeasurements,
                    measurement.RemissionOverWhite,
                    measurement.RemissionOverBlack,
                    userInput.IsTransparent);

                return new ColibriCalibrationSampleDto(calibrationSampleDto,
                    selectedSpectrumCondition.GetBandpassCorrectedState().ConvertToSpecify()
                        .ConvertToCompute());
            })
            .Where(dto => dto != null)
            .ToList();

    /// <summary>
    /// Null ingredient slots are removed first, so component indices are positions in the compacted
    /// array. For example, slots [binder, null, white] become [binder, white], and white gets index
    /// 1. Density defaults to 1.0, concentration defaults to 0.0, and FindIndex gives -1 for an
    /// ingredient that is not in the array.
    /// </summary>
    private static List<ComponentConcentrationDto> GetComponentConcentrationDtos(
        CalibrationSampleBO calibrationSampleBo, SampleDS.SampleRow sampleRow, bool volumetric)
    {
        var ingredients = calibrationSampleBo.Ingredients.Where(i => i != null).ToArray();
        var densities = ingredients
            .Select(i => i.IsDensityNull() ? 1.0 : i.Density)
            .ToArray();

        var componentConcentrations = calibrationSampleBo.GetRecipe(sampleRow.Sample_OID)
            .Where(solidRecipeRow => solidRecipeRow != null)
            .Select(solidRecipeRow =>
                new ComponentConcentrationDto(
                    Array.FindIndex(ingredients,
                        ingredient => ingredient.Oid == solidRecipeRow.IngredientOid),
                    solidRecipeRow.IsConcentrationNull() ? 0.0 : solidRecipeRow.Concentration))
            .ToList();
        return volumetric ? ConvertToVolumetric(componentConcentrations, densities) : componentConcentrations;
    }

    /// <summary>
    /// The six flags map in order to the columns Binder, Colorant, White, Black,
    /// AdditionalIngredient1 and AdditionalIngredient2. The method returns true if any flagged
    /// column has an absolute value above 1e-7. For example, with flag 1 set and Colorant 0.05 it
    /// returns true. Any exception, such as a missing column, a failed cast or a short flag array,
    /// also yields true.
    /// </summary>
    private static bool IsIngredientUsedInSample(DataRow sampleRow, bool[] selected)
    {
        try
        {
            if (selected[0] &&
                sampleRow["Binder"] != DBNull.Value &&
                Math.Abs((double)sampleRow["Binder"]) > 0.0000001)
            {
                return true;
            }

            if (selected[1] &&
                sampleRow["Colorant"] != DBNull.Value &&
                Math.Abs((double)sampleRow["Colorant"]) > 0.0000001)
            {
                return true;
            }

            if (selected[2] &&
                sampleRow["White"] != DBNull.Value &&
                Math.Abs((double)sampleRow["White"]) > 0.0000001)
            {
                return true;
            }

            if (selected[3] &&
                sampleRow["Black"] != DBNull.Value &&
                Math.Abs((double)sampleRow["Black"]) > 0.0000001)
            {
                return true;
            }

            if (selected[4] &&
                sampleRow["AdditionalIngredient1"] != DBNull.Value &&
                Math.Abs((double)sampleRow["AdditionalIngredient1"]) > 0.0000001)
            {
                return true;
            }

            if (selected[5] &&
                sampleRow["AdditionalIngredient2"] != DBNull.Value &&
                Math.Abs((double)sampleRow["AdditionalIngredient2"]) > 0.0000001)
            {
                return true;
            }
        } catch (Exception)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A null result array does nothing. Each result is matched to an ingredient by guid, and First
    /// throws if none matches.
    /// </summary>
    private void FillOpticalData(ScientificEngineModel theScientificEngineModel,
        CalibrationSampleBO calibrationSamples,
        OpticalDataPigmentResultDto[] opticalDataPigmentResultDtos, OpticalDataUserInput userInput,
        bool volumetric)
    {
        if (opticalDataPigmentResultDtos is null)
        {
            return;
        }

        try
        {
            // Adds the selected spectrum condition to the colorant set when it is missing, so new
            // rows can refer to it. Any exception during this step is swallowed.
            if (colorantSetBo.SpectrumConditions.FindBySpectrumConditions_OID(selectedSpectrumCondition.SpectrumConditions_OID) is null)
            {
                colorantSetBo.SpectrumConditions.AddSpectrumConditionsRow(
                    selectedSpectrumCondition.SpectrumConditions_OID, selectedSpectrumCondition.Mode,
                    selectedSpectrumCondition.Geometry, selectedSpectrumCondition.Specular,
                    selectedSpectrumCondition.FirstValue, selectedSpectrumCondition.Step,
                    selectedSpectrumCondition.ValuesCount, selectedSpectrumCondition.XUnit,
                    selectedSpectrumCondition.YUnit, selectedSpectrumCondition.Origin,
                    selectedSpectrumCondition.InstrumentSupplier, selectedSpectrumCondition.InstrumentType,
                    selectedSpectrumCondition.InstrumentSerialNumber, selectedSpectrumCondition.OriginInfo,
                    selectedSpectrumCondition.Aperture, selectedSpectrumCondition.CutOff,
                    (int)selectedSpectrumCondition.GetBandpassCorrectedState());
            }
        }
        catch
        {
            // ignored
        }

        foreach (var pigment in opticalDataPigmentResultDtos)
        {
            var ingredientRow =
                calibrationSamples.Ingredients.First(ingredient => ingredient?.Oid == pigment.config.guid);
            var opticalDataRow = calibrationSamples.GetOpticalData(ingredientRow, theScientificEngineModel,
                volumetric);
            // No stored row for this model and case exists yet, so a new row is created with a
            // sequential guid, linked to the spectrum condition and ingredient, and added to the
            // colorant set.
            if (opticalDataRow is null)
            {
                opticalDataRow = colorantSetBo.OpticalData.NewOpticalDataRow();
                opticalDataRow.OpticalData_OID = SequentialGuidCreator.NewGuid();
                opticalDataRow.SpectrumConditions_OID =
                    selectedSpectrumCondition.SpectrumConditions_OID;
                opticalDataRow.Ingredient_OID = ingredientRow.Ingredient_OID;
                opticalDataRow.SetScientificEngineModel(theScientificEngineModel);
                opticalDataRow.SetVolumetric(volumetric);
                colorantSetBo.OpticalData.AddOpticalDataRow(opticalDataRow);
            } else
            {
                Log.DebugFormat("opticalDataRow: {0}", opticalDataRow.OpticalData_OID);
            }

            FillOpticalData(pigment, opticalDataRow);
            // The concentration-correction flag depends on the slot. Slot 0 takes the
            // binder-opaque input, slot 3 takes the black flag, and all others take the general
            // flag. Every result ingredient also receives the transparency input.
            if (pigment.config.guid == calibrationSamples.Ingredients[0]?.Oid)
            {
                ingredientRow.IsConcCorr = userInput.IsBinderOpaque;
            } else if (pigment.config.guid ==
                       calibrationSamples.Ingredients[3]?.Oid)
            {
                ingredientRow.IsConcCorr = userInput.IsWithConcCorrBlack;
            } else
            {
                ingredientRow.IsConcCorr = userInput.IsWithConcCorr;
            }

            ingredientRow.IsTransparent = userInput.IsTransparent;
        }
    }

    /// <summary>
    /// Pairs each ingredient with its selection flag and slot number. Zip stops at the shorter
    /// sequence, so ingredients beyond the length of userInput.Selected are dropped. Null slots are
    /// removed only after numbering, so the index stays the six-slot position.
    /// </summary>
    private List<ColibriOpticalDataPigmentInputDto>
        GetOpticalDataPigmentInputDtos(CalibrationSampleBO calibSamples, OpticalDataUserInput userInput,
            ScientificEngineModel scientificEngineModel, bool isVolumetric)
    {
        if (calibSamples.Ingredients.Length > 6)
        {
            throw new ApplicationException("Too many ingredients are used in the calibration samples.");
        }

        return calibSamples.Ingredients.Zip(userInput.Selected, (i, s) => (i, s)).Zip(Enumerable.Range(0, calibSamples.Ingredients.Length), (p, n) => (p.i, p.s, n))
            .ToArray()
            .Where(t => t.Item1 is not null)
            .Select(t => GetSelratiaOpticalDataPigmentInputDto(t.Item1, t.Item2, t.Item3))
            .ToList();

        ColibriOpticalDataPigmentInputDto GetSelratiaOpticalDataPigmentInputDto(
            ColorantSetDS.IngredientRow ingredient, bool selected, int index)
        {
            var numberOfValues = selectedSpectrumCondition.ValuesCount;

            ColorantSetDS.OpticalDataRow opticalDataRow;
            // Chooses the starting row. In one-step SixSigma and in two-step mode, a selected
            // pigment starts with no data and others use their stored row. In one-step FourSigma,
            // a selected pigment starts from its SixSigma row. All other combinations use the
            // stored row for the model.
            switch (userInput.OpticalDataMode)
            {
                case OPTICAL_DATA_MODE.ONE_STEP when scientificEngineModel == ScientificEngineModel.SixSigma:
                    opticalDataRow = selected
                        ? null
                        : calibSamples.GetOpticalData(ingredient, scientificEngineModel, isVolumetric);
                    break;
                case OPTICAL_DATA_MODE.ONE_STEP when scientificEngineModel == ScientificEngineModel.FourSigma:
                    opticalDataRow = selected
                        ? calibSamples.GetOpticalData(ingredient, ScientificEngineModel.SixSigma, isVolumetric)
                        : calibSamples.GetOpticalData(ingredient, scientificEngineModel, isVolumetric);
                    break;
                case OPTICAL_DATA_MODE.TWO_STEP_VENDLA:
                    opticalDataRow = selected
                        ? null
                        : calibSamples.GetOpticalData(ingredient, scientificEngineModel, isVolumetric);
                    break;
                default:
                    opticalDataRow = calibSamples.GetOpticalData(ingredient, scientificEngineModel, isVolumetric);
                    break;
            }

            // For a selected pigment the flag comes from the user input: slot 0 is false, slot 3
            // uses the black flag, slots 1 and 2 use the general flag, and other slots are false.
            // An unselected pigment uses its stored flag and throws if that flag is null.
            static bool IsIngredientConcCorr(ref ColorantSetDS.IngredientRow ingredient, int index, bool selected,
                OpticalDataUserInput userInput)
            {
                if (selected)
                {
                    return index switch
                    {
                        0 => false,
                        3 => userInput.IsWithConcCorrBlack,
                        1 or 2 => userInput.IsWithConcCorr,
                        _ => false,
                    };
                }

                if (!ingredient.IsIsConcCorrNull())
                {
                    return ingredient.IsConcCorr;
                }

                throw new Exception("IsConcentrationCorrection can not be null for an used pigment.");
            }

            // ReSharper disable once PossibleNullReferenceException
            var pigment = new OpticalDataPigmentInputDto
            {
                used = selected && calibSamples.IsIngredientUsedInSelectedSamples(ingredient.Ingredient_OID),
                config = new PigmentConfigDto(ingredient.Ingredient_OID,
                    ingredient.Name,
                    scientificEngineModel.ToPredictionModelDto(),
                    numberOfValues,
                    ComponentTypeWrapper.GetComponentType(ingredient),
                    ingredient.IsBinder()
                        ? DsMatchingIngredientSetFactory.GetCalibrationTiter(colorantSetBo)
                        : 0.0,
                    IsIngredientConcCorr(ref ingredient, index, selected, userInput),
                    ingredient.IsBinder() && userInput.IsBinderOpaque,
                    ingredient.IsBinder()
                        ? GetRefractiveIndexOfBinder(opticalDataRow,
                            userInput, selected, numberOfValues)
                        : Array.Empty<double>()
                ),
                optical_data = GetPigmentOpticalData(ingredient, opticalDataRow, numberOfValues)
            };

            // The DTO above marks a pigment used only when it is selected and present in a
            // selected sample. Binders receive the calibration titer and a refractive index, while
            // others receive 0.0 and an empty array. Its optical data is null when no row was
            // chosen. The result is wrapped with the condition's bandpass state.
            return new ColibriOpticalDataPigmentInputDto(pigment,
                selectedSpectrumCondition.GetBandpassCorrectedState().ConvertToSpecify()
                    .ConvertToCompute());
        }
    }

    /// <summary>
    /// A null row yields null optical data. Missing or NaN values default to 10.0 for tau and 0.9
    /// for omega. Concentration correction is all zeros for binders and otherwise comes from Br
    /// with a default of 1.0. Each of the three parameter arrays stays empty when empty; otherwise
    /// its NaNs default to 0.5, 0.0 and 0.0 respectively.
    /// </summary>
    private PigmentOpticalDataDto GetPigmentOpticalData(ColorantSetDS.IngredientRow ingredient,
        ColorantSetDS.OpticalDataRow opticalData, int format)
    {
        double[] GetConcentrationCorrection() =>
            ingredient.IsBinder() ? Enumerable.Repeat(0.0, format).ToArray() : GetNonNaNValues(opticalData.BrArray, format);

        double[] CleanUpIfNonEmpty(double[] values, double defaultValue) =>
            values is not { } || values.Length == 0 ? Array.Empty<double>() : GetNonNaNValues(values, format, defaultValue);

        return opticalData is null
            ? null
            : new PigmentOpticalDataDto(
                GetNonNaNValues(opticalData.TauArray, format, 10.0),
                GetNonNaNValues(opticalData.OmegaArray, format, 0.9),
                GetConcentrationCorrection(),
                CleanUpIfNonEmpty(opticalData.Param0Array, 0.5),
                CleanUpIfNonEmpty(opticalData.Param1Array, 0.0),
                CleanUpIfNonEmpty(opticalData.Param2Array, 0.0));
    }

    /// <summary>
    /// Converts the spectrum to format values and replaces NaNs in that result with the default
    /// before returning it.
    /// </summary>
    private static double[] GetNonNaNValues(double[] values, int format, double defaultValue = 1.0)
    {
        var ret = SpectrumHelper.ConvertSpectrumFormat(values, format);
        SpectrumEncryptDecrypt.MakeNonNaN(ret, defaultValue);
        return ret;
    }

    /// <summary>
    /// Br holds the refractive index for binders and the concentration correction for all other
    /// pigments. GetRefractiveIndexOfBinder and GetPigmentOpticalData read it back with those
    /// meanings.
    /// </summary>
    private static void FillOpticalData(OpticalDataPigmentResultDto pigment,
        ColorantSetDS.OpticalDataRow opticalDataRow)
    {
        Log.Info("Omega");
        opticalDataRow.Omega = SpectrumHelper.SpectrumArrayToString(pigment.optical_data.omega);
        Log.Info("Tau");
        opticalDataRow.Tau = SpectrumHelper.SpectrumArrayToString(pigment.optical_data.tau);
        opticalDataRow.Br = pigment.config.component_type == ComponentType.BINDER ?
            SpectrumHelper.SpectrumArrayToString(pigment.config.refractive_index) :
            SpectrumHelper.SpectrumArrayToString(pigment.optical_data.concentration_correction);
    }

    /// <summary>
    /// An unused pigment keeps its stored Br, or null when there is no row. A used pigment gets the
    /// user value repeated format times when the selected ingredient has type 1, the default is not
    /// requested and the value is nonzero. For example, 1.52 with format 31 gives 31 copies.
    /// Otherwise fiber colorant sets get 1.1 everywhere, and all others get the default table.
    /// </summary>
    private double[] GetRefractiveIndexOfBinder(ColorantSetDS.OpticalDataRow opticalDataRow,
        OpticalDataUserInput userInput, bool used, int format)
    {
        if (!used)
        {
            return opticalDataRow is null ? null : GetNonNaNValues(opticalDataRow.BrArray, format);
        }

        var ingredientRefractiveIndex = (selectedIngredient.IngredientType == 1) &&
                                        (!userInput.IsRefractiveIndexDefault)
            ? userInput.RefractiveIndex
            : (double?)null;
        return ingredientRefractiveIndex is { } && !(Math.Abs(ingredientRefractiveIndex.Value) < 1e-7)
            ? Enumerable.Repeat(ingredientRefractiveIndex.Value, format).ToArray()
            : colorantSetBo.IsFibers
                ? Enumerable.Repeat(1.1, format).ToArray()
                : DefaultRefractiveIndexOfBinder.Value(format);
    }

    /// <summary>
    /// Results are assumed to come in the order of the used pigments. Count walks the result array
    /// while i is the pigment slot, and only slots below 3 are filled. For other ingredient types only the
    /// first result goes into slot 0. Every model other than SixSigma is written to the 16 arrays.
    /// </summary>
    private void FillStandardDeviations(ScientificEngineModel scientificEngineModel, bool volumetric,
        List<ColibriOpticalDataPigmentInputDto> pigments,
        OpticalDataPigmentResultDto[] opticalDataPigmentResultDtos)
    {
        // The multi-pigment path for ingredient type 1. Other types take only the first result.
        if (selectedIngredient.IngredientType == 1)
        {
            // ReSharper disable once PossibleNullReferenceException
            var count = 0;
            for (var i = 0; i < pigments.Count; i++)
            {
                // Unused pigments are skipped without advancing count, because the engine returns
                // results only for used pigments, in order.
                if (!pigments[i].OpticalDataPigmentInputDto.used)
                {
                    continue;
                }

                // Positions at or beyond the three allocated slots are ignored, while count still
                // does not advance. The position i counts entries in the pigment list, which omits
                // null ingredient slots.
                if (i >= stDevOmega6Gravimetric.Length)
                {
                    continue;
                }

                if (scientificEngineModel == ScientificEngineModel.SixSigma)
                {
                    if (volumetric)
                    {
                        // Array.Copy copies the full source length and throws if the source is
                        // longer than the ValuesCount set in Init.
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega,
                            stDevOmega6Volumetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega.Length);
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau,
                            stDevTau6Volumetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau.Length);
                    } else
                    {
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega,
                            stDevOmega6Gravimetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega.Length);
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau,
                            stDevTau6Gravimetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau.Length);
                    }
                } else
                {
                    if (volumetric)
                    {
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega,
                            stDevOmega16Volumetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega.Length);
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau,
                            stDevTau16Volumetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau.Length);
                    } else
                    {
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega,
                            stDevOmega16Gravimetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_omega.Length);
                        Array.Copy(opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau,
                            stDevTau16Gravimetric[i],
                            opticalDataPigmentResultDtos[count].optical_data_diagnostics.std_dev_tau.Length);
                    }
                }

                // Advances only after a used pigment has been copied, keeping count aligned with
                // the result array.
                count++;
            }

            return;
        }

        // Reads result 0 directly, which throws when the engine returned no results.
        if (scientificEngineModel == ScientificEngineModel.SixSigma)
        {
            if (volumetric)
            {
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega,
                    stDevOmega6Volumetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega.Length);
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau,
                    stDevTau6Volumetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau.Length);
            } else
            {
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega,
                    stDevOmega6Gravimetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega.Length);
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau,
                    stDevTau6Gravimetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau.Length);
            }
        } else
        {
            if (volumetric)
            {
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega,
                    stDevOmega16Volumetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega.Length);
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau,
                    stDevTau16Volumetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau.Length);
            } else
            {
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega,
                    stDevOmega16Gravimetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_omega.Length);
                Array.Copy(opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau,
                    stDevTau16Gravimetric[0],
                    opticalDataPigmentResultDtos[0].optical_data_diagnostics.std_dev_tau.Length);
            }
        }
    }

    /// <summary>
    /// Maps engine return codes to localized messages. Codes -121 and 4 share one message, -112 and
    /// -115 each have their own, and any other code gets the generic text with the code appended,
    /// such as "text : -130".
    /// </summary>
    private static string HandleOpticalDataError(ErrorDto error)
    {
        var returnCode = error.GetReturnCode();
        switch (returnCode)
        {
            case -121:
            case 4:
                Log.DebugFormat("Optical data calculation error: {0}", returnCode);
                return LiteralsResx.NOT_ENOUGH_DIFFERENT_SAMPLES;
            case -112:
                Log.DebugFormat("No calibration samples selected or missing amounts: {0}", returnCode);
                return LiteralsResx.NO_CALIBRATION_SAMPLES;
            case -115:
                Log.DebugFormat("More colorants than calibration samples: {0}", returnCode);
                return LiteralsResx.MoreColorantsThanCalibrationSamples;
            default:
                Log.DebugFormat("Optical data calculation error: {0}", returnCode);
                return LiteralsResx.OPTICAL_DATA_CALCULATION_ERROR_CODE + " : " + returnCode;
        }
    }
}
