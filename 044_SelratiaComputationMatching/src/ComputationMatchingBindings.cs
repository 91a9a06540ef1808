/*
 * Fills the given dependency container with the matching computation's object graph. The engine
 * types, conversion wrappers and matching services are each mapped from an interface to one
 * implementation. The helpers and factories those classes take directly are registered under their
 * own concrete type. Register is the only entry point, does all its work in one pass and holds no
 * state of its own. Every line uses LifeStyle.Singleton, so the container hands out one shared
 * instance of each type for its lifetime.
 */
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.DependencyInjection;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations;

namespace Selratia.Computation.Matching
{
    /// <summary>
    /// Binds the matching computation (recipe calculation, correction, prediction, optical data)
    /// and the scientific engine it calls. The services keep no per-call state, so they are
    /// singletons like the computation bindings. The helper classes the services take by their
    /// concrete type are registered as well, so a container that resolves no unregistered
    /// concrete types (Microsoft.Extensions.DependencyInjection) can build them too.
    /// </summary>
    public class ComputationMatchingBindings : ColibriDiBindings
    {
        /// <summary>
        /// Every registration goes into the container passed in, and the method keeps no reference
        /// to that container after it returns.
        /// </summary>
        public override void Register(IContainer diContainer)
        {
            // The scientific engine and its wrapper.
            diContainer.Register<ICalc, Calc>(LifeStyle.Singleton);
            // The two adjusters cover opposite directions between Table5 and Table6 and are bound
            // independently, so a class can depend on either one alone.
            diContainer.Register<ITable6ToTable5Adjuster, Table6ToTable5Adjuster>(LifeStyle.Singleton);
            diContainer.Register<ITable5ToTable6Adjuster, Table5ToTable6Adjuster>(LifeStyle.Singleton);
            diContainer.Register<ISelratiaCalc, SelratiaCalc>(LifeStyle.Singleton);

            // Conversions between the domain objects and the engine's input and output.
            diContainer.Register<IPoco2SePigmentWrapper, Poco2SePigmentWrapper>(LifeStyle.Singleton);
            diContainer.Register<IPoco2SeProbeWrapper, Poco2SeProbeWrapper>(LifeStyle.Singleton);
            diContainer.Register<IPoco2SeSubstrateWrapper, Poco2SeSubstrateWrapper>(LifeStyle.Singleton);
            diContainer.Register<IPoco2SeLightWrapper, Poco2SeLightWrapper>(LifeStyle.Singleton);
            diContainer.Register<IConvertBackFromSe, ConvertBackFromSe>(LifeStyle.Singleton);
            diContainer.Register<ISeFormulationWrapper, SeFormulationWrapper>(LifeStyle.Singleton);

            // The matching services the other parts resolve.
            diContainer.Register<IVolumetricGravimetricService, VolumetricGravimetricService>(LifeStyle.Singleton);
            diContainer.Register<IWeightingFactorsPocoService, WeightingFactorsPocoService>(LifeStyle.Singleton);
            diContainer.Register<IRecipeCalcHelper, RecipeCalcHelper>(LifeStyle.Singleton);
            diContainer.Register<IRecipeCalculator, RecipeCalculator>(LifeStyle.Singleton);
            diContainer.Register<IRecipeCorrector, RecipeCorrector>(LifeStyle.Singleton);
            diContainer.Register<IRecipePredictor, RecipePredictor>(LifeStyle.Singleton);
            diContainer.Register<IManualRecipeCalculator, ManualRecipeCalculator>(LifeStyle.Singleton);
            diContainer.Register<IRecipeSuggestionOfferer, RecipeSuggestionOfferer>(LifeStyle.Singleton);
            diContainer.Register<IOpticalDataCalculator, OpticalDataCalculator>(LifeStyle.Singleton);
            diContainer.Register<IColorantSetPreviewCalculator, ColorantSetPreviewCalculator>(LifeStyle.Singleton);
            diContainer.Register<ISubstrateAbsorbencyCalibrator4, SubstrateAbsorbencyCalibrator4>(LifeStyle.Singleton);
            diContainer.Register<IJobRecipeCorrector, JobRecipeCorrector>(LifeStyle.Singleton);
            diContainer.Register<IJobRecipePredictor, JobRecipePredictor>(LifeStyle.Singleton);
            diContainer.Register<IJobRecipeSuggestionOfferer, JobRecipeSuggestionOfferer>(LifeStyle.Singleton);

            // Classes the services above take by their concrete type.
            diContainer.Register<NewRecipeCalculator>(LifeStyle.Singleton);
            diContainer.Register<NewRecipeCorrector>(LifeStyle.Singleton);
            diContainer.Register<NewOpticalDataCalculator>(LifeStyle.Singleton);
            diContainer.Register<ExcludeListService>(LifeStyle.Singleton);
            diContainer.Register<SpectrumMeasurementService>(LifeStyle.Singleton);
            diContainer.Register<Poco2SePhysicalSampleWrapper>(LifeStyle.Singleton);
            diContainer.Register<CombinatoricsInputWrapper>(LifeStyle.Singleton);
            diContainer.Register<CorrectionInputWrapper>(LifeStyle.Singleton);
            diContainer.Register<OpticalDataCalculationInputWrapper>(LifeStyle.Singleton);
            diContainer.Register<TargetDtoWrapper>(LifeStyle.Singleton);
            diContainer.Register<SePhysicalSampleDtoWrapper>(LifeStyle.Singleton);
            diContainer.Register<IngredientSetDtoWrapper>(LifeStyle.Singleton);
            diContainer.Register<RecipeConstraintsDtoWrapper>(LifeStyle.Singleton);
            diContainer.Register<RecipeSummaryService>(LifeStyle.Singleton);
            diContainer.Register<MeasurementService>(LifeStyle.Singleton);
            // The Calculation prefix pins this registration to
            // Selratia.Computation.Matching.Calculation.CostCalculator. If another imported
            // namespace also holds a type named CostCalculator, dropping the prefix makes the
            // reference ambiguous.
            diContainer.Register<Calculation.CostCalculator>(LifeStyle.Singleton);
            diContainer.Register<OpticalDataSpectrumConditionCompatibilityHelper>(LifeStyle.Singleton);
            diContainer.Register<IntermediateResultFactory>(LifeStyle.Singleton);
            diContainer.Register<PredictedSampleFactory>(LifeStyle.Singleton);
            diContainer.Register<MatchingResultFactory>(LifeStyle.Singleton);
            diContainer.Register<ColorimetryResultFactory>(LifeStyle.Singleton);
            // For the same reason as CostCalculator, the Factories prefix pins these two
            // registrations to the types in Selratia.Computation.Matching.Factories.
            diContainer.Register<Factories.SpectrumConditionFactory>(LifeStyle.Singleton);
            diContainer.Register<Factories.SubstrateFactory>(LifeStyle.Singleton);
            diContainer.Register<IngredientSetFactory>(LifeStyle.Singleton);
            diContainer.Register<MatchingIngredientSetFactory>(LifeStyle.Singleton);
            diContainer.Register<OpticalDataIngredientSetFactory>(LifeStyle.Singleton);
            // A new helper that some class takes by concrete type needs its own line in this
            // block. Without it, resolving the class that takes the helper fails in a container
            // that builds no unregistered types.
            diContainer.Register<CalibrationSampleFactory>(LifeStyle.Singleton);
        }
    }
}
