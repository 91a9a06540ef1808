/*
 * Estimates the relative ink film thickness of one colorant from a measured spectrum, and also
 * recommends calibration samples and ensures a 100% thickness definition exists.
 * CalculateRelativeThickness works on a copy of the colorant set and builds a colormatch template,
 * a standard from the measurement, and a recipe sequence with exactly one binder and one colorant.
 * GetRatio then runs a one-parameter gradient descent over the relative thickness. Each energy
 * evaluation writes a thickness into the shared sequence's target sample, runs a manual match, and
 * scores how far the predicted colorant concentration lies from the expected percentage. The final
 * evaluation leaves the thickness, strength, warnings and delta E on the function object for the
 * caller to read.
 */
using System.Diagnostics;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions;

namespace Selratia.Biz.ThicknessDefinitionBizServices
{
/// <summary>
/// Stateless between calls: the injected services are only read, and every calculation builds its
/// own template, sequence and optimizer function.
/// </summary>
public class ThicknessDefinitionService : IThicknessDefinitionService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IFormulationParametersFactory formulationParametersFactory;
    private readonly IManualRecipeCalculator manualRecipeCalculator;
    private readonly ICalculationParametersFactory calculationParametersFactory;
    private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;
    private readonly IRecipeSequenceFactory recipeFactory;
    private readonly IColormatchTemplateFactory colormatchTemplateFactory;
    private readonly IColormatchTemplateDataFactory colormatchTemplateDataFactory;
    private readonly IExpertSystemParametersFactory expertSystemParametersFactory;
    private readonly IStandardFactory standardFactory;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
    private readonly IIfrxImporterMeasurementFactory measurementFactory;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly IThicknessDefinitionFactory thicknessDefinitionFactory;
    private readonly IOptimizationService optimizationService;
    private readonly IColorantSetFactory colorantSetFactory;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly IViscosityService viscosityService;

    public ThicknessDefinitionService(IColibriLoggerSingleton log, IFormulationParametersFactory formulationParametersFactory, IManualRecipeCalculator manualRecipeCalculator, ICalculationParametersFactory calculationParametersFactory, ICombinatoricsParametersFactory combinatoricsParametersFactory, IRecipeSequenceFactory recipeFactory, IColormatchTemplateFactory colormatchTemplateFactory, IColormatchTemplateDataFactory colormatchTemplateDataFactory, IExpertSystemParametersFactory expertSystemParametersFactory, IStandardFactory standardFactory, ICombiParamIngredientFactory combiParamIngredientFactory, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory, IIfrxImporterMeasurementFactory measurementFactory, ISpectrumHelper spectrumHelper, ISolidRecipeFactory solidRecipeFactory, IThicknessDefinitionFactory thicknessDefinitionFactory, IOptimizationService optimizationService, IColorantSetFactory colorantSetFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, IViscosityService viscosityService)
    {
        this.log = log;
        this.formulationParametersFactory = formulationParametersFactory;
        this.manualRecipeCalculator = manualRecipeCalculator;
        this.calculationParametersFactory = calculationParametersFactory;
        this.combinatoricsParametersFactory = combinatoricsParametersFactory;
        this.recipeFactory = recipeFactory;
        this.colormatchTemplateFactory = colormatchTemplateFactory;
        this.colormatchTemplateDataFactory = colormatchTemplateDataFactory;
        this.expertSystemParametersFactory = expertSystemParametersFactory;
        this.standardFactory = standardFactory;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
        this.measurementFactory = measurementFactory;
        this.spectrumHelper = spectrumHelper;
        this.solidRecipeFactory = solidRecipeFactory;
        this.thicknessDefinitionFactory = thicknessDefinitionFactory;
        this.optimizationService = optimizationService;
        this.colorantSetFactory = colorantSetFactory;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.viscosityService = viscosityService;
    }

