/*
 * Predicts recipe results for one job measurement. Three job measurements (target, the one to be
 * predicted, and the physical one) are turned into standards using the colorant set's amount type.
 * A colormatch template is built from the predicted measurement's recipe settings, and the job
 * substrate is attached to the physical sample. Solids are then computed for all three samples
 * with one partial formulation. The samples are packed into a first-sequence result inside a
 * one-result Recipe, which goes to the recipe predictor together with a spectrum condition read
 * from the predicted measurement's data. The predictor's intermediate results are returned
 * unchanged.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Computation.Matching.Calculation
{
    public class JobRecipePredictor : IJobRecipePredictor
    {
        private readonly IRecipePredictor recipePredictor; 
        private readonly IStandardFactory standardFactory;
        private readonly IRecipeSequenceFactory recipeFactory;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IColormatchTemplateFactory colormatchTemplateFactory;
        private readonly ISubstrateFactory substrateFactory;
        private readonly IFormulationService formulationService;
        
        public JobRecipePredictor(IRecipePredictor recipePredictor, IRecipeSequenceFactory recipeFactory, IStandardFactory standardFactory, IColormatchTemplateFactory colormatchTemplateFactory, ISubstrateFactory substrateFactory, ISpectrumConditionFactory spectrumConditionFactory, IFormulationService formulationService)
        {
            this.recipePredictor = recipePredictor;
            this.recipeFactory = recipeFactory;
            this.standardFactory = standardFactory;
            this.colormatchTemplateFactory = colormatchTemplateFactory;
            this.substrateFactory = substrateFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.formulationService = formulationService;
        }

        public List<IntermediateResult> Predict(JobMeasurement jobMeasurementToBePredicted, JobMeasurement jobMeasurementPhysical, JobMeasurement jobMeasurementTarget, JobSubstrate jobSubstrate, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, IReadOnlyList<Ingredient_UserGroup_Price> visibilities, bool hasPermissionForBatchCorrectionAbsolute, string userId, CancellationToken cancellationToken)
        {
            // The predicted measurement's recipe supplies the template parameters, the target
            // contrast and the ink-match flag used further down.
            var calcParams = jobMeasurementToBePredicted.MeasurementRecipe;
            Standard target = this.standardFactory.Create(jobMeasurementTarget, colorantSet.GetAmountType().Enum);
            Standard initial = this.standardFactory.Create(jobMeasurementToBePredicted, colorantSet.GetAmountType().Enum);
            Sample physical = this.standardFactory.Create(jobMeasurementPhysical, colorantSet.GetAmountType().Enum);

            // The thickness comes from the measurement, then from the colorant set default, then
            // -1. For example, a null thickness with a default of 25 gives 25, and null for both
            // gives -1.
            double thickness = jobMeasurementToBePredicted.Thickness ?? colorantSet.GetDefaultThickness().GetValueOrDefault(-1d);
            var formulationParameters = calcParams.CalculationParameters.TargetContrast;

            // The template gets an empty name. The same thickness value is passed here and again
            // to the recipe factory below.
            Result resultTemplate = this.colormatchTemplateFactory.Create("", colorantSet.Oid, SubIndustryTypeSafe.FromGuid(colorantSet.SubIndustryOid), calcParams, thickness, formulationParameters);
            Substrate substrate = this.substrateFactory.CreateSubstrate(jobSubstrate);
            // Only the physical sample receives the substrate here; the same substrate object is
            // also handed to the recipe factory.
            physical.SetSubstrate(substrate);

            // The formulation is built from the colorant set and the template's coating type, so
            // the template has to exist first.
            var formulation = formulationService.CreatePartialFormulation(colorantSet, resultTemplate.CalculationParameters.CoatingTypeEnum);
            // Each of the three samples gets its solids from the same formulation, the template's
            // formulation parameters and its volumetric flag, before they are placed into the
            // result.
            formulationService.CalculateSolidsForSingleSample(formulation, target, resultTemplate.FormulationParameters, resultTemplate.CalculationParameters.Volumetric);
            formulationService.CalculateSolidsForSingleSample(formulation, initial, resultTemplate.FormulationParameters, resultTemplate.CalculationParameters.Volumetric);
            formulationService.CalculateSolidsForSingleSample(formulation, physical, resultTemplate.FormulationParameters, resultTemplate.CalculationParameters.Volumetric);

            // The result is named after the target measurement, carries an empty second string and
            // the current UTC time, and starts as CREATED with type NORMAL. It combines target,
            // initial and physical with the colorant set's combinatorics parameters.
            Result result = this.recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(jobMeasurementTarget.Name, "", DateTime.UtcNow, resultTemplate, colorantSet, userId, thickness, substrate, target, initial, RESULT_LIFECYCLE_STATUS.CREATED, RECIPE_TYPE.NORMAL, physical);
            // The recipe wraps exactly this one result.
            Recipe recipe = new Recipe(new[] { result });

            SpectrumCondition spectrumCondition = this.spectrumConditionFactory.Create(jobMeasurementToBePredicted.GetDataAs<AbstractJobMeasurementData>());

            // The ink-match flag comes from the same recipe settings as the template, and the
            // cancellation token is passed straight through to the predictor.
            var predictions = this.recipePredictor.UpdatePredictedRecipe(recipe, spectrumCondition, colorantSet, concentrationFactors, visibilities, hasPermissionForBatchCorrectionAbsolute, calcParams.IsInkMatch(), cancellationToken);
            return predictions;
        }
    }
}
