/*
 * Estimates a substrate absorbency factor from one measured spectrum for one colorant of a
 * colorant set. CalculateSubstrateAbsorbency builds an in-memory colormatch template, a substrate
 * standard holding the measurement, and a recipe sequence. The sequence's target holds only the
 * default binder at 100 minus the expected percentage and the chosen colorant at the expected
 * percentage. GetRatio then runs a one-parameter gradient descent through the nested function
 * class. Each evaluation writes the candidate factor into the target sample's substrate and runs a
 * manual recipe match, whose warnings and delta E end up in the result next to the unrounded
 * factor.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Computation.Numerics.Optimization;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Ingredient = Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// All collaborators are injected once into readonly fields, and the class keeps no per-call state
/// in fields. Each call builds its own template, sample and recipe sequence.
/// </summary>
public class SubstrateAbsorbencyCalibrator4 : ISubstrateAbsorbencyCalibrator4
{
    private readonly IStandardFactory standardFactory;

    private readonly IRecipeSequenceFactory recipeFactory;

    private readonly ISolidRecipeFactory solidRecipeFactory;

    private readonly IColormatchTemplateFactory colormatchTemplateFactory;

    private readonly IFormulationParametersFactory formulationParametersFactory;

    private readonly IManualRecipeCalculator manualRecipeCalculator;

    private readonly ICalculationParametersFactory calculationParametersFactory;

    private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;

    private readonly IColormatchTemplateDataFactory colormatchTemplateDataFactory;

    private readonly IExpertSystemParametersFactory expertSystemParametersFactory;

    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;

    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;

    private readonly IIfrxImporterMeasurementFactory measurementFactory;

    private readonly IObjectFactory objectFactory;

    private readonly ISpectrumHelper spectrumHelper;

    private readonly ISubstrateFactory jobSubstrateFactory;

    /// <summary>
    /// Used only for the debug line that reports the unrounded absorbency.
    /// </summary>
    private readonly IColibriLoggerSingleton log;

    public SubstrateAbsorbencyCalibrator4(IColibriLoggerSingleton log, IStandardFactory standardFactory, IRecipeSequenceFactory recipeFactory, IColormatchTemplateFactory colormatchTemplateFactory, ISolidRecipeFactory solidRecipeFactory, IFormulationParametersFactory formulationParametersFactory, IManualRecipeCalculator manualRecipeCalculator, ICalculationParametersFactory calculationParametersFactory, ICombinatoricsParametersFactory combinatoricsParametersFactory, IColormatchTemplateDataFactory colormatchTemplateDataFactory, IExpertSystemParametersFactory expertSystemParametersFactory, ICombiParamIngredientFactory combiParamIngredientFactory, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory, IIfrxImporterMeasurementFactory measurementFactory, ISpectrumHelper spectrumHelper, ISubstrateFactory jobSubstrateFactory, IObjectFactory objectFactory)
    {
        this.standardFactory = standardFactory;
        this.recipeFactory = recipeFactory;
        this.colormatchTemplateFactory = colormatchTemplateFactory;
        this.solidRecipeFactory = solidRecipeFactory;
        this.formulationParametersFactory = formulationParametersFactory;
        this.manualRecipeCalculator = manualRecipeCalculator;
        this.calculationParametersFactory = calculationParametersFactory;
        this.combinatoricsParametersFactory = combinatoricsParametersFactory;
        this.colormatchTemplateDataFactory = colormatchTemplateDataFactory;
        this.expertSystemParametersFactory = expertSystemParametersFactory;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
        this.measurementFactory = measurementFactory;
        this.spectrumHelper = spectrumHelper;
        this.jobSubstrateFactory = jobSubstrateFactory;
        this.objectFactory = objectFactory;
        this.log = log;
    }

    /// <summary>
    /// Returns the unrounded absorbency, a localized message with absorbency and delta E00 rounded
    /// to two decimals, and the engine warnings. Only spectrum, colorantSet, substrate and
    /// spectrumCondition are null-checked. Progress may be null, and the cancellation token reaches
    /// each match run inside the optimizer.
    /// </summary>
    public Tuple<double, string, List<ColibriWarning>> CalculateSubstrateAbsorbency(double[] spectrum, double expectedPercentage, Guid ingredientOid, ColorantSet colorantSet, Substrate substrate, SpectrumCondition spectrumCondition, InkDisplayTypeSafe inkDisplayTypeSafe, ViscosityUnitObject viscosityUnitObject, double? viscosity, double thicknessInMm, IProgress<ProgressInformation> progress, CancellationToken ct)
    {
        Check.ArgumentNullCheck(spectrum, "spectrum", "CalculateSubstrateAbsorbency");
        Check.ArgumentNullCheck(colorantSet, "colorantSet", "CalculateSubstrateAbsorbency");
        Check.ArgumentNullCheck(substrate, "substrate", "CalculateSubstrateAbsorbency");
        Check.ArgumentNullCheck(spectrumCondition, "spectrumCondition", "CalculateSubstrateAbsorbency");
        // Everything below attaches the object returned here to the template and the standard, not
        // the caller's substrate argument.
        Substrate substrateCopy = jobSubstrateFactory.CreateSubstrate(substrate);
        int step = 0;
        if (progress != null)
        {
            // Progress is reported as step 0 and then step 1, each out of a total of 2, and this
            // method reports no further step.
            progress.Report(new ProgressInformation(LiteralsResx.Preparation, ProgressInfoType.Ok, 0, step, 2));
        }

        // Formulation parameters start from the colorant set and then take the caller's viscosity
        // unit and value.
        FormulationParameters formulationParameters = formulationParametersFactory.Create(colorantSet);
        formulationParameters.ViscosityUnit = viscosityUnitObject.Unit;
        formulationParameters.Viscosity = viscosity;
        formulationParameters.InkDisplayType = inkDisplayTypeSafe.EnumType;
        CalculationParameters calculationParameters = calculationParametersFactory.CreateEmpty();
        CombinatoricsParameters combinatoricsParameters = combinatoricsParametersFactory.Create(colorantSet, new Ingredient_UserGroup_Price[0]);
        ExpertSystemParameters expertSystemParameters = expertSystemParametersFactory.CreateEmpty();
        ColormatchTemplateData colormatchTemplateData = colormatchTemplateDataFactory.CreateEmpty("", Guid.Empty);
        // This replaces the display type written from inkDisplayTypeSafe a few lines above, so the
        // template and both solid recipes are built with STANDARD.
        formulationParameters.InkDisplayType = INK_DISPLAY_TYPE.STANDARD;
        // Selects the substrate absorbency calibration engine model on the parameters the template
        // is built from.
        calculationParameters.SetScientificEngineModel(ScientificEngineModel.SubstrateAbsorbencyCalibration);
        // A thickness below 1E-07 mm or NaN throws: for example 0 or a negative value throws and
        // 0.05 passes. The check runs after the preparation progress report, so a caller can
        // already have seen step 0 when the exception arrives.
        if (thicknessInMm < 1E-07 || double.IsNaN(thicknessInMm))
        {
            throw new InvalidOperationException($"Invalid default thickness: '{thicknessInMm}'.");
        }

        // The template gets a fixed name, the colorant set's sub-industry or its default, the
        // prepared parameter objects, the thickness and 0.0 as last argument.
        Result template = colormatchTemplateFactory.Create("test", colorantSet.Oid, colorantSet.GetSubIndustryOrDefault(), calculationParameters, formulationParameters, combinatoricsParameters, expertSystemParameters, colormatchTemplateData, thicknessInMm, 0.0);
        colormatchTemplateFactory.SetSubstrate(template, substrateCopy);
        List<ColibriWarning> warnings = new List<ColibriWarning>();
        progress?.Report(new ProgressInformation(LiteralsResx.Calibrating, ProgressInfoType.Ok, 0, ++step, 2));
        double defaultThickness = thicknessInMm;
        // The raw spectrum is converted into the format named by the spectrum condition before it
        // becomes the only spectrum of the measurement.
        double[] convertedSpectrum = spectrumHelper.ConvertSpectrumToNewFormat(spectrum, spectrumCondition.GetSpectrumFormat());
        Measurement measurement = measurementFactory.Create(spectrumCondition, new List<double[]> { convertedSpectrum }, null, null);
        // The standard is typed as a substrate sample and holds the single measurement. It takes
        // thickness and viscosity from the inputs and topcoat thickness and default titer from the
        // colorant set. Optical contact is passed as 1 when the colorant set has it, otherwise 0.
        Standard physicalSample = standardFactory.Create("id", "test", "", DateTime.UtcNow, DateTime.UtcNow, SampleLifeCycleStatus.Development, new Measurement[1] { measurement }, substrateCopy, new List<Breakdown>(), new List<Limit>(), new List<SolidRecipe>(), COLORIMETRY_SAMPLE_TYPE.SUBSTRATE, defaultThickness, formulationParameters.Viscosity, colorantSet.TopcoatThickness, colorantSet.DefaultTiter, colorantSet.HasOpticalContact() ? 1 : 0, null, null, null, null, null, FORMULATION_TYPE.SOLVENT_BORNE, false, null, null, null, null, null, null, null, null, null, null, null, null);
        physicalSample.Substrate = substrateCopy;
        // The same standard is passed for both sample arguments of the sequence factory.
        Result recipeSequence = recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet("test", "", template, colorantSet, "", physicalSample, physicalSample);
        // The sequence's physical sample becomes the standard the factory builds from
        // physicalSample, its solid recipes are emptied and the predicted sample is cleared. This
        // leaves the target recipes added below as the only ingredient list.
        recipeSequence.PhysicalSample = standardFactory.Create(physicalSample);
        recipeSequence.PhysicalSample.SolidRecipes.ClearIKnowWhatIAmDoing();
        recipeSequence.PredictedSample = null;
        recipeSequence.CalculationParameters.DeltaType = DELTA_TYPE.SHADE;
        Ingredient binder = colorantSet.DefaultBinder();
        // Combinatorics parameters produced by the sequence factory are cleared, so only the
        // binder group and colorant group added below remain.
        recipeSequence.CombinatoricsParameters.Clear();
        SolidRecipe binderRecipe = solidRecipeFactory.Create(1, binder, formulationParameters, null, null, null, null, null, null);
        // Binder and colorant concentrations sum to 100. With expectedPercentage 30 the binder
        // gets 70, and the colorant, added below as recipe index 2, gets 30.
        binderRecipe.Concentration = 100.0 - expectedPercentage;
        recipeSequence.TargetSample.AddSolidRecipe(binderRecipe);
        IngredientGroup binderGroup = combiParamIngredientGroupFactory.Create(IngredientGroupType.Binder);
        Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient binderIngredient = combiParamIngredientFactory.Create(binderGroup, binder, 1);
        recipeSequence.CombinatoricsParameters.AddIngredientGroup(binderGroup);
        binderIngredient.InCalculation = true;
        recipeSequence.CombinatoricsParameters.AddIngredient(binderIngredient);
        // Looks up the colorant by ingredientOid among the colorant set's entries. When no entry
        // matches, colorant is null and is passed to both factory calls below as it is.
        Ingredient colorant = colorantSet.ColorantSetIngredient.FirstOrDefault((ColorantSet_Ingredient i) => i.IngredientOid == ingredientOid)?.Ingredient;
        SolidRecipe colorantRecipe = solidRecipeFactory.Create(2, colorant, formulationParameters, null, null, null, null, null, null);
        colorantRecipe.Concentration = expectedPercentage;
        recipeSequence.TargetSample.AddSolidRecipe(colorantRecipe);
        IngredientGroup colorantGroup = combiParamIngredientGroupFactory.Create(IngredientGroupType.Colorant);
        recipeSequence.CombinatoricsParameters.AddIngredientGroup(colorantGroup);
        Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient colorantIngredient = combiParamIngredientFactory.Create(colorantGroup, colorant, 1);
        colorantIngredient.InCalculation = true;
        recipeSequence.CombinatoricsParameters.AddIngredient(colorantIngredient);
        // GetRatio needs the fully built sequence, because the optimizer function keeps it and
        // changes its target substrate on every evaluation.
        var (absorbency, seWarnings, deltaE00) = GetRatio(expectedPercentage, colorantSet, spectrumCondition, recipeSequence, ct);
        // Each engine warning key becomes one ColibriWarning, with the key as name and its label
        // value, or null, as description.
        foreach (string key in seWarnings.GetKeyList())
        {
            warnings.Add(new ColibriWarning
            {
                Name = key,
                Description = seWarnings.TryGetLabel(key)?.Value?.ToString()
            });
        }

        log.DebugFormat("Calculated substrate absorbency '{0}'.", absorbency);
        // Rounding with MidpointRounding.AwayFromZero only feeds the message: 0.125 shows as 0.13
        // while the returned value stays 0.125.
        double roundedAbsorbency = Math.Round(absorbency, 2, MidpointRounding.AwayFromZero);
        double roundedDeltaE00 = Math.Round(deltaE00, 2, MidpointRounding.AwayFromZero);
        string message = string.Format(LiteralsResx.Absorbency0DeltaE001, roundedAbsorbency, roundedDeltaE00);
        return new Tuple<double, string, List<ColibriWarning>>(absorbency, message, warnings);
    }

    /// <summary>
    /// Item1 is the minimized parameter. Item2 and Item3 are the warnings and delta E from an
    /// evaluation at exactly that parameter.
    /// </summary>
    private Tuple<double, KeyValuePairs, double> GetRatio(double expectedPercentage, ColorantSet colorantSet, SpectrumCondition spectrumCondition, Result result, CancellationToken ct)
    {
        // Optimizer settings in constructor order are MaxIterations 200, Epsilon 0.01, start 0,
        // maximum 100, minimum 1E-08, DeltaX 0.01, MaxStepSize 0.1, increase factor 1.25 and
        // decrease factor 0.5. The trailing 0.0 only seeds SubstrateAbsorbency.
        InkFilmThicknessCalibrationGradientDescentFunction inkFilmThicknessCalibrationGradientDescentFunction = new InkFilmThicknessCalibrationGradientDescentFunction(200, 0.01, new double[1], new double[1] { 100.0 }, new double[1] { 1E-08 }, 0.01, 0.1, 1.25, 0.5, result, spectrumCondition, colorantSet, manualRecipeCalculator, expectedPercentage, 0.0, ct, objectFactory);
        double[] minimum = new GradientDescent(inkFilmThicknessCalibrationGradientDescentFunction).SearchMinimum();
        // The energy function overwrites its warnings, delta E and the target substrate factor on
        // every call. Evaluating once more at the minimum makes all of them match the returned
        // parameter, whatever point the search tried last.
        inkFilmThicknessCalibrationGradientDescentFunction.CalculateEnergy(minimum);
        return new Tuple<double, KeyValuePairs, double>(minimum[0], inkFilmThicknessCalibrationGradientDescentFunction.SeWarnings, inkFilmThicknessCalibrationGradientDescentFunction.DeltaE00WithOffset);
    }

    /// <summary>
    /// Adapts the recipe match to IGradientDescentFunction with one parameter, the substrate
    /// factor. The optimizer settings are exposed as properties for GradientDescent, and the
    /// results of the last evaluation stay readable afterwards.
    /// </summary>
    private class InkFilmThicknessCalibrationGradientDescentFunction : IGradientDescentFunction
    {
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

        /// <summary>
        /// SubstrateAbsorbency, SeWarnings and DeltaE00WithOffset hold only the values of the most
        /// recent CalculateEnergy call, and SeWarnings stays null until the first call.
        /// </summary>
        public double SubstrateAbsorbency { get; private set; }

        public KeyValuePairs SeWarnings { get; private set; }

        public double DeltaE00WithOffset { get; private set; }

        private CancellationToken CancellationToken { get; }

        private IObjectFactory ObjectFactory { get; }

        public InkFilmThicknessCalibrationGradientDescentFunction(int maxIterations, double epsilon, double[] initialParameters, double[] parameterMaximum, double[] parameterMinimum, double deltaX, double maxStepSize, double stepSizeAdaptionIncreaseFactor, double stepSizeAdaptionDecreaseFactor, Result result, SpectrumCondition spectrumCondition, ColorantSet colorantSet, IManualRecipeCalculator manualRecipeCalculator, double expectedPercentage, double substrateAbsorbency, CancellationToken cancellationToken, IObjectFactory objectFactory)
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
            ObjectFactory = objectFactory;
            SubstrateAbsorbency = substrateAbsorbency;
        }

        /// <summary>
        /// Only parameters[0] is read. Each call sets that factor on the target sample's substrate
        /// in place and matches the recipe in relative units with empty price lists. It then stores
        /// the first match result's warnings and delta E.
        /// </summary>
        public double CalculateEnergy(double[] parameters)
        {
            Check.ArgumentNullCheck(parameters, "parameters", "CalculateEnergy");
            double substrateAbsorbency = parameters[0];
            SubstrateAbsorbency = substrateAbsorbency;
            Result.TargetSample.Substrate.SubstrateFactor = SubstrateAbsorbency;
            // Whether absolute batch correction applies follows from the current user's
            // permission, resolved through the object factory on every evaluation. Only the first
            // intermediate result is used.
            IntermediateResult intermediateResult = ManualRecipeCalculator.Match(new Recipe(Result), SpectrumCondition, ColorantSet, new Ingredient_UserGroup_Price[0], new Ingredient_UserGroup_Price[0], isInputInRelativeUnits: true, ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Selratia.Permissions.Permission.BatchCorrectionAbsolute), null, null, null, CancellationToken).First();
            SeWarnings = intermediateResult.Recipe.PredictedSample.GetSeWarnings();
            DeltaE00WithOffset = intermediateResult.DeltaEWithOffset;
            // The energy is the squared distance of the parameter from ExpectedPercentage:
            // parameter 20 with expected 30 gives 100. The match outcome above does not enter this
            // value.
            return Math.Pow(substrateAbsorbency - ExpectedPercentage, 2.0);
        }
    }
}