    /// <summary>
    /// Collects calibration samples whose own solid recipe holds the ingredient at a concentration
    /// strictly between 2 and 10. For example, 5 is kept, while 2, 10 and 12 are not. A sample
    /// linked from calibrations of several ingredients is added once per match, so the list can
    /// hold the same sample more than once.
    /// </summary>
    public IList<Sample> RecommendCalibrationSamples(ColorantSet colorantSet)
    {
        Check.ArgumentNullCheck(colorantSet, "colorantSet", "RecommendCalibrationSamples");

        var foundSamples = new List<Sample>();
        foreach (var csi in colorantSet.ColorantSetIngredient)
        {
            // Only Effect and Pigment ingredients are inspected; every other color group falls
            // through the switch without a default and contributes nothing.
            switch (csi.Ingredient.ColorGroup)
            {
                case ColorGroup.Effect:
                case ColorGroup.Pigment:
                    foreach (var cal in csi.Ingredient.IngredientCalibrations)
                    {
                        // The concentration checked is that of the ingredient being calibrated,
                        // not of any other component in the calibration sample; if several solid
                        // recipes match, only the first is used.
                        var sr = cal.Sample.SolidRecipes.FirstOrDefault(i => i.IngredientOid == csi.IngredientOid);
                        if (sr == null)
                        {
                            log.Debug("Could not find SolidRecipe in Sample.");
                            continue;
                        }

                        if (sr.Concentration > 2 && sr.Concentration < 10)
                        {
                            foundSamples.Add(cal.Sample);
                        }
                    }
                    break;
            }
        }


        // On no match the empty list is still returned, never null; the log line is the only
        // signal.
        if (foundSamples.Count == 0)
        {
            log.DebugFormat("Could not find any recommended samples.");
        }

        return foundSamples;
    }

    /// <summary>
    /// Mutates the caller's list in place, appending a "CalSet" definition only when no entry
    /// compares equal to 100 via FloatingPointExtensions.Equal. Calling it twice adds at most one
    /// entry, because the second call finds the first addition only if the factory's definition
    /// reports 100%.
    /// </summary>
    public void Add100PercentDefinitionIfRequired(ICommonColorantSetPreview colorantSet, IList<ThicknessDefinition> list)
    {
        var thicknessDefinition = list.FirstOrDefault(i => FloatingPointExtensions.Equal(i.RelativeThicknessInPercent, 100));
        if (thicknessDefinition == null)
        {
            log.Debug("Could not find thickness definition with 100%, so we add one.");
            list.Add(thicknessDefinitionFactory.Create("CalSet", colorantSet));
        }
    }

