/*
 * Recalculates ingredient amounts of job measurement recipes in four ways: changing the ink film
 * thickness, scaling to a total amount, redoing the viscosity adjustment, and batch-addition
 * correction of a predicted recipe against a physical one. The first three build a
 * SamplePocoWrapper over solid recipes made from the recipe's ingredients and pass it to the
 * injected services. TakeOver then copies each solid recipe's amount back into the ingredient with
 * the same oid. The wrapper's warning and thickness properties read and write the recipe itself,
 * so service writes to them reach the recipe at once. Batch correction skips the wrapper and
 * rewrites the predicted recipe's GravimetricContent directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Computation.Formulation;

public class JobFormulationService : IJobFormulationService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly IInkFilmThicknessSubroutine inkFilmThicknessSubroutine;
    private readonly IThicknessDefinitionFactory thicknessDefinitionFactory;
    private readonly IFormulationService formulationService;
    private readonly ISubFormulationService subFormulationService;

    public JobFormulationService(
        IColibriLoggerSingleton logger,
        IInkFilmThicknessSubroutine inkFilmThicknessSubroutine,
        ISolidRecipeFactory solidRecipeFactory,
        IThicknessDefinitionFactory thicknessDefinitionFactory,
        ISubFormulationService subFormulationService,
        IFormulationService formulationService)
    {
        this.logger = logger;
        this.inkFilmThicknessSubroutine = inkFilmThicknessSubroutine;
        this.solidRecipeFactory = solidRecipeFactory;
        this.thicknessDefinitionFactory = thicknessDefinitionFactory;
        this.subFormulationService = subFormulationService;
        this.formulationService = formulationService;
    }

    /// <summary>
    /// Moves amounts from one relative film thickness to another. The "from" adjustment is reverted
    /// before the "to" adjustment is applied, so the result reflects only the target thickness and
    /// not both corrections stacked.
    /// </summary>
    public void ChangeInkFilmThickness(
        JobMeasurementRecipe measurementRecipe,
        IColorantSetPreview colorantSetPreview,
        double relativeInkFilmThicknessFrom,
        double relativeInkFilmThicknessTo,
        IProgress<ProgressInformation> progress)
    {
        Check.ArgumentNullCheck(measurementRecipe, nameof(measurementRecipe), nameof(ChangeInkFilmThickness));
        Check.ArgumentNullCheck(colorantSetPreview, nameof(colorantSetPreview), nameof(ChangeInkFilmThickness));

        // The colorant set preview fixes the amount type used to build the solid recipes and to
        // copy the results back, so both sides use the same unit.
        var amountType = colorantSetPreview.GetAmountType();

        // NaN is passed as sample thickness, and the wrapper keeps it unchanged as
        // SampleThickness.
        var samplePocoWrapper = new SamplePocoWrapper(
            solidRecipeFactory.Create(measurementRecipe.Ingredients, amountType),
            measurementRecipe, double.NaN);

        // revert thickness correction
        var revertThicknessCorrection = thicknessDefinitionFactory.CreateEmpty();
        revertThicknessCorrection.RelativeThickness = relativeInkFilmThicknessFrom;
        inkFilmThicknessSubroutine.RevertInkFilmThicknessAdjustment(
            samplePocoWrapper, amountType.Enum, ResultMapper.ToCoatingTypeEnum(measurementRecipe.CalculationParameters.CoatingTypeEnum), revertThicknessCorrection);

        // change thickness correction
        var thicknessCorrection = thicknessDefinitionFactory.CreateEmpty();
        thicknessCorrection.RelativeThickness = relativeInkFilmThicknessTo;

        // This writes through the wrapper, so the recipe's own TransientInkFilmThickness is zeroed
        // before the new adjustment runs.
        samplePocoWrapper.TransientInkFilmThickness = 0;
        inkFilmThicknessSubroutine.AdjustInkFilmThickness(samplePocoWrapper, amountType.Enum,
            ResultMapper.ToCoatingTypeEnum(measurementRecipe.CalculationParameters.CoatingTypeEnum), thicknessCorrection);

        TakeOver(measurementRecipe, amountType, samplePocoWrapper);
    }

    /// <summary>
    /// Scales the ingredients to the amount and weight mode stored in the recipe's formulation
    /// parameters. The caller's amountType selects both the unit the solid recipes are built in and
    /// the unit read back by TakeOver.
    /// </summary>
    public void ScaleToTotalAmount(JobMeasurementRecipe measurementRecipe, AmountType amountType)
    {
        Check.ArgumentNullCheck(measurementRecipe, nameof(measurementRecipe), nameof(ScaleToTotalAmount));
        Check.ArgumentNullCheck(amountType, nameof(amountType), nameof(ScaleToTotalAmount));

        var samplePocoWrapper = new SamplePocoWrapper(
            solidRecipeFactory.Create(measurementRecipe.Ingredients, amountType),
            measurementRecipe, double.NaN);

        var formulationParameters = SampleMapper.ToFormulationParameters(measurementRecipe.FormulationParameters);
        // The solid recipes are passed in Sequence order, as a new list built by the wrapper on
        // each call.
        subFormulationService.ScaleTo(samplePocoWrapper.GetOrderedSolidRecipes(), formulationParameters.GetAmount(),
            formulationParameters.GetWeightMode(), amountType.Enum);

        TakeOver(measurementRecipe, amountType, samplePocoWrapper);
    }

    public void UpdateSolventAmount(JobMeasurementRecipe measurementRecipe,
        IColorantSetPreview colorantSetPreview, IProgress<ProgressInformation> progress)
    {
        Check.ArgumentNullCheck(measurementRecipe, nameof(measurementRecipe), nameof(UpdateSolventAmount));
        Check.ArgumentNullCheck(colorantSetPreview, nameof(colorantSetPreview), nameof(UpdateSolventAmount));

        // The amount type here comes from the recipe's InkDisplayType, not from the colorant set
        // preview as in ChangeInkFilmThickness.
        var amountType = AmountType.GetAmountTypeFromInkDisplayType(ResultMapper.ToINK_DISPLAY_TYPE(measurementRecipe.FormulationParameters.InkDisplayType));

        var samplePoco = new SamplePocoWrapper(
            solidRecipeFactory.Create(measurementRecipe.Ingredients, amountType),
            measurementRecipe, double.NaN);

        var partialFormulation = formulationService.CreatePartialFormulation(colorantSetPreview, ResultMapper.ToCoatingTypeEnum(measurementRecipe.CalculationParameters.CoatingTypeEnum));

        // The revert runs on the wrapper before AdjustViscosity, so the new adjustment is computed
        // from the reverted amounts.
        subFormulationService.RevertViscosityAdjustment(samplePoco);
        subFormulationService.AdjustViscosity(partialFormulation, samplePoco, SampleMapper.ToFormulationParameters(measurementRecipe.FormulationParameters), progress);

        TakeOver(measurementRecipe, amountType, samplePoco);
    }

    /// <summary>
    /// Adjusts the predicted recipe after a batch measurement. Batch and Total always correct. The
    /// four Skip modes correct only when some predicted ingredient is below its physical amount.
    /// NoBatchCorrection leaves the predicted recipe unchanged, and any other mode throws. Only the
    /// predicted recipe's ingredients and warnings are written. amountType is used only by the Skip
    /// modes.
    /// </summary>
    public void BatchAdditionUpscaling(JobMeasurementRecipe physical, JobMeasurementRecipe predicted, AmountType amountType)
    {
        Check.ArgumentNullCheck(physical, nameof(physical), nameof(BatchAdditionUpscaling));
        Check.ArgumentNullCheck(predicted, nameof(predicted), nameof(BatchAdditionUpscaling));

        var batchCorrectionMode = predicted.FormulationParameters.BatchCalculationMode;
        switch (batchCorrectionMode)
        {
            case CQBatchCorrectionModeEnum.Batch:
            case CQBatchCorrectionModeEnum.Total:
                BatchCorrection(physical, predicted);
                break;

            case CQBatchCorrectionModeEnum.SkipBatchIfBelowSampling:
            case CQBatchCorrectionModeEnum.SkipTotalIfBelowSampling:
            case CQBatchCorrectionModeEnum.SkipBatchIfBelowPredicted:
            case CQBatchCorrectionModeEnum.SkipTotalIfBelowPredicted:
                AbsoluteBatchCorrection(physical, predicted, amountType);
                break;

            case CQBatchCorrectionModeEnum.NoBatchCorrection:
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(batchCorrectionMode), batchCorrectionMode, "Unknown batch correction mode.");
        }
    }

    private void AbsoluteBatchCorrection(JobMeasurementRecipe physical, JobMeasurementRecipe predicted, AmountType amountType)
    {
        var performBatchCorrection = CheckIfAnyPredictedIngredientIsLessThanPhysical(physical, predicted, amountType);
        if (performBatchCorrection)
        {
            BatchCorrection(physical, predicted);
        }
    }

    /// <summary>
    /// Compares matched ingredients in the given amount type. A predicted ingredient with no
    /// physical match by oid is logged and ignored. The loop does not stop at the first shortfall,
    /// so every shortfall is logged. Example: predicted 4 and physical 5 give -1, and the method
    /// returns true.
    /// </summary>
    private bool CheckIfAnyPredictedIngredientIsLessThanPhysical(JobMeasurementRecipe physical, JobMeasurementRecipe predicted, AmountType amountType)
    {
        var anyPredictedIngredientIsLessThanPhysical = false;
        foreach (var predictedIngredient in predicted.Ingredients)
        {
            var physicalIngredient = physical.Ingredients.FirstOrDefault(i => i.IngredientOid == predictedIngredient.IngredientOid);
            if (physicalIngredient == null)
            {
                logger.WarnFormat("Could not find ingredient '{0}' for physical sample recipe.", predictedIngredient.IngredientOid);
                continue;
            }

            // A negative value means the predicted amount is below the physical amount.
            var differenceFromPhysicalToPredictedIngredient = predictedIngredient.GetAmount(amountType.Enum) - physicalIngredient.GetAmount(amountType.Enum);
            if (differenceFromPhysicalToPredictedIngredient < 0)
            {
                anyPredictedIngredientIsLessThanPhysical = true;
                logger.WarnFormat("In AbsoluteBatchCorrection for ingredient '{0}' with Oid: {1}. The predicted ingredient amount: {2} is was less than the original (physical) ingredient amount: {3}. Predicted - physical: {4}.",
                    physicalIngredient.IngredientName, physicalIngredient.IngredientOid, predictedIngredient.GetAmount(amountType.Enum), physicalIngredient.GetAmount(amountType.Enum), differenceFromPhysicalToPredictedIngredient);
            }
        }
        return anyPredictedIngredientIsLessThanPhysical;
    }

    /// <summary>
    /// All four known addition types go to the same calculation; any other value throws before any
    /// ingredient is touched.
    /// </summary>
    private void BatchCorrection(JobMeasurementRecipe physical, JobMeasurementRecipe predicted)
    {
        var batchAdditionType = predicted.FormulationParameters.BatchAdditionType;
        switch (batchAdditionType)
        {
            case CQBATCH_ADDITION_TYPEEnum.Weight:
            case CQBATCH_ADDITION_TYPEEnum.Concentration:
            case CQBATCH_ADDITION_TYPEEnum.Volume:
            case CQBATCH_ADDITION_TYPEEnum.Titer:
                CalcAddition(physical, predicted);
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(batchAdditionType), batchAdditionType, "Unknown batch addition type!");
        }
    }

    /// <summary>
    /// Finds a factor batchKorr, multiplies every predicted GravimetricContent by it, raises any
    /// result still below its physical counterpart up to the physical value, then warns when
    /// predicted total over physical total is large. Example: predicted A=10, B=4 and physical
    /// A=12, B=6 give ratios 1.2 and 1.5.
    /// </summary>
    private void CalcAddition(JobMeasurementRecipe physical, JobMeasurementRecipe predicted)
    {
        double batchKorr = 0;
        double dosaCorr = 0;
        double totalPhysical = 0;
        double totalPredicted = 0;
        var fixedCorrectionPossible = true;
        var fixedContentIngredient = false;
        var biggestIngredientType = IngredientType.Colorant;

        foreach (var predictedIngredient in predicted.Ingredients)
        {
            // These flags are set before the skips below, so they cover every predicted
            // ingredient. The first is true only if all are fixed; the second is true if any is
            // fixed.
            fixedCorrectionPossible = fixedCorrectionPossible && predictedIngredient.IsFixed;
            fixedContentIngredient = fixedContentIngredient || predictedIngredient.IsFixed;
            var predictedIngredientOid = predictedIngredient.IngredientOid;
            var gravimetricContent = predictedIngredient.GravimetricContent;
            // Ingredients with non-positive predicted content, or with no physical match, add
            // nothing to totalPhysical and give no ratio.
            if (gravimetricContent <= 0) continue;

            var physicalIngredient = physical.Ingredients.FirstOrDefault(i => i.IngredientOid == predictedIngredientOid);
            if (physicalIngredient == null) continue;

            var info = physicalIngredient.GravimetricContent;
            totalPhysical += info;

            var correction = info / gravimetricContent;

            // batchKorr keeps the largest physical/predicted ratio. Because the test is strictly
            // greater, a tie keeps the earlier ingredient's type. In the example, batchKorr is 1.5
            // with B's type.
            if (correction > batchKorr)
            {
                batchKorr = correction;
                biggestIngredientType = predictedIngredient.IngredientType;
            }

            // dosaCorr takes the first matched ratio that is not near zero; a ratio from zero
            // physical content leaves it open for the next one. In the example it is 1.2.
            if (Math.Abs(dosaCorr) < 1e-07)
            {
                dosaCorr = correction;
            }
        }

        // In Batch mode, when the largest ratio comes from something other than a colorant or
        // dispersion pigment, the first ratio is used instead. If B in the example were such an
        // ingredient, batchKorr would become 1.2.
        if (
            predicted.FormulationParameters.BatchCalculationMode == CQBatchCorrectionModeEnum.Batch &&
            biggestIngredientType != IngredientType.Colorant &&
            biggestIngredientType != IngredientType.DispersionPigment)
        {
            batchKorr = dosaCorr;
        }

        // When every predicted ingredient is fixed, the factor restarts at 1 and rises only to the
        // largest ratio among pairs where the predicted amount is below the physical one and both
        // are positive. The factor therefore never drops below 1.
        if (fixedCorrectionPossible)
        {
            batchKorr = 1;
            foreach (var predictedRecipeIngredient in predicted.Ingredients)
            {
                var ingredientOid = predictedRecipeIngredient.IngredientOid;
                foreach (var physicalRecipeIngredient in physical.Ingredients)
                {
                    if (ingredientOid != physicalRecipeIngredient.IngredientOid ||
                        predictedRecipeIngredient.GravimetricContent >= physicalRecipeIngredient.GravimetricContent ||
                        !(physicalRecipeIngredient.GravimetricContent > 0) ||
                        !(predictedRecipeIngredient.GravimetricContent > 0))
                    {
                        continue;
                    }

                    var correction = physicalRecipeIngredient.GravimetricContent /
                                     predictedRecipeIngredient.GravimetricContent;
                    if (correction > batchKorr)
                    {
                        batchKorr = correction;
                    }
                }
            }
        }

        // A fixed ingredient combined with a mode that maps to absolute correction disables
        // scaling. Only the clamping to physical amounts below still changes values.
        if (fixedContentIngredient &&
            SampleMapper.ToBatchCorrectionMode(predicted.FormulationParameters.BatchCalculationMode).IsAbsoluteBatchCorrection())
        {
            batchKorr = 1;
        }

        // A factor that stays at 0 leaves the predicted recipe and its warnings untouched. This
        // happens, for example, when no predicted ingredient had positive content and a physical
        // match.
        if (batchKorr <= 0) return;

        foreach (var predictedRecipeIngredient in predicted.Ingredients)
        {
            var ingredientOid = predictedRecipeIngredient.IngredientOid;

            // totalPredicted sums the scaled values before clamping, and it includes ingredients
            // with no physical match.
            predictedRecipeIngredient.GravimetricContent *= batchKorr;
            totalPredicted += predictedRecipeIngredient.GravimetricContent;

            foreach (var physicalRecipeIngredient in physical.Ingredients)
            {
                // A scaled amount lower than the physical one by more than 1e-8 is replaced by the
                // physical amount, so no matched ingredient ends below what was already dosed.
                if (physicalRecipeIngredient == null ||
                    ingredientOid != physicalRecipeIngredient.IngredientOid ||
                    predictedRecipeIngredient.GravimetricContent - physicalRecipeIngredient.GravimetricContent >= -0.00000001)
                {
                    continue;
                }

                predictedRecipeIngredient.GravimetricContent = physicalRecipeIngredient.GravimetricContent;
            }
        }

        // Example: factor 1.5 turns A=10, B=4 into 15 and 6, a total of 21. Divided by
        // totalPhysical 18, this gives about 1.17, so no warning. A zero totalPhysical with a
        // positive predicted total gives infinity, which lands in the second warning.
        batchKorr = totalPredicted / totalPhysical;
        // Ratios just above 2 and below 3 give the "not recommended" warning; 3 or more gives the
        // "not possible" warning.
        if (batchKorr > 2.0000001 && batchKorr < 3)
        {
            predicted.TransientWarnings.Put("DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED", LiteralsResx.WARNING, LiteralsResx.CORRECTION_NOT_RECOMMENDED);
        }

        if (batchKorr >= 3)
        {
            predicted.TransientWarnings.Put("DOSAGE_UNREALISTIC", LiteralsResx.WARNING, LiteralsResx.CORRECTION_NOT_POSSIBLE);
        }
    }

    /// <summary>
    /// Copies results from the wrapper back to the recipe. Each solid recipe's amount, read in the
    /// given amount type, becomes the GravimetricContent of the first ingredient with the same oid.
    /// A solid recipe without a matching ingredient is logged as an error and skipped. Ingredients
    /// without a solid recipe keep their old value.
    /// </summary>
    private void TakeOver(JobMeasurementRecipe measurementRecipe, AmountType amountType, ISamplePoco samplePocoWrapper)
    {
        measurementRecipe.SeWarning = samplePocoWrapper.SeWarning;

        foreach (var orderedSolidRecipe in samplePocoWrapper.GetOrderedSolidRecipes())
        {
            var ingredient = measurementRecipe.Ingredients.FirstOrDefault(i => i.IngredientOid == orderedSolidRecipe.IngredientOid);
            if (ingredient == null)
            {
                logger.ErrorFormat("Missing ingredient '{0}' ({1}).", orderedSolidRecipe.IngredientName, orderedSolidRecipe.IngredientOid);
                continue;
            }

            ingredient.GravimetricContent = orderedSolidRecipe.GetAmount(amountType.Enum);
        }
    }

    /// <summary>
    /// This is a wrapper for the sample POCO where it delegates the current formula infos
    /// to the latest job measurement recipe poco.
    /// </summary>
    private class SamplePocoWrapper : ISamplePoco
    {
        /// <summary>
        /// All three callers pass NaN as sampleThickness, and it never changes afterwards.
        /// </summary>
        public SamplePocoWrapper(IList<SolidRecipe> solidRecipes, JobMeasurementRecipe jobMeasurementRecipe, double sampleThickness)
        {
            SolidRecipes = solidRecipes;
            JobMeasurementRecipe = jobMeasurementRecipe;
            SampleThickness = sampleThickness;
        }

        private IList<SolidRecipe> SolidRecipes { get; }
        private JobMeasurementRecipe JobMeasurementRecipe { get; }

        /// <summary>
        /// Each call sorts by Sequence into a new list, so the stored list keeps its own order.
        /// </summary>
        public IReadOnlyCollection<ISolidRecipe> GetOrderedSolidRecipes() => GetOrderedSolidRecipesInternal();

        /// <summary>
        /// Drops entries whose amount in the given type is zero or negative, keeping the Sequence
        /// order.
        /// </summary>
        public IReadOnlyCollection<ISolidRecipe> GetOrderedNonZeroSolidRecipes(AmountTypeEnum amountTypeEnum) =>
            GetOrderedSolidRecipesInternal().Where(i => i.GetAmount(amountTypeEnum) > 0).ToArray();

        private IReadOnlyCollection<SolidRecipe> GetOrderedSolidRecipesInternal() => SolidRecipes.OrderBy(i => i.Sequence).ToList();

        /// <summary>
        /// These solvent and binder members do nothing, so a service that calls them through this
        /// wrapper changes no amounts by doing so.
        /// </summary>
        public void AddSolvent() { }
        public void RemoveSolvent() { }
        public void AddTechnicalBinder(double viscosity, double heavyInkViscosity, VISCOSITY_UNIT viscosityUnit) { }
        public void RemoveTechnicalBinder() { }

        /// <summary>
        /// Read and written straight on the wrapped recipe, so a warning set by a service is
        /// already on the recipe before TakeOver runs.
        /// </summary>
        public string SeWarning
        {
            get => JobMeasurementRecipe.SeWarning;
            set => JobMeasurementRecipe.SeWarning = value;
        }

        public string RecipeInfo
        {
            get => JobMeasurementRecipe.RecipeInfo;
            set => JobMeasurementRecipe.RecipeInfo = value;
        }

        /// <summary>
        /// Written straight through to the recipe, which is why ChangeInkFilmThickness can zero the
        /// recipe's value by setting it on the wrapper.
        /// </summary>
        public double TransientInkFilmThickness
        {
            get => JobMeasurementRecipe.TransientInkFilmThickness;
            set => JobMeasurementRecipe.TransientInkFilmThickness = value;
        }

        public double TransientInkFilmThicknessMinimum
        {
            get => JobMeasurementRecipe.TransientInkFilmThicknessMinimum;
            set => JobMeasurementRecipe.TransientInkFilmThicknessMinimum = value;
        }

        public double SampleThickness { get; }

        public string GetName() => JobMeasurementRecipe.GetName();
        /// <summary>
        /// The wrapper reports no value for any of these sample attributes and is never an ink
        /// match. SetViscosity is ignored, so no viscosity is stored through this wrapper.
        /// </summary>
        public bool? GetMetallic() => null;
        public double? GetConcentration() => null;
        public double? GetTiter() => null;
        public double? GetViscosity() => null;
        public double? GetTopcoat() => null;
        public bool? GetSelectedCalibration() => null;
        public int? GetContact() => null;
        public double? GetRenderCorrection() => null;
        public bool? GetManuallyChanged() => null;
        public double? GetSamplingAmount() => null;
        public double? GetContrast() => null;
        public void SetViscosity(double? newViscosity) { }
        public bool IsInkMatch() => false;
        public double? GetBatchAmount() => null;
    }
}
