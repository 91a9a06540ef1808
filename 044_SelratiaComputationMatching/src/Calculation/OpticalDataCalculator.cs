/*
 * Fits optical data for the ingredients of a colorant set from measured calibration samples and
 * stores the fitted arrays on each ingredient's OpticalData rows. The rows are keyed by prediction
 * model, volumetric flag and spectrum-condition geometry. One path hands the whole set to the
 * injected NewOpticalDataCalculator and writes its per-component results back through
 * UpdateOpticalData. The other path works per ingredient: Calculate gathers the ingredient's
 * calibration samples, lays out a six-slot ingredient array (binder, target, white, black, two
 * extras), turns samples, substrates and pigments into engine DTOs, calls the engine and writes
 * the fitted values back. Batch callers process binders before other ingredients and run
 * Kubelka-Munk before Multiflux, because a Multiflux fit needs stored Kubelka-Munk data.
 */
using Substrate = Selratia.Domain.DbEntities.SampleAggregate.Substrate;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Compute.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DomainMethods;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Integration;
using Selratia.ScientificEngine.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Computation.Matching.Calculation
{
    public partial class OpticalDataCalculator : IOpticalDataCalculator
    {
        /// <summary>
        /// The maximum degree of parallelism is set from the injected provider in the constructor.
        /// </summary>
        private readonly ParallelOptions parallelOptions = new();
        private readonly ILinAl linAl;
        private readonly IColibriLoggerSingleton log;
        private readonly ISpectrumHelper spectrumHelper;
        private readonly IOpticalDataFactory opticalDataFactory;
        /// <summary>
        /// The injected instance must be a Poco2SeSubstrateWrapper: the constructor casts it with
        /// as, so any other implementation leaves this field null, and FillBacking dereferences it
        /// when it builds substrate DTOs.
        /// </summary>
        private readonly Poco2SeSubstrateWrapper poco2SeSubstrateWrapper;
        private readonly ICalibrationSampleService calibrationSampleService;
        private readonly IVolumetricGravimetricService volumetricGravimetricService;
        private readonly IColorantSetPreviewCalculator colorantSetPreviewCalculator;
        private readonly IInkFormulationService inkFormulationService;
        private readonly IFormulationService formulationService;
        private readonly IFormulationParametersFactory formulationParametersFactory;
        private readonly SpectrumMeasurementService spectrumMeasurementService;
        private readonly IObjectFactory objectFactory;
        private readonly ISelratiaCalc calc;
        /// <summary>
        /// Whole-colorant-set calculator used by CalculateAndUpdateAllOpticalData; it is a separate
        /// class from this one despite the field name.
        /// </summary>
        private readonly NewOpticalDataCalculator opticalDataCalculator;
        private readonly IOpticalDataInkFormulationService opticalDataInkFormulationService;
        private readonly IngredientSetFactory ingredientSetFactory;
        private readonly IViscosityService viscosityService;

        /// <summary>
        /// Only stores the injected services, apart from the substrate-wrapper cast and the
        /// parallelism limit below.
        /// </summary>
        public OpticalDataCalculator(IColibriLoggerSingleton log,
            ILinAl linAl,
            IPoco2SeSubstrateWrapper poco2SeSubstrateWrapper,
            ISpectrumHelper spectrumHelper,
            IOpticalDataFactory opticalDataFactory,
            ICalibrationSampleService calibrationSampleService,
            IVolumetricGravimetricService volumetricGravimetricService,
            IParallelOptionsProvider parallelOptionsProvider,
            IColorantSetPreviewCalculator colorantSetPreviewCalculator,
            IInkFormulationService inkFormulationService,
            IFormulationService formulationService,
            IFormulationParametersFactory formulationParametersFactory,
            SpectrumMeasurementService spectrumMeasurementService,
            IObjectFactory objectFactory,
            ISelratiaCalc calc,
            NewOpticalDataCalculator opticalDataCalculator,
            IOpticalDataInkFormulationService opticalDataInkFormulationService,
            IngredientSetFactory ingredientSetFactory,
            IViscosityService viscosityService)
        {
            this.log = log;
            this.linAl = linAl;
            this.poco2SeSubstrateWrapper = poco2SeSubstrateWrapper as Poco2SeSubstrateWrapper;
            this.spectrumHelper = spectrumHelper;
            this.opticalDataFactory = opticalDataFactory;
            this.calibrationSampleService = calibrationSampleService;
            this.volumetricGravimetricService = volumetricGravimetricService;
            this.colorantSetPreviewCalculator = colorantSetPreviewCalculator;
            this.inkFormulationService = inkFormulationService;
            this.formulationService = formulationService;
            this.formulationParametersFactory = formulationParametersFactory;

            this.spectrumMeasurementService = spectrumMeasurementService;
            this.objectFactory = objectFactory;
            this.calc = calc;
            this.opticalDataCalculator = opticalDataCalculator;
            this.opticalDataInkFormulationService = opticalDataInkFormulationService;
            this.ingredientSetFactory = ingredientSetFactory;
            this.viscosityService = viscosityService;

            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        }

        /// <summary>
        /// Public entry for the per-ingredient path over every spectrum condition of the set;
        /// passing onlyRefine false gives each ingredient the full CALCULATE runs as well as the
        /// AtSolidsConcentration run.
        /// </summary>
        public IList<ColibriWarning> CalculateAllOpticalData(ColorantSet colorantSet, bool volumetric, IProgress<ProgressInformation> progress)
        {
            return this.CalculateAllOpticalData(colorantSet, volumetric, false, progress);
        }

        /// <summary>
        /// Berechnet alle optischen Daten für ein Colorantset und aktualisiert auch die Colorantsetvorschau.
        /// </summary>
        public IList<ColibriWarning> NewCalculateAllOpticalData(ColorantSet colorantSet, bool volumetric, SpectrumCondition spectrumCondition)
        {
            // Warnings from both model passes are concatenated in run order. The Kubelka-Munk pass
            // always runs and is written back first; the Multiflux pass runs only when the current
            // user's principal has the MultifluxAllowed permission.
            var warnings = new List<ColibriWarning>();

            ScientificEngineModel scientificEngineModel = ScientificEngineModel.UniversalKubelkaMunk;
            warnings.AddRange(this.CalculateAndUpdateAllOpticalData(colorantSet, scientificEngineModel, volumetric, spectrumCondition));

            if (this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.MultifluxAllowed))
            {
                scientificEngineModel = ScientificEngineModel.Multiflux;
                warnings.AddRange(this.CalculateAndUpdateAllOpticalData(colorantSet, scientificEngineModel, volumetric, spectrumCondition));
            }

            // The preview is recalculated once, after all model passes, and only for the spectrum
            // condition that was passed in.
            this.colorantSetPreviewCalculator.CalculateColorPreview(colorantSet, spectrumCondition, true);

            return warnings;
        }

        /// <summary>
        /// Runs the whole-set calculation for one model, writes the results into the ingredients'
        /// rows and converts failed components into warnings. When any component failed, a header
        /// warning named after the model comes first, followed by one warning per failed component
        /// with its guid string parsed into Oid. The engine's own warnings are appended last.
        /// Example: two failed components under Multiflux give "Multiflux optical data calculation
        /// warnings", the two component warnings, then result.Warnings. A guid string that is not a
        /// valid Guid makes new Guid throw FormatException.
        /// </summary>
        public IList<ColibriWarning> CalculateAndUpdateAllOpticalData(ColorantSet colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric, SpectrumCondition spectrumCondition)
        {
            SelratiaOpticalDataCalculationResultDto result = this.opticalDataCalculator.CalculateAll(colorantSet, scientificEngineModel, volumetric, spectrumCondition);

            var opticalDataResult = result.OpticalDataCalculationResultDto;
            // Writing happens before the warning list is built. Even when warnings are returned,
            // the failed components' rows have already been reset and the successful ones filled.
            this.UpdateOpticalData(colorantSet, volumetric, opticalDataResult, spectrumCondition, scientificEngineModel);

            List<ColibriWarning> warnings;
            if (opticalDataResult.failed_components.Any())
            {
                warnings = opticalDataResult.failed_components
                .Select(e => new ColibriWarning
                {
                    Oid = new Guid(e.guid),
                    Name = e.name,
                    Description = e.error_message
                })
                .Prepend(new ColibriWarning
                {
                    Name = scientificEngineModel.ToString() + " optical data calculation warnings"
                })
                .ToList();
            }
            else
            {
                warnings = new List<ColibriWarning>();
            }

            warnings.AddRange(result.Warnings);
            return warnings;
        }

        /// <summary>
        /// Writes a whole-set result back. Each calculated component's arrays go into its row for
        /// this model, volumetric flag and geometry, and the row is created empty if absent. Each
        /// failed component's row is reset to empty arrays so that values from an earlier run do
        /// not remain. Both loops look ingredients up in colorantSet by Oid and throw when a
        /// component is not part of the set; the update then stops part-way, and earlier components
        /// stay written.
        /// </summary>
        public void UpdateOpticalData(ColorantSet colorantSet, bool volumetric, OpticalDataCalculationResultDto opticalDataResult, SpectrumCondition spectrumCondition, ScientificEngineModel scientificEngineModel)
        {
            Ingredient GetIngredient(Guid ingredientOid, string ingredientName)
            {
                var ingredient = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientOid)?.Ingredient;
                if (ingredient is null)
                {
                    throw new Exception($"Ingredient '{ingredientName}' was not found in the colorantSet, IngredientOid: '{ingredientOid}' ");
                }
                return ingredient;
            }

            OpticalData GetOrAddNewOpticalData(Ingredient ingredient)
            {
                // Lookup and creation use the same key (model, volumetric, geometry). A row added
                // here is therefore found by later GetOpticalData calls through the ingredient's
                // OpticalDatas list.
                return this.GetOpticalData(ingredient, spectrumCondition, scientificEngineModel, volumetric)
                    ?? this.AddNewEmptyOpticalData(ingredient, spectrumCondition, scientificEngineModel, volumetric);
            }

            foreach (var pigment in opticalDataResult.calculated_components)
            {
                var ingredient = GetIngredient(pigment.config.guid, pigment.config.name);
                FillOpticalData(pigment, GetOrAddNewOpticalData(ingredient));
            }

            foreach (var error in opticalDataResult.failed_components)
            {
                // Failed components carry their guid as a string, unlike calculated ones whose
                // config.guid is already a Guid, so it is parsed here.
                var ingredient = GetIngredient(new Guid(error.guid), error.name);
                var opticalData = GetOrAddNewOpticalData(ingredient);
                // Clean potentially remaining junk values in the optical data for failed components.
                this.ResetOpticalData(ingredient, spectrumCondition, scientificEngineModel, volumetric, opticalData);
            }
        }

        #region CalculateAllOpticalData

        /// <summary>
        /// Calculates the optical data of all ingredients, sequentially for each spectrum condition.
        /// </summary>
        private IList<ColibriWarning> CalculateAllOpticalData(
            ColorantSet colorantSet,
            bool volumetric,
            bool onlyRefine,
            IProgress<ProgressInformation> progress)
        {
            // Substrates are collected once and shared by every spectrum condition and every
            // ingredient of the run.
            var colorantSetSubstrates = colorantSet.CollectSubstrates(log);
            var warnings = new List<ColibriWarning>();

            // Sequential execution
            foreach (var curSpectrumCondition in colorantSet.CollectDistinctSpectrumConditions())
            {
                // The model is read again from the user's permissions for each condition. With
                // Multiflux, GoThroughIngredients also runs a Kubelka-Munk CALCULATE before each
                // Multiflux one. Passing useInitCalcTrick true makes GetOpticalDataUserInput force
                // transparency on for CALCULATE and off for AtSolidsConcentration.
                var scientificEngineModel = this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.MultifluxAllowed) ?
                    ScientificEngineModel.Multiflux : ScientificEngineModel.UniversalKubelkaMunk;

                IEnumerable<ColibriWarning> warningsForSpectrumCondition = GoThroughIngredients(colorantSet, colorantSetSubstrates, curSpectrumCondition,
                    useInitCalcTrick: true, scientificEngineModel, volumetric: volumetric, onlyRefine, progress);

                warnings.AddRange(warningsForSpectrumCondition);

                // The preview is recalculated after all ingredients of this condition are done, so
                // it reflects the freshly written data before the next condition starts.
                this.colorantSetPreviewCalculator.CalculateColorPreview(colorantSet, curSpectrumCondition, true);
            }

            return warnings;
        }

        /// <summary>
        /// Returns the ingredient's spectrum conditions with duplicates removed; the result fits
        /// the list parameter of CalculateIngredientOpticalDataWithSpecificSpectrumConditions.
        /// </summary>
        public IList<SpectrumCondition> CollectDistinctSpectrumConditions(Ingredient ingredient)
        {
            return ingredient.CollectSpectrumConditions().GetDistinctSpectrumConditions();
        }

        /// <summary>
        /// Recalculates one ingredient for the given conditions. For each condition, a volumetric
        /// sequence runs first when the user may calculate volumetrically and the set is in
        /// GravimetricAndVolumetric mode; the gravimetric sequence always runs. Each sequence is a
        /// Kubelka-Munk CALCULATE (only when the model is Multiflux), then CALCULATE and
        /// AtSolidsConcentration with the chosen model. Example: Multiflux, both permissions and
        /// that mode give six Calculate calls per condition; Kubelka-Munk without volumetric
        /// permission gives two. Exceptions from Calculate are not caught here.
        /// </summary>
        public IList<ColibriWarning> CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
            ColorantSet colorantSet,
            Guid ingredientOidInColorantSet,
            IList<SpectrumCondition> spectrumConditions,
            IProgress<ProgressInformation> progress)
        {
            IList<Substrate> colorantSetSubstrates = colorantSet.CollectSubstrates(log);

            var scientificEngineModel = this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.MultifluxAllowed) ?
                ScientificEngineModel.Multiflux : ScientificEngineModel.UniversalKubelkaMunk;

            var warnings = new List<ColibriWarning>();
            foreach (var curSpectrumCondition in spectrumConditions)
            {
                // We want optical data which fit to volumetric = true and gravimetric = false.
                if (this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.VolumetricCalculationAllowed))
                {
                    if (colorantSet.GravimetricVolumetricModeEnum == OptDatGraVolMode.OptDatGraVolModeEnum.GravimetricAndVolumetric)
                    {

                        // We calculate Kubelka-Model as well.
                        if (ScientificEngineModel.Multiflux == scientificEngineModel)
                        {
                            // Kubelka-Munk data must exist first. For any other model,
                            // CalcOpticalData returns the Missing6FluxData text when no
                            // Kubelka-Munk row exists for the same geometry and volumetric flag.
                            warnings.AddRange(Calculate(colorantSet, colorantSetSubstrates, ingredientOidInColorantSet, false, curSpectrumCondition, OPTICAL_DATA_MODE.CALCULATE, true, ScientificEngineModel.UniversalKubelkaMunk, true, progress));
                        }

                        // The CALCULATE run fits the data. The AtSolidsConcentration run that
                        // follows starts from the rows just written, because the default case in
                        // ToOpticalDataPigmentInputDto loads the stored row for every pigment.
                        warnings.AddRange(Calculate(colorantSet, colorantSetSubstrates, ingredientOidInColorantSet, false, curSpectrumCondition, OPTICAL_DATA_MODE.CALCULATE, true, scientificEngineModel, true, progress));
                        warnings.AddRange(Calculate(colorantSet, colorantSetSubstrates, ingredientOidInColorantSet, false, curSpectrumCondition, OPTICAL_DATA_MODE.AtSolidsConcentration, true, scientificEngineModel, true, progress));
                    }
                }

                // We calculate Kubelka-Model as well.
                if (ScientificEngineModel.Multiflux == scientificEngineModel)
                {
                    // Same ordering rule as in the volumetric block, here for the rows with
                    // volumetric false.
                    warnings.AddRange(Calculate(colorantSet, colorantSetSubstrates, ingredientOidInColorantSet, false, curSpectrumCondition, OPTICAL_DATA_MODE.CALCULATE, true, ScientificEngineModel.UniversalKubelkaMunk, false, progress));
                }

                warnings.AddRange(Calculate(colorantSet, colorantSetSubstrates, ingredientOidInColorantSet, false, curSpectrumCondition, OPTICAL_DATA_MODE.CALCULATE, true, scientificEngineModel, false, progress));
                warnings.AddRange(Calculate(colorantSet, colorantSetSubstrates, ingredientOidInColorantSet, false, curSpectrumCondition, OPTICAL_DATA_MODE.AtSolidsConcentration, true, scientificEngineModel, false, progress));
                // After both sequences, the preview is calculated for the whole set and this
                // condition.
                this.colorantSetPreviewCalculator.CalculateColorPreview(colorantSet, curSpectrumCondition, true);
            }

            return warnings;
        }

        #endregion

        #region GetValue
        /// <summary>
        /// Runs Calculate for every ingredient of the set for one spectrum condition and model.
        /// Binders go first, in their own loop, so pigments fitted afterwards find the binder's
        /// stored row among their non-fitted inputs. Default white and black ingredients are
        /// skipped. With onlyRefine, only the AtSolidsConcentration run is made; otherwise
        /// CALCULATE, preceded by a Kubelka-Munk CALCULATE under Multiflux, comes first. A binder
        /// failure rethrows unless a pre-import or ignore-errors import context is active. A
        /// non-binder failure is always logged and turned into a warning, so the remaining
        /// ingredients still run.
        /// </summary>
        private IEnumerable<ColibriWarning> GoThroughIngredients(
            ColorantSet colorantSet,
            IList<Substrate> substrates,
            SpectrumCondition spectrumCondition,
            bool useInitCalcTrick,
            ScientificEngineModel scientificEngineModel,
            bool volumetric,
            bool onlyRefine,
            IProgress<ProgressInformation> progress)
        {
            // ConcurrentBag does not keep insertion order, so the returned list may not follow the
            // order in which ingredients were calculated.
            var warnings = new ConcurrentBag<ColibriWarning>();
            // Sequential execution
            // The order is important! Binders first...
            foreach (var colorantSetIngredient in colorantSet
                .ColorantSetIngredient
                .Where(csi => csi.Ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                .ToList())
            {
                try
                {
                    if (!onlyRefine)
                    {
                        if (scientificEngineModel == ScientificEngineModel.Multiflux)
                        {
                            warnings.AddRange(Calculate(colorantSet, substrates, colorantSetIngredient.IngredientOid, false, spectrumCondition,
                                            OPTICAL_DATA_MODE.CALCULATE, useInitCalcTrick, ScientificEngineModel.UniversalKubelkaMunk, volumetric, progress));
                        }
                        warnings.AddRange(Calculate(colorantSet, substrates, colorantSetIngredient.IngredientOid, false, spectrumCondition,
                                        OPTICAL_DATA_MODE.CALCULATE, useInitCalcTrick, scientificEngineModel, volumetric, progress));
                    }
                    warnings.AddRange(Calculate(colorantSet, substrates, colorantSetIngredient.IngredientOid, false, spectrumCondition,
                                        OPTICAL_DATA_MODE.AtSolidsConcentration, useInitCalcTrick, scientificEngineModel, volumetric, progress));
                }
                catch (Exception valueCalcException)
                {
                    // In these import contexts, binder errors become warnings. Otherwise only the
                    // message is carried into a new Exception, so the original exception type and
                    // stack trace do not reach the caller.
                    if (!IfsxPreImportContext.IsPreImport && !IfsxIgnoreErrorsImportContext.IgnoreErrors)
                    {
                        throw new Exception(valueCalcException.Message);
                    }
                    log.Warn("Error during OpticalDataCalculation of binders.", valueCalcException);
                    warnings.Add(new ColibriWarning
                    {
                        Name = "Error during OpticalDataCalculation of binders.",
                        Description = valueCalcException.ToString()
                    });
                }
            }

            // Sequential execution
            foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
            {
                // Binders were already handled by the first loop.
                if (colorantSetIngredient.Ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                {
                    continue;
                }

                // No concentration correction for default white or black.
                if (colorantSetIngredient.Ingredient.ColorGroup.HasValue)
                {
                    // An ingredient is skipped only when it has a color group, that group is Black
                    // or White, and it is the set's default. A non-default white or black is
                    // calculated like any other pigment.
                    if (colorantSetIngredient.Ingredient.ColorGroup.Value == Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Black ||
                        colorantSetIngredient.Ingredient.ColorGroup.Value == Specify.Domain.Models.ColorantSetAggregate.ColorGroup.White)
                    {
                        if (colorantSetIngredient.IsDefault)
                        {
                            continue;
                        }
                    }
                }
                try
                {
                    // With onlyRefine, the existing fitted data stay in place and only the
                    // AtSolidsConcentration step runs on top of them.
                    if (!onlyRefine)
                    {
                        if (scientificEngineModel == ScientificEngineModel.Multiflux)
                        {
                            warnings.AddRange(Calculate(colorantSet, substrates, colorantSetIngredient.IngredientOid, false, spectrumCondition,
                                OPTICAL_DATA_MODE.CALCULATE, useInitCalcTrick, ScientificEngineModel.UniversalKubelkaMunk, volumetric, progress));
                        }
                        warnings.AddRange(Calculate(colorantSet, substrates, colorantSetIngredient.IngredientOid, false, spectrumCondition,
                                OPTICAL_DATA_MODE.CALCULATE, useInitCalcTrick, scientificEngineModel, volumetric, progress));
                    }
                    warnings.AddRange(Calculate(colorantSet, substrates, colorantSetIngredient.IngredientOid, false, spectrumCondition,
                                    OPTICAL_DATA_MODE.AtSolidsConcentration, useInitCalcTrick, scientificEngineModel, volumetric, progress));
                }
                catch (Exception valueCalcException)
                {
                    // Errors here never abort the loop, whatever the import context.
                    log.Warn("Error during OpticalDataCalculation of ingredients.", valueCalcException);
                    warnings.Add(new ColibriWarning
                    {
                        Name = "Error during OpticalDataCalculation of ingredients.",
                        Description = valueCalcException.ToString()
                    });
                }
            } // END of for each chosen ingredinet
            // The list is empty when no calculation produced a warning.
            return warnings.ToList();
        }

        /// <summary>
        /// Calculates the optical data of a main ingredient, and perhaps updates colorset preview at the same time.
        /// </summary>
        public IList<ColibriWarning> Calculate(ColorantSet colorantSet, IList<Substrate> backings,
            Guid ingredientOid, bool updateColorPreview, SpectrumCondition spectrumConditionsRow,
            OPTICAL_DATA_MODE opticalDataMode, bool useInitCalcTrick, ScientificEngineModel scientificEngineModel, bool volumetric,
            IProgress<ProgressInformation> progress)
        {
            // Throws ArgumentException before anything is read unless CheckDefaultBinder accepts
            // the set's default binder and an industry is assigned.
            this.CheckInput(colorantSet);

            // First throws InvalidOperationException when the Oid is not in the set, so callers
            // must pass an ingredient of this colorant set.
            var ingredient = colorantSet.ColorantSetIngredient.First(csi => csi.IngredientOid == ingredientOid).Ingredient;
            var calibrationSamples = this.CollectSpecificCalibrationSamples(colorantSet, ingredientOid);

            // Special handling for ink industry
            if (colorantSet.GetIndustryOrDefault().IsInkIndustry)
            {
                // For ink sets with viscosity, this fills the recipes' solvent, ink and viscosity
                // values and recalculates solids before any concentration is read. It runs even
                // for an empty sample list, in which case only the formulation setup happens.
                this.CalculateSolidsFromFormulationConcentrationForPrintingIndustry(colorantSet, ingredientOid, calibrationSamples, progress);
            }

            // Having no calibration samples is not an error: one warning is returned and no
            // optical data row is touched.
            if (calibrationSamples.Count == 0)
            {
                // No CalibrationSamples ==> Nothing to do.
                string message = "No calibration samples at all for ingredient '" + ingredientOid + "'.";
                this.log.Debug(message);
                return new List<ColibriWarning> { new ColibriWarning { Name = "No calibration samples!", Description = message } };
            }

            // This is null when no row exists yet for this model, volumetric flag and geometry.
            // For a binder, GetOpticalDataUserInput then treats the refractive index as default.
            var opticalData = this.GetOpticalData(ingredient, spectrumConditionsRow, scientificEngineModel, volumetric);
            var ingredientArray = this.GetSpecificCalibrationSamplesIngredientArray(ingredient, calibrationSamples, colorantSet);

            // FirstOrDefault looks only at slot 0, so any layout without a binder is rejected. An
            // example is samples that contain no binder recipe while the target itself is not a
            // binder. ingredientArray itself is null only when the ingredient reference is null.
            if (ingredientArray?.FirstOrDefault() == null)
            {
                string message = $"Error: No binder in ingredientArray of the samples for ingredient '{ingredient.Name}' ({ingredientOid}).";
                this.log.Error(message);
                return new List<ColibriWarning> { new ColibriWarning { Name = "No binder!", Description = message } };
            }

            // Writes each sample's per-slot concentrations using this layout. GetRecipe may place
            // further ingredients with positive concentration into empty slots 4 and 5 of
            // ingredientArray, and those slots are then part of every later step.
            this.SolidRecipesToSampleRows(colorantSet, calibrationSamples, FORMULATION_TYPE.Formulation, ingredientArray, ingredient.Oid, progress);

            // Slots 2 and 3 of the layout are the white and black; a binder fit takes over their
            // concentration-correction flags.
            var userInput = this.GetOpticalDataUserInput(opticalData, opticalDataMode, useInitCalcTrick, ingredient, ingredientArray[2], ingredientArray[3]);

            string status = this.CalcOpticalData(calibrationSamples, backings, userInput, scientificEngineModel, spectrumConditionsRow,
                ingredient, updateColorPreview, colorantSet, ingredientArray, volumetric);

            // A non-empty status, either an engine error text or a sample-fill message, becomes
            // one warning named with the localized ERROR literal. Null or empty means success.
            if (!string.IsNullOrEmpty(status))
            {
                return new List<ColibriWarning> { new ColibriWarning { Name = LiteralsResx.ERROR, Description = status } };
            }
            else
            {
                return new List<ColibriWarning>();
            }
        }

        /// <summary>
        /// Both checks are preconditions of every per-ingredient calculation.
        /// </summary>
        private void CheckInput(ColorantSet colorantSet)
        {
            if (!colorantSet.CheckDefaultBinder(this.log))
            {
                throw new ArgumentException("No or more than one default binder selected. ");
            }
            if (!colorantSet.IndustryOid.HasValue)
            {
                throw new ArgumentException("colorantSet.IndustryOid was null.");
            }
        }

        /// <summary>
        /// Maps one sample's solid recipes onto the six layout slots. Binder recipes go to slot 0
        /// (a later one overwrites an earlier one) and the target to slot 1. A recipe whose
        /// ingredient already sits in slots 2 to 5 goes to that slot; slots 2 and 3 are checked
        /// only if the ingredient has a color group. An unlisted ingredient with Concentration
        /// above zero claims the first free extra slot and is also written into ingredients, which
        /// changes the caller's array; a third one throws ApplicationException. Example: B, T and
        /// extra X at 0.2 give [B, T, null, null, X, null].
        /// </summary>
        private SolidRecipe[] GetRecipe(Sample sampleRow,
            Ingredient[] ingredients,
            Guid targetIngredientOid,
            ColorantSet colorantSet)
        {
            // Index i of this array is the slot index used by SetTransientConc and by the pigment
            // list sent to the engine.
            var recipeRows = new SolidRecipe[6];
            // Enumerate solid recipes for current sample row
            foreach (var recipeRow in sampleRow.SolidRecipes)
            {
                // Binder ingredient is stored in first slot
                if (recipeRow.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                {
                    recipeRows[0] = recipeRow;
                }
                // Target ingredient (if not a binder) is stored in second slot
                else if (recipeRow.IngredientOid == targetIngredientOid && recipeRow.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                {
                    recipeRows[1] = recipeRow;

                }
                else
                {
                    // Every recipe other than the binder and the target must belong to the
                    // colorant set; an unknown Oid throws an exception that names the sample and
                    // the recipe.
                    var ingredientRecipe = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == recipeRow.IngredientOid);
                    if (ingredientRecipe == null)
                    {
                        throw new Exception(
                            $"Could not find ingredient with OID ({recipeRow.IngredientOid}) for solid recipe '{recipeRow.IngredientName}' ({recipeRow.Oid}) on sample '{sampleRow.Name}' ({sampleRow.Oid}).");
                    }
                    var ingredientRow = ingredientRecipe.Ingredient;

                    // White index = 2
                    if (ingredientRow.ColorGroup.HasValue)
                    {
                        // Matching compares against the layout's slots 2 and 3, not the color
                        // group alone. A second white in a recipe therefore falls through to the
                        // extra slots.
                        if (ingredients[2] != null && ingredients[2].Oid == ingredientRow.Oid)
                        {
                            recipeRows[2] = recipeRow;
                            continue;
                        }
                        // Black index = 3
                        if (ingredients[3] != null && ingredients[3].Oid == ingredientRow.Oid)
                        {
                            recipeRows[3] = recipeRow;
                            continue;
                        }
                    }
                    // Additional ingredients index = 4 + 5
                    if (ingredients[4] != null && ingredients[4].Oid == ingredientRow.Oid)
                    {
                        recipeRows[4] = recipeRow;
                    }
                    else if (ingredients[5] != null && ingredients[5].Oid == ingredientRow.Oid)
                    {
                        recipeRows[5] = recipeRow;
                    }
                    else
                    {
                        // new measureIntoComponentIndex for additional ingredients
                        if (recipeRow.Concentration > 0)
                        {
                            if (ingredients[4] == null)
                            {
                                recipeRows[4] = recipeRow;
                                ingredients[4] = ingredientRow;
                            }
                            else if (ingredients[5] == null)
                            {
                                recipeRows[5] = recipeRow;
                                ingredients[5] = ingredientRow;
                            }
                            else
                            {
                                throw new ApplicationException("Too many ingredients!");
                            }
                        }
                    }
                }
            }
            return recipeRows;
        }

        /// <summary>
        /// Fills each calibration sample's per-slot concentrations (0 binder, 1 target, 2 white,
        /// 3 black, 4 and 5 additional ingredients) from its solid recipes, in the amount type the
        /// colorant set's formulation type gives. Slots without a recipe keep their value.
        /// </summary>
        private void SolidRecipesToSampleRows(ColorantSet colorantSet, IList<Sample> calibrationSamples, FORMULATION_TYPE formulationType,
            Ingredient[] ingredients, Guid targetIngredientOid, IProgress<ProgressInformation> progress)
        {
            // For non-ink sets, Calculate passes FORMULATION_TYPE.Formulation, which reads
            // concentrations; ink sets always read the formulation amount.
            var amountType = GetAmountType(colorantSet, formulationType);
            foreach (var sample in calibrationSamples)
            {
                // Samples are mapped one after another, so an extra ingredient that one sample
                // claims in slot 4 or 5 is already in place when the next sample is mapped.
                var recipeRows = GetRecipe(sample, ingredients, targetIngredientOid, colorantSet);
                for (int i = 0; i < recipeRows.Length; i++)
                {
                    if (recipeRows[i] != null)
                    {
                        sample.SetTransientConc(i, recipeRows[i].GetAmount(amountType.Enum));
                    }
                }
            }
        }

        /// <summary>
        /// Example: a non-ink set with FORMULATION_TYPE.Formulation yields
        /// AmountType.Concentration, and any other formulation type yields AmountType.Formulation.
        /// An ink set yields AmountType.Formulation whatever type is passed.
        /// </summary>
        private static AmountType GetAmountType(ColorantSet colorantSet, FORMULATION_TYPE colorantSetFormulationType)
        {
            if (!colorantSet.IsInkIndustry())
            {
                return colorantSetFormulationType == FORMULATION_TYPE.Formulation ?
                            AmountType.Concentration : AmountType.Formulation;
            }
            return AmountType.Formulation;
        }

        /// <summary>
        /// Berechnet optische Daten für einen Recipe.
        /// </summary>
        private string CalcOpticalData(IList<Sample> calibrationSamples,
            IList<Substrate> backings,
            OpticalDataUserInput userInput,
            ScientificEngineModel scientificEngineModel,
            SpectrumCondition spectrumCondition,
            Ingredient ingredient,
            bool updateColorPreview,
            ColorantSet colorantSet,
            Ingredient[] ingredients,
            bool volumetric)
        {
            // Remember selected checkbox for all samples.
            this.log.Debug("Started calculation of OpticalData.");
            // Copies each sample's current selection into RememberedSelectedCalibration before the
            // engine requests are built; null is stored as false.
            RememberSelectedSamples(calibrationSamples);

            // FillBacking fills this list with the substrates of the selected samples, and it is
            // then passed to FillCalibrationSamples. The substrate index in each sample DTO is
            // therefore a position in the same list the backing DTOs were built from.
            var substrates = new List<Substrate>();

            // The spectrum condition must declare its value count; a missing count throws before
            // any DTO is built.
            if (!spectrumCondition.ValuesCount.HasValue)
            {
                throw new Exception("Invalid SpectrumCondition, ValuesCount==null");
            }

            // The light uses the engine format chosen for this spectrum condition, the global
            // observer and illuminant, and the condition's bandpass-correction state. The same
            // object serves both engine requests.
            LightDto light = LightDtoFactory.CreateFromLightCalculationParameter(
                FormatDecisionMaker.GetFormatForSe(spectrumCondition),
                (int)ColorimetryGlobals.OBSERVER,
                ColorimetryGlobals.ILLUMINANT,
                spectrumCondition.GetBandpassCorrectedState());

            List<ColibriMeasuredSubstrateDto> backingsSeDto = FillBacking(calibrationSamples, backings, substrates, spectrumCondition);
            // Without any backing there is nothing to fit. Null is returned, which Calculate
            // reports as success, with no warning and no change to the optical data.
            if (backingsSeDto == null || backingsSeDto.Count == 0)
            {
                this.log.Warn("CalcOpticalData No backings ==> Do nothing");
                return null;
            }

            var calibrationSamplesSeDtos = FillCalibrationSamples(calibrationSamples, 
                                                                        substrates, 
                                                                        spectrumCondition, 
                                                                        userInput, 
                                                                        colorantSet,
                                                                        ingredients,
                                                                        ingredient.Oid,
                                                                        out string calibrationSampleFillMessage);

            // A fill message is only logged here; at the end it is also returned as the status
            // when the calculation otherwise succeeds.
            if (!string.IsNullOrEmpty(calibrationSampleFillMessage))
            {
                this.log.WarnFormat("CalcOpticalData->FillSamples() generated a warning: {0}", calibrationSampleFillMessage);
            }

            // Echo level for the first engine request; CheckCalibrationSamples mode sends 0
            // instead.
            int echoLevel = 20;

            if (userInput.OpticalDataMode == OPTICAL_DATA_MODE.CheckCalibrationSamples)
            {
                echoLevel = 0;
            }

            // Other models need existing Kubelka optical data.
            if (scientificEngineModel != ScientificEngineModel.UniversalKubelkaMunk
                && !this.HasData(ingredient, spectrumCondition, ScientificEngineModel.UniversalKubelkaMunk, volumetric))
            {
                // No optical data for the selected spectrumCondition.
                return LiteralsResx.Missing6FluxData;
            }

            // This point is reached only for Kubelka-Munk or when a Kubelka-Munk row exists for
            // the same geometry and volumetric flag; otherwise Missing6FluxData was returned as
            // the status. Pigment inputs and densities both follow the order of the non-null
            // layout slots, and a missing density defaults to 1.
            var (pigmentInputs, densities) = this.GetOpticalDataPigmentInputDtos(userInput, scientificEngineModel, spectrumCondition, colorantSet, ingredients, ingredient, volumetric);

            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("**** Calc.OpticalData Input A ***");
                this.log.Debug("**** CalibrationSamples ***");
                this.log.Debug(calibrationSamplesSeDtos);
                this.log.Debug("**** Pigments ***");
                this.log.Debug(pigmentInputs);
                this.log.Debug("**** Backings ***");
                this.log.Debug(backingsSeDto);
                this.log.Debug("**** Light ***");
                this.log.Debug(light);
            }

            // The conversion runs after the debug dump above, so the logged input shows solids
            // concentrations. The DTO list is changed in place, and both engine requests then use
            // volumetric concentrations.
            if (volumetric)
            {
                this.ConvertToVolumetric(calibrationSamplesSeDtos, densities);
            }

            Selratia.ScientificEngine.Abstractions.ResultDto<List<OpticalDataPigmentResultDto>, ErrorDto, DiagnosticsDto> res;

            // Result blocks the calling thread until the engine's task completes.
            res = this.calc.OpticalData(new OpticalDataSeRequest(calibrationSamplesSeDtos, pigmentInputs, backingsSeDto, light, scientificEngineModel.ToPredictionModelDto(), echoLevel))
                .Result;

            // An engine error ends the calculation before anything is written;
            // HandleOpticalDataError turns the return code into a message.
            if (res.is_error)
            {
                return this.HandleOpticalDataError(res.error);
            }

            // The per-sample fits are used only for debug logging.
            List<CalibrationSampleFitDto> dirtyCalc = res.diagnostics.calibration_sample_prediction_result.calculated_calibration_samples;

            OpticalDataPigmentResultDto[] unusedPigments = res.result.ToArray();

            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("**** Calc.OpticalData Output ***");
                this.log.Debug("**** CalibrationSampleFits ***");
                this.log.Debug(dirtyCalc);
            }

            // Results are written for every pigment the engine returned, not only the target, and
            // those ingredients' flags are updated from userInput. CheckCalibrationSamples mode
            // leaves all stored data unchanged.
            if (userInput.OpticalDataMode != OPTICAL_DATA_MODE.CheckCalibrationSamples)
            {
                this.FillOpticalData(scientificEngineModel, unusedPigments, userInput, ingredients, spectrumCondition, volumetric);
            }

            // The second request runs only in modes that have just written data.
            if (userInput.OpticalDataMode != OPTICAL_DATA_MODE.CheckCalibrationSamples)
            {
                // The second request uses echo level 0. The used flags below are set through
                // record with-expressions, which create copies, so the list is replaced rather
                // than edited.
                echoLevel = 0;

                // Mark all calibration samples as used.
                calibrationSamplesSeDtos = calibrationSamplesSeDtos.Select(c => c with
                {
                    CalibrationSampleDto = c.CalibrationSampleDto with
                    {
                        used = true
                    }
                }).ToList();

                if (this.log.IsDebugEnabled)
                {
                    this.log.Debug("**** Calc.OpticalData Input B ***");
                    this.log.Debug("**** CalibrationSamples ***");
                    this.log.Debug(calibrationSamplesSeDtos);
                    this.log.Debug("**** Pigments ***");
                    this.log.Debug(pigmentInputs);
                    this.log.Debug("**** Backings ***");
                    this.log.Debug(backingsSeDto);
                    this.log.Debug("**** Light ***");
                    this.log.Debug(light);
                }
                // This request reuses the pigment inputs built before the first request. Only its
                // error result and its logged diagnostics affect the outcome; its pigment results
                // are not stored.
                res = this.calc.OpticalData(new OpticalDataSeRequest(calibrationSamplesSeDtos, pigmentInputs, backingsSeDto, light, scientificEngineModel.ToPredictionModelDto(), echoLevel))
                    .Result;

                if (res.is_error)
                {
                    return this.HandleOpticalDataError(res.error);
                }

                dirtyCalc = res.diagnostics.calibration_sample_prediction_result.calculated_calibration_samples;

                if (this.log.IsDebugEnabled)
                {
                    this.log.Debug("**** Calc.OpticalData Output ***");
                    this.log.Debug("**** CalibrationSampleFits ***");
                    this.log.Debug(dirtyCalc);
                }
            }

            // The preview covers only this ingredient, unlike the batch paths, which recalculate
            // the whole set.
            if (updateColorPreview)
            {
                this.colorantSetPreviewCalculator.CalculateColorPreview(colorantSet, spectrumCondition, new[] { ingredient }, true);
            }

            this.log.DebugFormat("Finished calculation of OpticalData with the following status: {0}", calibrationSampleFillMessage);
            // The sample-fill message, if any, becomes the status; otherwise null signals success.
            if (string.IsNullOrEmpty(calibrationSampleFillMessage))
            {
                return null;
            }
            else
            {
                return calibrationSampleFillMessage;
            }
        }

        /// <summary>
        /// Builds one engine DTO for each calibration sample whose substrate is in backingList. A
        /// sample with no substrate, or whose substrate no selected sample uses, is skipped. A
        /// sample without thickness throws. Each DTO carries the sample config, the slot
        /// concentrations, the backing index, a used flag, the measurement for this spectrum
        /// condition and the transparency flag.
        /// </summary>
        private List<ColibriCalibrationSampleDto> FillCalibrationSamples(IList<Sample> calibSamples, IList<Substrate> backingList, SpectrumCondition currentSpectrumCondition, OpticalDataUserInput userInput, ColorantSet colorantSet, Ingredient[] ingredients, Guid targetIngredientOid, out string stringErr)
        {
            // The message output starts empty.
            stringErr = "";
            List<ColibriCalibrationSampleDto> calibrationSampleDtos = new List<ColibriCalibrationSampleDto>(calibSamples.Count);

            // Empty input returns an empty list before the spectrum condition is validated.
            if (calibSamples.Count == 0)
            {
                return calibrationSampleDtos;
            }

            if (!currentSpectrumCondition.ValuesCount.HasValue)
            {
                throw new Exception("Invalid spectrum conditions, values count is null.");
            }

            foreach (var sampleRow in calibSamples)
            {
                // Samples without a substrate, or whose substrate is not in backingList, are
                // skipped. Sample DTOs therefore only reference substrates that can be found in backingList.
                if (sampleRow?.SubstrateOid != null && backingList.Any(s => s.Oid == sampleRow.SubstrateOid.Value))
                {
                    if (!sampleRow.Thickness.HasValue)
                    {
                        throw new Exception("sampleRow.Thickness == null");
                    }

                    // Topcoat defaults to false when unset; the optical-contact flag comes from
                    // the set's sub-industry.
                    var sampleConfig = new SampleConfigDto(
                        sampleRow.Topcoat.GetValueOrDefault(),
                        0.0,
                        colorantSet.GetSubIndustryOrDefault().HasOpticalContact,
                        sampleRow.Thickness.Value);

                    // The same sample is looked up again by Oid, so recipeSample is sampleRow
                    // itself unless two entries share an Oid.
                    var recipeSample = calibSamples.First(s => s.Oid == sampleRow.Oid);
                    var recipeRows = GetRecipe(recipeSample, ingredients, targetIngredientOid, colorantSet);

                    var pigments = new List<ComponentConcentrationDto>();
                    // Slot 0 is always sent, with concentration 0.0 when the sample has no binder
                    // recipe; other slots are sent only when the sample has a recipe for them. For
                    // an empty slot 0 the Oid is taken from ingredients[0], which Calculate
                    // guarantees by rejecting layouts without a binder.
                    for (int i = 0; i < recipeRows.Length; i++)
                    {
                        var solidRecipeRow = recipeRows[i];
                        // The binder is always passed, with zero concentration if it is missing in the recipe.
                        if (solidRecipeRow != null || i == 0)
                        {
                            double conc = 0.0;
                            if (solidRecipeRow != null)
                            {
                                // Only finite concentrations are accepted. Null, NaN or infinity
                                // abort the whole calculation with an exception.
                                if (!solidRecipeRow.Concentration.HasValue)
                                {
                                    throw new Exception("solidRecipeRow.Concentration was null");
                                }
                                if (double.IsNaN(solidRecipeRow.Concentration.Value) || double.IsInfinity(solidRecipeRow.Concentration.Value))
                                {
                                    throw new Exception("solidRecipeRow.Concentration was invalid");
                                }
                                conc = solidRecipeRow.Concentration.Value;
                            }
                            // The engine index is the calibration sample service's position of the
                            // ingredient in the layout; when there is no recipe, the layout slot's
                            // Oid is used.
                            pigments.Add(new ComponentConcentrationDto(
                                this.calibrationSampleService.IngredientIndex(ingredients, solidRecipeRow?.IngredientOid ?? ingredients[i].Oid), conc));
                        }
                    }

                    var measurement = this.spectrumMeasurementService.GetMeasurement(sampleRow, currentSpectrumCondition);

                    // A sample is marked used when it is selected for calibration (or the mode is
                    // CheckCalibrationSamples) and it has a concentration above 1E-07 in a slot
                    // being fitted. Example: for a pigment target only slot 1 is selected, so a
                    // selected sample with CalibrationColorantConc 0 is sent as unused.
                    var calibSeDto = new CalibrationSampleDto(
                        sampleConfig,
                        sampleRow.Oid,
                        pigments,
                        backingList.FindIndex(s => s.Oid == sampleRow.SubstrateOid.Value),
                        (sampleRow.SelectedCalibration == true || userInput.OpticalDataMode == OPTICAL_DATA_MODE.CheckCalibrationSamples)
                            && IsIngredientUsedInSample(sampleRow, userInput.Selected),
                        measurement.NumberOfMeasurements,
                        measurement.RemissionOverWhite,
                        measurement.RemissionOverBlack,
                        userInput.IsTransparent);
                    // The DTO is wrapped together with the condition's bandpass-correction state,
                    // converted to the compute-side representation.
                    calibrationSampleDtos.Add(new ColibriCalibrationSampleDto(calibSeDto, 
                        currentSpectrumCondition.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute()));
                }
            }
            return calibrationSampleDtos;
        }

        /// <summary>
        /// Builds the engine's pigment inputs for the non-null layout slots, pairing each
        /// ingredient with its selected flag and its slot index; selected pigments are the ones
        /// being fitted. The matching densities are returned alongside.
        /// </summary>
        private Tuple<List<ColibriOpticalDataPigmentInputDto>, double[]> GetOpticalDataPigmentInputDtos(
            OpticalDataUserInput userInput,
            ScientificEngineModel scientificEngineModel,
            SpectrumCondition spectrumCondition,
            ColorantSet colorantSet,
            Ingredient[] ingredients,
            Ingredient selectedIngredient,
            bool isVolumetric)
        {
            // The layout from Calculate always has six slots, so this check only guards other
            // array sizes.
            if (ingredients.Length > 6)
            {
                throw new ApplicationException("Too many ingredients are used in the calibration samples.");
            }

            // Zip stops at the shorter sequence, so userInput.Selected must have at least as many
            // entries as the layout. The third component keeps the original slot index after null
            // slots are filtered out.
            var indexedIngredients = ingredients.Zip(userInput.Selected, (i, s) => (i, s)).Zip(Enumerable.Range(0, ingredients.Length), (p, n) => (p.i, p.s, n))
                .Where(t => t.Item1 != null)
                .ToArray();

            var pigments = indexedIngredients.Select(t => ToOpticalDataPigmentInputDto(t.Item1, t.Item2, t.Item3))
                .ToList();

            // Densities line up with the pigment list; an ingredient without a density counts as
            // 1.
            var densities = indexedIngredients.Select(t => t.Item1.Density ?? 1).ToArray();

            return new Tuple<List<ColibriOpticalDataPigmentInputDto>, double[]>(pigments, densities);

            ColibriOpticalDataPigmentInputDto ToOpticalDataPigmentInputDto(Ingredient ingredient, bool selected, int index)
            {
                // The same format is used for every pigment of this condition.
                int format = FormatDecisionMaker.GetFormatForSe(spectrumCondition);
                OpticalData opticalDataRow;

                // Picks the stored row that seeds each pigment. For Kubelka-Munk CALCULATE, fitted
                // pigments start without data and the others use their Kubelka-Munk row. For
                // Multiflux CALCULATE, fitted pigments start from their Kubelka-Munk row and the
                // others use their Multiflux row. For REFINE, fitted pigments start without data
                // and the others use the chosen model's row. Every other mode, such as
                // AtSolidsConcentration, uses the chosen model's row for all pigments.
                switch (scientificEngineModel, userInput.OpticalDataMode)
                {
                    case (ScientificEngineModel.UniversalKubelkaMunk, OPTICAL_DATA_MODE.CALCULATE):
                        {
                            opticalDataRow = selected
                                ? null
                                : this.GetOpticalData(ingredient, spectrumCondition, ScientificEngineModel.UniversalKubelkaMunk, isVolumetric);
                            break;
                        }
                    case (ScientificEngineModel.Multiflux, OPTICAL_DATA_MODE.CALCULATE):
                        {
                            opticalDataRow = selected
                                ? this.GetOpticalData(ingredient, spectrumCondition, ScientificEngineModel.UniversalKubelkaMunk, isVolumetric)
                                : this.GetOpticalData(ingredient, spectrumCondition, ScientificEngineModel.Multiflux, isVolumetric);
                            break;
                        }
                    case (_, OPTICAL_DATA_MODE.REFINE):
                        {
                            opticalDataRow = selected
                                ? null
                                : this.GetOpticalData(ingredient, spectrumCondition, scientificEngineModel, isVolumetric);
                            break;
                        }
                    default:
                        {
                            opticalDataRow = this.GetOpticalData(ingredient, spectrumCondition, scientificEngineModel, isVolumetric);
                            break;
                        }
                }

                // A fitted pigment takes its concentration-correction flag from userInput by slot:
                // binder slot 0 false, slots 1 and 2 IsWithConcCorr, black slot 3
                // IsWithConcCorrBlack, extras false. A pigment not being fitted uses its stored
                // IsConcCorr and throws when that is null. Binders also carry the calibration
                // titer, the opaque flag and a refractive-index array; other components get 0.0,
                // false and an empty array.
                var pigmentDto = new OpticalDataPigmentInputDto { used = selected,
                config = new PigmentConfigDto(
                        ingredient.Oid,
                        ingredient.Name,
                        scientificEngineModel.ToPredictionModelDto(),
                        format,
                        ComponentTypeWrapper.GetComponentType(ingredient),
                        ingredient.IsBinder() ?
                            this.ingredientSetFactory.GetCalibrationTiter(colorantSet) : 0.0,
                            (selected) ?
                            index switch
                            {
                                0 => false,
                                3 => userInput.IsWithConcCorrBlack,
                                2 => userInput.IsWithConcCorr,
                                1 => userInput.IsWithConcCorr,
                                _ => false
                            }
                            :
                                ingredient.IsConcCorr ??
                                throw new Exception("IsConcentrationCorrection can not be null for an used pigment."),
                        ingredient.IsBinder() ? userInput.IsBinderOpaque : false,
                        ingredient.IsBinder() ?
                            this.GetRefractiveIndexOfBinder(colorantSet, selectedIngredient, opticalDataRow, userInput, selected, format)
                            : Array.Empty<double>()
                    ),
                optical_data = this.GetPigmentOpticalData(ingredient, opticalDataRow, format) };
                // The DTO is wrapped with the condition's bandpass-correction state, as for the
                // calibration samples.
                return new ColibriOpticalDataPigmentInputDto(pigmentDto, spectrumCondition.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute());
            }
        }

        /// <summary>
        /// Converts a stored row to the engine format with NaN values replaced: tau by 10.0, omega
        /// by 0.9, concentration correction by 1.0, and the three parameter arrays by 0.5, 0.0 and
        /// 0.0. Empty parameter arrays stay empty. A null row gives null, so the engine receives no
        /// starting data for that pigment.
        /// </summary>
        private PigmentOpticalDataDto GetPigmentOpticalData(Ingredient ingredient, OpticalData opticalDataRow, int format)
        {
            // Binders send zeros as concentration correction because their BrArray holds the
            // refractive index instead, which is how FillOpticalData writes it.
            double[] GetConcentrationCorrection()
            {
                if (!ingredient.IsBinder())
                {
                    return GetNonNaNValues(opticalDataRow.BrArray, format, 1.0);
                }
                return Enumerable.Repeat(0.0, format).ToArray();
            }

            double[] CleanUpIfNonEmpty(double[] values, double defaultValue)
            {
                if (values == null || values.Length == 0)
                {
                    return Array.Empty<double>();
                }
                return GetNonNaNValues(values, format, defaultValue);
            }

            if (opticalDataRow == null)
            {
                return null;
            }

            var pigmentDto = new PigmentOpticalDataDto(
                    GetNonNaNValues(opticalDataRow.TauArray, format, 10.0),
                    GetNonNaNValues(opticalDataRow.OmegaArray, format, 0.9),
                    GetConcentrationCorrection(),
                    CleanUpIfNonEmpty(opticalDataRow.Param0Array, 0.5),
                    CleanUpIfNonEmpty(opticalDataRow.Param1Array, 0.0),
                    CleanUpIfNonEmpty(opticalDataRow.Param2Array, 0.0)
                );

            return pigmentDto;
        }

        /// <summary>
        /// Resamples the array to the requested format through the spectrum helper, then replaces
        /// the NaN entries of the resampled array with defaultValue.
        /// </summary>
        private double[] GetNonNaNValues(double[] value, int format, double defaultValue)
        {
            var values = this.spectrumHelper.ConvertSpectrumFormat(value, format);
            this.spectrumHelper.MakeNonNaN(values, defaultValue);
            return values;
        }

        /// <summary>
        /// Returns whether the sample has a concentration above 1E-07 in any slot being fitted.
        /// Example: a binder target selects slots 0 to 3, so a sample with only a positive
        /// CalibrationWhiteConc counts as used. Any exception during the checks also makes the
        /// sample count as used.
        /// </summary>
        private static bool IsIngredientUsedInSample(Sample sampleRow, bool[] selected)
        {
            try
            {
                if (selected[0] && sampleRow.CalibrationBinderConc > 1E-07)
                {
                    return true;
                }
                if (selected[1] && sampleRow.CalibrationColorantConc > 1E-07)
                {
                    return true;
                }
                if (selected[2] && sampleRow.CalibrationWhiteConc > 1E-07)
                {
                    return true;
                }
                if (selected[3] && sampleRow.CalibrationBlackConc > 1E-07)
                {
                    return true;
                }
                if (selected[4] && sampleRow.CalibrationAdditionalIngredient1Conc > 1E-07)
                {
                    return true;
                }
                if (selected[5] && sampleRow.CalibrationAdditionalIngredient2Conc > 1E-07)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Replaces each sample's pigment concentrations with volumetric ones. The concentrations
        /// and the densities looked up by each pigment's engine index go to the
        /// volumetric-gravimetric service, and the results are written back position by position.
        /// The lists are changed in place, so the caller sees the new values. densities must have
        /// an entry for every index used.
        /// </summary>
        public void ConvertToVolumetric(List<ColibriCalibrationSampleDto> calibrationSampleDtos, double[] densities)
        {
            foreach (var c in calibrationSampleDtos)
            {
                var concs = c.CalibrationSampleDto.pigments.Select(p => p.concentration).ToArray();
                var pigmentDensities = c.CalibrationSampleDto.pigments.Select(p => densities[p.index]).ToArray();
                double[] volConcs = this.volumetricGravimetricService.FromSolidsToVolumetricContent(concs, pigmentDensities);

                for (int i = 0; i < c.CalibrationSampleDto.pigments.Count; i++)
                {
                    c.CalibrationSampleDto.pigments[i] = c.CalibrationSampleDto.pigments[i] with { concentration = volConcs[i] };
                }
            }
        }

        /// <summary>
        /// Null entries are skipped, and an unset selection is remembered as false.
        /// </summary>
        private static void RememberSelectedSamples(IList<Sample> calibrationSampleBo)
        {
            foreach (var sample in calibrationSampleBo)
            {
                if (sample != null)
                {
                    sample.RememberedSelectedCalibration = sample.SelectedCalibration ?? false;
                }
            }
        }

        /// <summary>
        /// Check whether optical data exist.
        /// </summary>
        private bool HasData(Ingredient ingredient, SpectrumCondition spectrumCondition, ScientificEngineModel scientificEngineModel, bool volumetric)
        {
            return this.GetOpticalData(ingredient, spectrumCondition, scientificEngineModel, volumetric) != null;
        }

        /// <summary>
        /// First adds to backingIList the substrate of each sample selected for calibration, unless
        /// that substrate is already listed (compared by Oid), taking it from backings; an Oid
        /// missing from backings is only logged. Then converts every listed substrate to a
        /// measured-substrate DTO for the spectrum condition, in list order, and throws
        /// IncompatibleSubstrateException for a substrate without measurements. The order matters
        /// because sample DTOs refer to substrates by their index in backingIList.
        /// </summary>
        private List<ColibriMeasuredSubstrateDto> FillBacking(IList<Sample> sampleDs, 
            IList<Substrate> backings,
            IList<Substrate> backingIList,
            SpectrumCondition currentSpectrumCondition)
        {
            foreach (Sample sampleRow in sampleDs)
            {
                if (sampleRow?.SelectedCalibration != null && sampleRow.SelectedCalibration != false)
                {
                    if (sampleRow.SubstrateOid != null && backingIList.FindIndex(s => s.Oid == sampleRow.SubstrateOid.Value) == -1)
                    {
                        Substrate backing = backings.FirstOrDefault(b => b.Oid == sampleRow.SubstrateOid.Value);
                        if (backing == null)
                        {
                            log.Debug("Veeery strange.");
                        }
                        else
                        {
                            backingIList.Add(backing);
                        }
                    }
                }
            }

            List<ColibriMeasuredSubstrateDto> backingList = new List<ColibriMeasuredSubstrateDto>();

            foreach (Substrate backingRow in backingIList)
            {
                if (backingRow.Measurements.Count > 0)
                {
                    ColibriMeasuredSubstrateDto substrate = this.poco2SeSubstrateWrapper.GetSubstrateDto(backingRow, currentSpectrumCondition);
                    backingList.Add(substrate);
                }
                else
                {
                    throw new IncompatibleSubstrateException(
                              "Cannot find Substrate for Sample: " + backingRow.Name
                          );
                }
            }

            return backingList;
        }
        #endregion

        #region Ausgumentung

        /// <summary>
        /// Returns the first row with the same model, volumetric flag and geometry code, or null.
        /// No other property of the spectrum condition is compared, so two conditions with the same
        /// geometry share one row.
        /// </summary>
        public OpticalData GetOpticalData(Ingredient ingredient, SpectrumCondition spectrumCondition, ScientificEngineModel scientificEngineModel, bool volumetric)
        {
            var geometryType = Spectrometer.Abstractions.Constants.GeometryType.GetGeometryType(spectrumCondition.Geometry);
            return ingredient.OpticalDatas.FirstOrDefault(od => od.ScientificEngineModel == scientificEngineModel &&
            od.Volumetric == volumetric && od.SpectrumCondition.Geometry == geometryType.Code);
        }

        /// <summary>
        /// Determines whether an instance of <see cref="OpticalData"/> has no refractive index (`Br`) values
        /// or values equal to the default refractive index.
        /// </summary>
        /// <param name="opticalData">The optical data to check for default refractive index values.</param>
        /// <returns>
        /// <c>true</c> if the refractive index values are missing or equal to the default ones; otherwise, <c>false</c>.
        /// </returns>
        private bool IsOpticalDataWithDefaultRefractiveIndex(OpticalData opticalData)
        {
            // A missing row or a missing Br array counts as default.
            if (opticalData?.BrArray == null) return true;

            var format = opticalData.BrArray.Length;

            double[] br = opticalData.BrArray;
            double[] defaults = this.GetDefaultRefractiveIndex(format);
            // Compares against defaults of the same length; a norm of differences above 1e-7
            // counts as a user-defined index.
            if (this.linAl.NormOfPairwiseDifferences(br, defaults) > 1e-7)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses the refractive index sent for a binder. A binder not being fitted sends its
        /// stored Br, resampled with NaN replaced by 1.0, or null when it has no stored row. A
        /// fitted binder uses userInput.RefractiveIndex when the calculated ingredient is itself a
        /// binder and its stored index was not default. Otherwise the defaults are used: 1.1 for
        /// every value in fiber sets, the DefaultRefractiveIndexOfBinder values for all other sets.
        /// Example: a stored Br starting with 1.5 gives an array of 1.5 repeated format times.
        /// </summary>
        private double[] GetRefractiveIndexOfBinder(ColorantSet colorantSet, Ingredient selectedIngredient, OpticalData opticalData, OpticalDataUserInput userInput, bool used, int format)
        {
            if (!used)
            {
                // For unused pigments we want in any case optical data from the database for Kubelka Model.
                // For Multiflux Model the database optical data would be overwritten by the calculated data if the pigment is used in another spectrum condition.
                this.log.Debug("Pigment of opticalData is not used, therefore we don't change the refractive index.");
                return opticalData != null ? this.GetNonNaNValues(opticalData.BrArray, format, 1.0) : null;
            }

            var userRefractiveIndex = selectedIngredient.IsBinder() && !userInput.IsRefractiveIndexDefault ? userInput.RefractiveIndex : 0.0;
            // Magnitudes below 1E-07, including the 0.0 used for non-binder targets and for
            // default indices, fall through to the defaults.
            if (!(Math.Abs(userRefractiveIndex) < 1E-07))
            {
                this.log.DebugFormat("The  refractive index is defined by the user: {0}", userRefractiveIndex);
                return Enumerable.Repeat(userRefractiveIndex, format).ToArray();
            }
            else
            {
                this.log.DebugFormat("The  refractive index is {0} and therefore less than EPSILON, so we will use the default refractive index instead.", userRefractiveIndex);
                if (colorantSet.IsFibers())
                {
                    this.log.Debug("We use the default refractive index for the fibers industry.");
                    return Enumerable.Repeat(1.1, format).ToArray();
                }

                this.log.Debug("We use the default refractive index for all industries except fibers.");
                return DefaultRefractiveIndexOfBinder.Value(format);
            }
        }

        private double[] GetDefaultRefractiveIndex(int format)
        {
            return DefaultRefractiveIndex.Get(format);
        }
        #endregion

        #region  FillOpticalData
        /// <summary>
        /// Forwards one engine result's config and optical data to the mapping below.
        /// </summary>
        private void FillOpticalData(OpticalDataPigmentResultDto pigment, OpticalData opticalData)
        {
            this.FillOpticalData(pigment.config, pigment.optical_data, opticalData);
        }

        private void FillOpticalData(PigmentConfigDto pigmentConfigDto, PigmentOpticalDataDto opticalDataDto, OpticalData opticalData)
        {
            // Field mapping from engine result to stored row: omega and tau one to one, lambda to
            // Param0, g_f to Param1, g_b to Param2; Param3 and Param4 are left as they are.
            // BrArray gets the concentration correction for non-binders and the config's
            // refractive index for binders.
            opticalData.OmegaArray = opticalDataDto.omega;
            opticalData.TauArray = opticalDataDto.tau;
            opticalData.Param0Array = opticalDataDto.lambda;
            opticalData.Param1Array = opticalDataDto.g_f;
            opticalData.Param2Array = opticalDataDto.g_b;
            opticalData.BrArray = pigmentConfigDto.component_type != ComponentType.BINDER ?
                opticalDataDto.concentration_correction
                : pigmentConfigDto.refractive_index;
        }

        /// <summary>
        /// For each engine result, finds the ingredient in the layout by Oid (First throws if none
        /// matches), gets or creates its row for this model, volumetric flag and geometry, writes
        /// the arrays and stores the user-input flags on the ingredient. Later runs read back the
        /// IsConcCorr and IsTransparent values stored here, in GetOpticalDataUserInput and for
        /// pigments not being fitted.
        /// </summary>
        private void FillOpticalData(ScientificEngineModel theScientificEngineModel, OpticalDataPigmentResultDto[] opticalDataPigmentResultDtos, OpticalDataUserInput userInput, Ingredient[] usedIngredients, SpectrumCondition spectrumCondition, bool volumetric)
        {
            // A null or empty result array leaves all rows and flags untouched.
            if (opticalDataPigmentResultDtos == null || opticalDataPigmentResultDtos.Length == 0)
            {
                return;
            }

            foreach (var pigment in opticalDataPigmentResultDtos)
            {
                Ingredient usedIngredient = usedIngredients
                    .First(ingredient => ingredient != null && ingredient.Oid == pigment.config.guid);

                var opticalDataRow = this.GetOpticalData(usedIngredient, spectrumCondition, theScientificEngineModel, volumetric);
                if (opticalDataRow == null)
                {
                    opticalDataRow = this.AddNewEmptyOpticalData(usedIngredient, spectrumCondition, theScientificEngineModel, volumetric);
                }
                else
                {
                    this.log.DebugFormat("opticalDataRow: {0}", opticalDataRow.Oid);
                }
                this.FillOpticalData(pigment, opticalDataRow);

                // Slot 0 gets IsBinderOpaque, slot 3 gets IsWithConcCorrBlack, and every other
                // slot gets IsWithConcCorr.
                if (pigment.config.guid == usedIngredients[0]?.Oid) // NonDefault Binder
                {
                    usedIngredient.IsConcCorr = userInput.IsBinderOpaque;
                }
                else if (pigment.config.guid == usedIngredients[3]?.Oid) // Black
                {
                    usedIngredient.IsConcCorr = userInput.IsWithConcCorrBlack;
                }
                else // White / NonDefault Pigment
                {
                    usedIngredient.IsConcCorr = userInput.IsWithConcCorr;
                }
                usedIngredient.IsTransparent = userInput.IsTransparent;
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Returns the samples of the target ingredient's calibrations that have a solid recipe for
        /// it. Every ingredient link in the set must have its Ingredient loaded, even links not
        /// asked for. A calibration without a sample, or a sample without a recipe for the target,
        /// throws unless the ignore-errors import context is active; in that case it is skipped.
        /// </summary>
        private List<Sample> CollectSpecificCalibrationSamples(ColorantSet colorantSet, Guid ingredientOid)
        {
            List<Sample> res = new List<Sample>();
            foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
            {
                if (colorantSetIngredient.Ingredient == null)
                {
                    throw new Exception("colorantSetIngredient.Ingredient was null.");
                }

                if (colorantSetIngredient.IngredientOid == ingredientOid)
                {
                    foreach (var ingredientCalibration in colorantSetIngredient.Ingredient.IngredientCalibrations)
                    {
                        if (ingredientCalibration.Sample == null)
                        {
                            if (!IfsxIgnoreErrorsImportContext.IgnoreErrors)
                            {
                                throw new Exception("ingredientCalibration.Sample was null.");
                            }
                            continue;
                        }

                        var exists = ingredientCalibration.Sample.SolidRecipes.Any(r => r.IngredientOid == ingredientOid);
                        if (!exists)
                        {
                            if (!IfsxIgnoreErrorsImportContext.IgnoreErrors)
                            {
                                throw new Exception($"There should be at least one SolidRecipe with the ingredientOid '{ingredientOid}'");
                            }
                            continue;
                        }
                        res.Add(ingredientCalibration.Sample);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the user input for one run. For a binder target, the white and black
        /// concentration-correction flags come from the layout's white and black (false if absent
        /// or unset) and the opaque flag from the binder's IsConcCorr; the refractive index is
        /// BrArray[0] when the stored Br is not default. For other targets, opaque and black
        /// correction are true, the refractive index is default, and the white flag, which slot 1
        /// also uses, is the target's IsConcCorr. Transparency is the stored flag unless
        /// useInitCalcTrick overrides it.
        /// </summary>
        private OpticalDataUserInput GetOpticalDataUserInput(OpticalData opticalData, OPTICAL_DATA_MODE opticalDataMode, bool useInitCalcTrick,
            Ingredient chosenIngredient, Ingredient ingredientWhite, Ingredient ingredientBlack)
        {
            bool[] selected = this.GetSelectedBooleanArray(chosenIngredient);

            bool isWhiteConcentrationCorrection, isRefrectiveIndexIsDefault, isBlackConcentrationCorrection, isBinderOpaque;
            // Starting value, replaced only for a binder with a non-default stored index.
            double refractiveIndex = 1.0;
            if (chosenIngredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
            {
                if (ingredientWhite != null)
                {
                    isWhiteConcentrationCorrection = false;
                    if (ingredientWhite.IsConcCorr.HasValue)
                    {
                        isWhiteConcentrationCorrection = ingredientWhite.IsConcCorr.Value;
                    }
                }
                else
                {
                    isWhiteConcentrationCorrection = false;
                }
                isBlackConcentrationCorrection = false;
                if (ingredientBlack != null)
                {
                    if (ingredientBlack.IsConcCorr.HasValue)
                    {
                        isBlackConcentrationCorrection = ingredientBlack.IsConcCorr.Value;
                    }
                }
                isBinderOpaque = false;
                if (chosenIngredient.IsConcCorr.HasValue)
                {
                    isBinderOpaque = chosenIngredient.IsConcCorr.Value;
                }
                isRefrectiveIndexIsDefault = false;
                if (this.IsOpticalDataWithDefaultRefractiveIndex(opticalData))
                {
                    isRefrectiveIndexIsDefault = true;
                }
                else
                {
                    refractiveIndex = opticalData.BrArray[0];
                }
            }
            else
            {
                isBinderOpaque = true;
                isBlackConcentrationCorrection = true;
                isRefrectiveIndexIsDefault = true;
                isWhiteConcentrationCorrection = false;
                if (chosenIngredient.IsConcCorr.HasValue)
                {
                    isWhiteConcentrationCorrection = chosenIngredient.IsConcCorr.Value;
                }
            }

            bool isTransparent = false;
            if (chosenIngredient.IsTransparent.HasValue)
            {
                isTransparent = chosenIngredient.IsTransparent.Value;
            }

            // Example: with the trick on, a pigment stored as not transparent is fitted as
            // transparent in the CALCULATE run and as not transparent in the AtSolidsConcentration
            // run. With the trick off, or in other modes, the stored flag stays.
            if (useInitCalcTrick && opticalDataMode == OPTICAL_DATA_MODE.CALCULATE)
            {
                isTransparent = true;
            }
            else if (useInitCalcTrick && opticalDataMode == OPTICAL_DATA_MODE.AtSolidsConcentration)
            {
                isTransparent = false;
            }
            var userInput = new OpticalDataUserInput(selected, isTransparent, isBinderOpaque, isWhiteConcentrationCorrection, isBlackConcentrationCorrection,
                isRefrectiveIndexIsDefault, refractiveIndex, opticalDataMode);
            return userInput;
        }

        /// <summary>
        /// Marks which slots the engine fits: only slot 1 for a non-binder target, and slots 0 to 3
        /// (binder, target, white, black) for a binder target. The extra slots are never fitted.
        /// </summary>
        private bool[] GetSelectedBooleanArray(Ingredient chosenIngredient)
        {
            bool[] selected = new bool[] { false, true, false, false, false, false };
            // pigment = 1 -- binder = 0 -- white = 2 --  black = 3 -- other = 4 and 5
            if (chosenIngredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
            {
                selected = new bool[] { true, true, true, true, false, false };
            }

            return selected;
        }

        /// <summary>
        /// Builds the six-slot layout from every ingredient that has a recipe with a concentration
        /// in the given samples. More than six distinct ingredients throws ApplicationException.
        /// More than two ingredients left for the extra slots push index to 6 and throw
        /// IndexOutOfRangeException. Afterwards, the target is placed in its slot if no recipe
        /// named it, and recommended binder, white and black fallbacks fill empty slots 0, 2 and 3.
        /// </summary>
        private Ingredient[] GetSpecificCalibrationSamplesIngredientArray(Ingredient targetIngredient, IList<Sample> calibrationSamplesWithIngredients, ColorantSet colorantSet)
        {
            if (targetIngredient == null)
            {
                return null;
            }

            HashSet<Ingredient> ingredientSet = new HashSet<Ingredient>();
            foreach (var sampleRow in calibrationSamplesWithIngredients)
            {
                foreach (SolidRecipe solidRecipeRow in sampleRow.SolidRecipes)
                {
                    // Recipes with a null concentration do not count toward the layout.
                    if (solidRecipeRow == null || solidRecipeRow.Concentration == null)
                    {
                        continue;
                    }
                    var ingredientOid = solidRecipeRow.IngredientOid;
                    // Every recipe ingredient must belong to the colorant set; otherwise the
                    // exception names the recipe, the sample and the target.
                    var colorantSetIngredient = colorantSet
                        .ColorantSetIngredient
                        .FirstOrDefault(ic => ic.IngredientOid == ingredientOid)
                            ?? throw new Exception("Could not find Ingredient (" + ingredientOid +
                                        ") from SolidRecipe '" + solidRecipeRow.IngredientName +
                                        "' (" + solidRecipeRow.IngredientOid + ") from Sample '" +
                                        sampleRow.Name + "' (" + sampleRow.Oid +
                                        ")for ingredient '" + targetIngredient.Name + "'.");
                    var ingredientRow = colorantSetIngredient.Ingredient;
                    ingredientSet.Add(ingredientRow);
                }
            }

            // Six is the number of layout slots.
            if (ingredientSet.Count > 6)
            {
                throw new ApplicationException("More than " + 6 + " ingredients in a recipe.");
            }

            var ingredientList = ingredientSet.ToList();

            // pigment = 1 -- binder = 0 -- white = 2 --  black = 3 -- other = 4 and 5
            int index = 4;
            var calibrationSampleIngredients = new Ingredient[6];

            // Order:
            // Binder (Index 0) ==> targetIngredient when binder
            // Colorant (Index 1) ==> targetIngredient when not binder
            // White (Index 2)
            // Black (Index 3)
            // Others (Index 4,...)

            foreach (var ingredient in ingredientList)
            {
                // The HashSet's enumeration order decides which of several whites or blacks gets
                // slot 2 or 3; the rest go to the extra slots.
                if (ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                {
                    // Add in binder
                    calibrationSampleIngredients[0] = ingredient;
                }
                else if (ingredient.Oid == targetIngredient.Oid && ingredient.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                {
                    // Add ingredient in question in slot 2
                    calibrationSampleIngredients[1] = ingredient;
                }
                else if (ingredient.IsWhite() && calibrationSampleIngredients[2] == null)
                {
                    calibrationSampleIngredients[2] = ingredient;
                }
                else if (ingredient.IsBlack() && calibrationSampleIngredients[3] == null)
                {
                    calibrationSampleIngredients[3] = ingredient;
                }
                else
                {
                    calibrationSampleIngredients[index++] = ingredient;
                }
            }

            if (calibrationSampleIngredients[0] == null && targetIngredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
            {
                calibrationSampleIngredients[0] = targetIngredient;
            }

            if (calibrationSampleIngredients[1] == null && targetIngredient.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
            {
                calibrationSampleIngredients[1] = targetIngredient;
            }

            // At this point default ingredients were not included, because they are missing in the sampleRow's recipe.
            if (calibrationSampleIngredients[0] == null)
            {
                // The fallbacks search only ingredientSet, so they can only pick ingredients that
                // occur in the samples' recipes. Each candidate needs a link whose IngredientOid
                // equals its own Oid, or First throws.
                Ingredient[] defaultBinder = ingredientSet.Where(i => i.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder
                    && i.ColorantSet_Ingredient.First(csi => csi.IngredientOid == i.Oid).Recommended.GetValueOrDefault()).ToArray();
                if (defaultBinder.Length > 0)
                {
                    calibrationSampleIngredients[0] = defaultBinder[0];
                }
            }
            if (calibrationSampleIngredients[2] == null)
            {
                if (colorantSet.WorkWithDefaultWhite.HasValue)
                {
                    // A default white is sought only when the set works with a default white and
                    // the target is not itself white; black below follows the same rule.
                    if (colorantSet.WorkWithDefaultWhite.Value && !targetIngredient.IsWhite())
                    {
                        Ingredient[] defaultWhites = ingredientSet.Where(i => i.ColorGroup.GetValueOrDefault() == Specify.Domain.Models.ColorantSetAggregate.ColorGroup.White
                        && i.ColorantSet_Ingredient.First(csi => csi.IngredientOid == i.Oid).Recommended.GetValueOrDefault()).ToArray();
                        if (defaultWhites.Length > 0)
                        {
                            calibrationSampleIngredients[2] = defaultWhites[0];
                        }
                    }
                }
            }
            if (calibrationSampleIngredients[3] == null)
            {
                if (colorantSet.WorkWithDefaultBlack.HasValue)
                {
                    if (colorantSet.WorkWithDefaultBlack.Value && !targetIngredient.IsBlack())
                    {
                        Ingredient[] defaultBlacks = ingredientSet.Where(i => i.ColorGroup.GetValueOrDefault() == Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Black
                        && i.ColorantSet_Ingredient.First(csi => csi.IngredientOid == i.Oid).Recommended.GetValueOrDefault()).ToArray();
                        if (defaultBlacks.Length > 0)
                        {
                            calibrationSampleIngredients[3] = defaultBlacks[0];
                        }
                    }
                }
            }

            return calibrationSampleIngredients;
        }

        /// <summary>
        /// Creates a row through the factory, links it to the ingredient in both directions, and
        /// resets it so that it carries the model, volumetric flag and spectrum condition that
        /// GetOpticalData matches on.
        /// </summary>
        private OpticalData AddNewEmptyOpticalData(Ingredient ingredient, SpectrumCondition spectrumCondition, ScientificEngineModel scientificEngineModel, bool volumetric)
        {
            var newOpticalData = this.opticalDataFactory.CreateOpticalData();
            newOpticalData.SetIngredient(ingredient);
            ingredient.OpticalDatas.Add(newOpticalData);
            this.ResetOpticalData(ingredient, spectrumCondition, scientificEngineModel, volumetric, newOpticalData);

            return newOpticalData;
        }

        /// <summary>
        /// Sets the key properties, then replaces every array with a new array of 31 zeros, except
        /// that a binder's Br gets the default refractive-index values.
        /// </summary>
        private void ResetOpticalData(Ingredient ingredient, SpectrumCondition spectrumCondition, ScientificEngineModel scientificEngineModel, bool volumetric, OpticalData opticalData)
        {
            opticalData.SetScientificEngineModel(scientificEngineModel);
            opticalData.SetVolumetric(volumetric);
            opticalData.SetSpectrumCondition(spectrumCondition);

            // only binder has real br values != 1.0, (0.0 is a critical value because we divide by BR^4)
            if (ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
            {
                opticalData.BrArray = DefaultRefractiveIndex.Get31();
            }
            else
            {
                opticalData.BrArray = new double[31];
            }
            opticalData.OmegaArray = new double[31];
            opticalData.TauArray = new double[31];
            opticalData.Param0Array = new double[31];
            opticalData.Param1Array = new double[31];
            opticalData.Param2Array = new double[31];
            opticalData.Param3Array = new double[31];
            opticalData.Param4Array = new double[31];
        }
        #endregion

        #region Ink
        /// <summary>
        /// Special handling for printing industry. Calculates the solids from the formulation concentration.
        /// </summary>
        private void CalculateSolidsFromFormulationConcentrationForPrintingIndustry(
            ColorantSet colorantSet,
            Guid ingredientOid,
            IList<Sample> calibrationSamples,
            IProgress<ProgressInformation> progress)
        {
            // Sets without viscosity need no recipe completion or solids recalculation.
            if (!colorantSet.GetHasViscosity())
            {
                return;
            }

            // The formulation, parameters and input type are built once per call and shared by
            // every sample.
            var formulation = this.formulationService.CreatePartialFormulation(
                colorantSet,
                CoatingTypeEnum.Ink);
            var formulationParameters = this.formulationParametersFactory.Create(colorantSet);
            var inputType = colorantSet.GetInkCalibrationSampleInputTypeOrDefault();

            foreach (var sample in calibrationSamples)
            {
                // Ensure Sample has value
                if (!sample.Viscosity.HasValue || double.IsNaN(sample.Viscosity.Value))
                {
                    // A missing or NaN sample viscosity is replaced by the set's default, which
                    // changes the sample itself.
                    sample.Viscosity = colorantSet.GetDefaultViscosity();
                }
                var viscosityOfSample = sample.GetViscosity();

                foreach (var solidRecipe in sample.SolidRecipes)
                {
                    // A recipe is left alone only when viscosity, solvent concentration and ink
                    // concentration are all present and not NaN and a unit is set. Otherwise all
                    // four values are overwritten from the viscosity calibration.
                    if (solidRecipe.Viscosity.HasValue &&
                        !double.IsNaN(solidRecipe.Viscosity.Value) &&
                        solidRecipe.SolvConc.HasValue &&
                        !double.IsNaN(solidRecipe.SolvConc.Value) &&
                        solidRecipe.InkConc.HasValue &&
                        !double.IsNaN(solidRecipe.InkConc.Value) &&
                        solidRecipe.Unit.HasValue)
                    {
                        continue;
                    }
                    // We have to search the corresponding viscosity calibration row
                    var ingredient = colorantSet
                        .ColorantSetIngredient
                        .FirstOrDefault(i => i.IngredientOid == ingredientOid)
                        ?.Ingredient;
                    // The lookup uses the target ingredient for every recipe of the sample, at the
                    // sample's viscosity in the set's default unit; no matching row throws.
                    var viscosityCalibration = colorantSet.GetViscosityRow(
                        this.viscosityService,
                        ingredient,
                        colorantSet.GetDefaultViscosityUnit().Unit,
                        viscosityOfSample.GetValueOrDefault(double.NaN),
                        progress
                    );
                    if (viscosityCalibration is null)
                    {
                        throw new Exception(
                            $"No viscosity defined for ingredient '{ingredient?.Name ?? "?"}' ({ingredientOid}).");
                    }

                    solidRecipe.SolvConc = viscosityCalibration.SolvConc;
                    solidRecipe.InkConc = viscosityCalibration.InkConc;
                    solidRecipe.Viscosity = viscosityCalibration.Viscosity1;
                    solidRecipe.Unit = viscosityCalibration.Unit;
                }

                // Solids are recalculated for each sample once its recipes are completed.
                this.opticalDataInkFormulationService.CalculateSolidsForSingleCalibrationSampleForInks(
                    colorantSet,
                    sample,
                    formulationParameters,
                    formulation,
                    inputType,
                    progress);
            }
        }
        #endregion

        #region HandleOpticalDataError
        /// <summary>
        /// Maps engine return codes to localized messages: -115 to
        /// MoreColorantsThanCalibrationSamples, -121 and 4 to NOT_ENOUGH_DIFFERENT_SAMPLES, and
        /// -112 to NO_CALIBRATION_SAMPLES. Any other code gives the generic message with the code
        /// appended; code 7, for example, yields the message followed by " : 7".
        /// </summary>
        private string HandleOpticalDataError(ErrorDto error)
        {
            var errorCode = error.GetReturnCode();
            switch (errorCode)
            {
                case -115:
                    this.log.DebugFormat("More colorants than calibration samples: {0}", errorCode);
                    return LiteralsResx.MoreColorantsThanCalibrationSamples;
                case -121:
                case 4:
                    this.log.DebugFormat("Optical data calculation error: {0}", errorCode);
                    return LiteralsResx.NOT_ENOUGH_DIFFERENT_SAMPLES;
                case -112:
                    this.log.DebugFormat("No calibration samples selected or missing amounts: {0}", errorCode);
                    return LiteralsResx.NO_CALIBRATION_SAMPLES;
                default:
                    this.log.DebugFormat("Optical data calculation error: {0}", errorCode);
                    return $"{LiteralsResx.OPTICAL_DATA_CALCULATION_ERROR_CODE} : {errorCode}";
            }
        }

        #endregion
    }
}