    /// <summary>
    /// Returns the fitted relative thickness multiplied by the colorant's strength fraction, a
    /// localized message with both values rounded, and the engine warnings of the final match. The
    /// optional viscosity and the two wrapper objects are only read to set formulation parameters;
    /// the four checked arguments throw when null.
    /// </summary>
    public Tuple<double, string, List<ColibriWarning>> CalculateRelativeThickness(double[] spectralData, double expectedPercentage, Guid ingredientOid, IReadOnlyColorantSet readOnlyColorantSet, Substrate substrate, SpectrumCondition spectrumCondition, InkDisplayTypeSafe inkDisplayTypeSafe, ViscosityUnitObject viscosityUnitObject, double? viscosity, IProgress<ProgressInformation> progress, CancellationToken ct)
    {
        Check.ArgumentNullCheck(spectralData, "spectralData", "CalculateRelativeThickness");
        Check.ArgumentNullCheck(readOnlyColorantSet, "readOnlyColorantSet", "CalculateRelativeThickness");
        Check.ArgumentNullCheck(substrate, "substrate", "CalculateRelativeThickness");
        Check.ArgumentNullCheck(spectrumCondition, "spectrumCondition", "CalculateRelativeThickness");

        // All later changes (viscosity fix-ups, the target sample's thickness during optimisation)
        // are made on the object returned here rather than on the read-only input.
        var colorantSet = colorantSetFactory.Copy(readOnlyColorantSet);

        var formulationParameters = formulationParametersFactory.Create(colorantSet); // System default setting.
        formulationParameters.ViscosityUnit = viscosityUnitObject.Unit;
        formulationParameters.Viscosity = viscosity;
        formulationParameters.InkDisplayType = inkDisplayTypeSafe.EnumType;

        // Runs with the caller's ink display type and viscosity; the display type is overwritten
        // further down, so it affects only this step.
        colorantSet.FixAllCalibrationSampleViscosityProperties(viscosityService, formulationParameters, progress);

        //Find favorite illuminant observers from the company settings:
        var calculationParameters = calculationParametersFactory.CreateEmpty();
        // Checked after the viscosity fix-up, so that work is already done when this throws for
        // fewer than three favoured lights.
        if (calculationParameters.Lights.Count < 3)
        {
            throw new ApplicationException("At least three lights have to be defined in 'Global Settings/Database Defaults/Favoured Illuminant Observers'.");
        }

        // An empty price array means no concentration factors are applied to the combinatorics
        // parameters.
        var combinatoricsParameters = combinatoricsParametersFactory.Create(colorantSet, new Ingredient_UserGroup_Price[0]);
        var expertSystemParameters = expertSystemParametersFactory.CreateEmpty();

        //Create formulating parameters from setup for new recipe

        var colormatchTemplateData = colormatchTemplateDataFactory.CreateEmpty("", Guid.Empty);

        // From here on the template is built relative to the transparent base, whatever display
        // type the caller passed.
        formulationParameters.InkDisplayType = INK_DISPLAY_TYPE.RelativeToTransparentBase;
        calculationParameters.SetScientificEngineModel(ScientificEngineModel.UniversalKubelkaMunk);

        // A missing default thickness maps to -1, so it fails the check below exactly like zero or
        // a negative value. Passing the check also keeps the optimizer's lower bound 1e-7 /
        // thickness finite and positive, e.g. 20 gives 5e-9.
        double colorantSetDefaultThickness = colorantSet.DefaultThickness ?? -1;
        if (colorantSetDefaultThickness < 1e-7)
        {
            throw new InvalidOperationException($"Invalid default thickness of ColorantSet: '{colorantSetDefaultThickness}'.");
        }

        // The "?? -1" fallback cannot apply here, since the check above already rejected a null
        // default thickness.
        var colormatchTemplate = colormatchTemplateFactory.Create("test", colorantSet.Oid, colorantSet.GetSubIndustryOrDefault(), calculationParameters, formulationParameters, combinatoricsParameters, expertSystemParameters, colormatchTemplateData, colorantSet.DefaultThickness ?? -1, 0d);
        colormatchTemplateFactory.SetSubstrate(colormatchTemplate, substrate);

        var measurementSpectrumData = spectralData;
        // The raw spectrum is first converted to the format of the given spectrum condition, so
        // the measurement holds data in that condition's layout.
        measurementSpectrumData = spectrumHelper.ConvertSpectrumToNewFormat(measurementSpectrumData, spectrumCondition.GetSpectrumFormat());
        // The standard carries exactly one measurement built from the converted spectrum, with an
        // empty second list.
        var measurement = measurementFactory.Create(spectrumCondition, new List<double[]> { measurementSpectrumData }, new List<double[]>(), null);

        //Create sample from template and set actual thickness generated from concentration of colorant percentage and relative ink film thickness
        var standard = standardFactory.Create("id", "test", "", DateTime.UtcNow, DateTime.UtcNow, SampleLifeCycleStatus.Development, new[] { measurement }, substrate,
            new List<Breakdown>(), new List<Limit>(), new List<SolidRecipe>(), COLORIMETRY_SAMPLE_TYPE.Standard,
            colorantSetDefaultThickness, formulationParameters.Viscosity, colorantSet.TopcoatThickness, colorantSet.DefaultTiter, colorantSet.HasOpticalContact() ? 1 : 0,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        // The standard starts at the colorant set's default thickness; optical contact is passed
        // as 1 or 0 from the set, and all trailing optional fields stay null.
        standard.Substrate = substrate;

        //Create empty recipes and predictions for new match:
        var emptySequence = recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet("test", "", colormatchTemplate, colorantSet, "", standard, standard);
        // The physical sample is a copy of the standard with its solid recipes emptied, and no
        // prediction is kept, so the match starts only from the target sample's recipe built
        // below.
        emptySequence.PhysicalSample = standardFactory.Create((Sample)standard);
        emptySequence.PhysicalSample.SolidRecipes.ClearIKnowWhatIAmDoing();
        emptySequence.PredictedSample = null;
        emptySequence.CalculationParameters.DeltaType = DELTA_TYPE.E2000;

        var binder = colorantSet.DefaultBinder();
        // Removes whatever the sequence factory put into the combinatorics parameters so that
        // exactly two ingredients, binder and colorant, take part in the calculation.
        emptySequence.CombinatoricsParameters.Clear();

        // Binder and colorant use positions 1 and 2 in both the solid recipes and the
        // combinatorics ingredients. Their concentrations sum to 100: an expected 5% colorant
        // gives 95% binder.
        var solidRecipeBinder = solidRecipeFactory.Create(1, binder, formulationParameters, null, null, null, null, null, null);
        solidRecipeBinder.Concentration = 100 - expectedPercentage;
        emptySequence.TargetSample.AddSolidRecipe(solidRecipeBinder);

        var iGroupBinder = combiParamIngredientGroupFactory.Create(IngredientGroupType.Binder);
        var iBinder = combiParamIngredientFactory.Create(iGroupBinder, binder, 1);
        iBinder.InCalculation = true;
        emptySequence.CombinatoricsParameters.AddIngredientGroup(iGroupBinder);
        emptySequence.CombinatoricsParameters.AddIngredient(iBinder);

        // The colorant is looked up in the copied set. An unknown oid throws here after the binder
        // was already added, but everything touched so far is local to this call.
        var colorant = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientOid)?.Ingredient;
        if (colorant == null)
        {
            throw new Exception($"Cannot find ingredient '{ingredientOid}'.");
        }

        var solidRecipeColorant = solidRecipeFactory.Create(2, colorant, formulationParameters, null, null, null, null, null, null);
        solidRecipeColorant.Concentration = expectedPercentage;
        emptySequence.TargetSample.AddSolidRecipe(solidRecipeColorant);

        var iGroupColorant = combiParamIngredientGroupFactory.Create(IngredientGroupType.Colorant);
        var iColorant = combiParamIngredientFactory.Create(iGroupColorant, colorant, 2);
        iColorant.InCalculation = true;
        emptySequence.CombinatoricsParameters.AddIngredientGroup(iGroupColorant);
        emptySequence.CombinatoricsParameters.AddIngredient(iColorant);


        (double relativeInkFilmThickness, KeyValuePairs kvp, double minDeltaE) = GetRatio(optimizationService, expectedPercentage, colorantSet, colorantSetDefaultThickness, spectrumCondition, emptySequence, ct);

        var cWarnings = new List<ColibriWarning>();
        // Each warning key becomes one ColibriWarning; a key without a label gets a null
        // description.
        foreach (var item in kvp.GetKeyList())
        {
            cWarnings.Add(new ColibriWarning
            {
                Name = item,
                Description = kvp.TryGetLabel(item)?.Value?.ToString()
            });
        }

        // Rounding to two places, away from zero, is used only for the message text, e.g. 0.125
        // shows as 0.13; the unrounded value is what the tuple returns.
        double roundedRelativeThickness = Math.Round(relativeInkFilmThickness, 2, MidpointRounding.AwayFromZero);
        double roundedMinDeltaE = Math.Round(minDeltaE, 2, MidpointRounding.AwayFromZero);
        var message = string.Format(LiteralsResx.InkFilmThickness0DeltaE001, roundedRelativeThickness, roundedMinDeltaE);
        return new Tuple<double, string, List<ColibriWarning>>(relativeInkFilmThickness, message, cWarnings);
    }

    #region private

    /// <summary>
    /// Searches one parameter, the thickness as a multiple of the set's default thickness. It
    /// starts at 1.0 (the default itself), is bounded between 1e-7 / default and 20, and uses at
    /// most 20 iterations. After the search, CalculateEnergy is called once more with the winning
    /// parameters, because the object's result properties hold whatever the last probe computed,
    /// not necessarily the minimum. The returned thickness is the parameter times strength / 100,
    /// e.g. 1.5 with strength 80 gives 1.2.
    /// </summary>
    Tuple<double, KeyValuePairs, double> GetRatio(IOptimizationService o, double expectedPercentage, ColorantSet colorantSet, double colorantSetDefaultThickness, SpectrumCondition spectrumCondition, Result result, CancellationToken ct)
    {
        var gd = new InkFilmThicknessCalibrationGradientDescentFunction(
            maxIterations: 20,
            epsilon: 0.01,
            initialParameters: new[] { 1.0 },
            parameterMaximum: new[] { 20.0 },
            parameterMinimum: new[] { 1e-7 / colorantSetDefaultThickness },
            deltaX: 0.01,
            maxStepSize: 0.1,
            stepSizeAdaptionIncreaseFactor: 1.25,
            stepSizeAdaptionDecreaseFactor: 0.5,
            result: result,
            spectrumCondition: spectrumCondition,
            colorantSet: colorantSet,
            manualRecipeCalculator: manualRecipeCalculator,
            expectedPercentage: expectedPercentage,
            colorantSetDefaultThickness: colorantSetDefaultThickness,
            cancellationToken: ct,
            colibriClaimsPrincipalProvider: colibriClaimsPrincipalProvider);

        var parameters = o.GetGradientDescent(gd).SearchMinimum();
        gd.CalculateEnergy(parameters);

        return new Tuple<double, KeyValuePairs, double>(gd.RelativeInkFilmThickness * gd.ColorStrength, gd.SeWarnings, gd.DeltaEWithOffset);
    }

    /// <summary>
    /// Adapts the thickness fit to the optimizer: the read-only properties supply its tuning
    /// values, and CalculateEnergy is the objective it minimises. The public result properties are
    /// overwritten on every evaluation, so they reflect only the latest call.
    /// </summary>
    private class InkFilmThicknessCalibrationGradientDescentFunction : IGradientDescentFunction
    {
        public InkFilmThicknessCalibrationGradientDescentFunction(int maxIterations, double epsilon, double[] initialParameters, double[] parameterMaximum,
                                                                  double[] parameterMinimum, double deltaX, double maxStepSize, double stepSizeAdaptionIncreaseFactor, double stepSizeAdaptionDecreaseFactor,
                                                                  Result result,
                                                                  SpectrumCondition spectrumCondition,
                                                                  ColorantSet colorantSet,
                                                                  IManualRecipeCalculator manualRecipeCalculator,
                                                                  double expectedPercentage,
                                                                  double colorantSetDefaultThickness,
                                                                  IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
                                                                  CancellationToken cancellationToken = default)
        {
            MaxIterations = maxIterations;
            Epsilon = epsilon;
            InitialParameters = initialParameters;
            ParameterMaximum = parameterMaximum;
            ParameterMinimum = parameterMinimum;
            DeltaX = deltaX;
            MaxStepSize = maxStepSize;
            StepSizeAdaptionIncreaseFactor = stepSizeAdaptionIncreaseFactor;
            StepSizeAdaptionDecreaseFactor = stepSizeAdaptionDecreaseFactor;
            Result = result;
            SpectrumCondition = spectrumCondition;
            ColorantSet = colorantSet;
            ManualRecipeCalculator = manualRecipeCalculator;
            ExpectedPercentage = expectedPercentage;
            CancellationToken = cancellationToken;
            ColibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            ColorantSetDefaultThickness = colorantSetDefaultThickness;
        }

        public int MaxIterations { get; }
        public double Epsilon { get; }
        public double[] InitialParameters { get; }
        public double[] ParameterMaximum { get; }
        public double[] ParameterMinimum { get; }
        public double DeltaX { get; }
        public double MaxStepSize { get; }

        public double StepSizeAdaptionIncreaseFactor { get; }

        public double StepSizeAdaptionDecreaseFactor { get; }
        private Result Result { get; }
        private SpectrumCondition SpectrumCondition { get; }
        private ColorantSet ColorantSet { get; }
        private IManualRecipeCalculator ManualRecipeCalculator { get; }
        private double ExpectedPercentage { get; }
        private double ColorantSetDefaultThickness { get; }
        /// <summary>
        /// Raw optimizer parameter of the latest evaluation, before any strength scaling.
        /// </summary>
        public double RelativeInkFilmThickness { get; private set; }

        /// <summary>
        /// Stored as a fraction (strength / 100) once CalculateEnergy finishes, defaulting to 1
        /// when no strength is found.
        /// </summary>
        public double ColorStrength { get; private set; }
        public KeyValuePairs SeWarnings { get; private set; }
        public double DeltaEWithOffset { get; private set; }
        private IColibriClaimsPrincipalProvider ColibriClaimsPrincipalProvider { get; }
        private CancellationToken CancellationToken { get; }


        /// <summary>
        /// Converts the parameter into an absolute thickness, applies it to the shared target
        /// sample, runs one manual match and compares the predicted colorant concentration with the
        /// expected one. The energy is their squared difference: predicted 4.2 against expected 5
        /// gives 0.64. If the prediction has no colorant, the amount counts as 0, so the energy
        /// equals the expected percentage squared.
        /// </summary>
        public double CalculateEnergy(double[] parameters)
        {
            Check.ArgumentNullCheck(parameters, "parameters", "CalculateEnergy");

            double relativeInkFilmThickness = parameters[0];
            double actualThickness = ColorantSetDefaultThickness * relativeInkFilmThickness;
            // Clamps non-positive or tiny thicknesses, such as a probe at zero or below the
            // minimum bound, to 1e-7 before they reach the match.
            if (actualThickness < 1e-7)
            {
                actualThickness = 1e-7;
            }

            // This should work because we modify copies in CalculateRelativeThickness
            Result.TargetSample.Thickness = actualThickness;

            // The permission is read from the current principal on every evaluation and only
            // decides the batch-correction-absolute flag passed to the match.
            var principal = ColibriClaimsPrincipalProvider.ClaimsPrincipal;

            // Inputs are treated as relative units. No concentration factors, visibilities,
            // substrate override or exposed sets are supplied, and only the first returned result
            // is used; First throws if the match returns none.
            var intermediateResult = ManualRecipeCalculator.Match(
                recipeInput: new Selratia.Domain.DbEntities.JobAggregate.Recipe(Result),
                spectrumCondition: SpectrumCondition,
                colorantSet: ColorantSet,
                concentrationFactors: new Ingredient_UserGroup_Price[0],
                visibilities: new Ingredient_UserGroup_Price[0],
                isInputInRelativeUnits: true,
                hasPermissionForBatchCorrectionAbsolute: principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                substrate: null,
                exposedColorantSet1: null,
                exposedColorantSet2: null,
                cancellationToken: CancellationToken
                ).First();
            var predictedSample = intermediateResult.Recipe.PredictedSample;
            // Only the first solid recipe of type Colorant counts. Strength is looked up for that
            // same ingredient, falling back to 100 when the ingredient or its strength is absent.
            var ingredientSolidRecipe = predictedSample.SolidRecipes.FirstOrDefault(i => i.IngredientType == IngredientType.Colorant);
            var colorAmount = ingredientSolidRecipe?.GetAmount(AmountTypeEnum.Concentration) ?? 0;
            RelativeInkFilmThickness = relativeInkFilmThickness;
            ColorStrength = ColorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientSolidRecipe?.IngredientOid)?.Ingredient?.Strength ?? 100;
            ColorStrength /= 100;
            SeWarnings = predictedSample.GetSeWarnings();
            DeltaEWithOffset = intermediateResult.DeltaEWithOffset;

            return Math.Pow(colorAmount - ExpectedPercentage, 2);
        }
    }
    #endregion
}
}
