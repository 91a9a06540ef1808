/*
 * Builds one row of a color-quality sequence report from a job's target, predicted (recipe) and
 * physical (sample) measurements. The constructor does all the work. It pairs the two recipes'
 * ingredients by ingredient OID. It then wraps the target, sample and recipe measurements in
 * sample, color-coordinate and color-difference report objects held in list properties. Name,
 * Date, CalculationModel, SpectrumConditions and the other computed properties read the stored
 * measurements and job condition again on each access.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.Reporting;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selratia.Domain.Reporting.ColorQuality
{
    public class JobMeasurementSequenceReport : IRecipeSequenceData
    {
        private readonly int sequence;
        private readonly JobCondition jobCondition;
        private readonly JobMeasurement predictedJobMeasurement;
        private readonly JobMeasurement physicalJobMeasurement;
        private readonly string nameOverwrite;

        /// <summary>
        /// Either the predicted or the physical measurement may be null as long as the other has a
        /// recipe. targetJobMeasurement is optional and only feeds the target, substrate, standard
        /// and color-difference data.
        /// </summary>
        public JobMeasurementSequenceReport(int sequence, JobCondition jobCondition, JobMeasurement targetJobMeasurement, JobMeasurement predictedJobMeasurement, JobMeasurement physicalJobMeasurement, string nameOverwrite = null)
        {
            this.sequence = sequence;
            this.jobCondition = jobCondition;
            this.predictedJobMeasurement = predictedJobMeasurement;
            this.physicalJobMeasurement = physicalJobMeasurement;
            this.nameOverwrite = nameOverwrite;

            // Each side falls back to the other's recipe. Example: with physicalJobMeasurement
            // null, both variables hold the predicted recipe, so every ingredient pairs with
            // itself.
            var physicalJobMeasurementRecipe = physicalJobMeasurement?.MeasurementRecipe ?? predictedJobMeasurement?.MeasurementRecipe;
            var predictedJobMeasurementRecipe = predictedJobMeasurement?.MeasurementRecipe ?? physicalJobMeasurement?.MeasurementRecipe;

            // Thrown only when neither measurement has a recipe.
            if (physicalJobMeasurementRecipe == null)
                throw new NullReferenceException(nameof(physicalJobMeasurementRecipe));

            if (predictedJobMeasurementRecipe == null)
                throw new NullReferenceException(nameof(predictedJobMeasurementRecipe));

            // Keyed by ingredient OID. Item1 is the physical ingredient and Item2 the predicted
            // one; either may be null.
            var ingredientMap = new Dictionary<Guid, Tuple<JobRecipeIngredient, JobRecipeIngredient>>();

            // iterate over all physical ingredients and to build up ingredient map
            foreach (var physicalIngredient in physicalJobMeasurementRecipe.GetOrderedIngredients())
            {
                // do not show technical binder in report if gravimetric content == 0
                if (physicalIngredient.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID && physicalIngredient.GravimetricContent < 1e-07)
                    continue;

                // The first predicted ingredient with the same OID is used; it stays null if none
                // matches.
                JobRecipeIngredient predictedIngredient = null;
                foreach (var ingredient in predictedJobMeasurementRecipe.GetOrderedIngredients())
                {
                    if (physicalIngredient.IngredientOid == ingredient.IngredientOid)
                    {
                        predictedIngredient = ingredient;
                        break;
                    }
                }

                // Dictionary.Add throws ArgumentException if the physical recipe lists the same
                // OID twice.
                ingredientMap.Add(physicalIngredient.IngredientOid, new Tuple<JobRecipeIngredient, JobRecipeIngredient>(physicalIngredient, predictedIngredient));
            }

            // predictedIngredient can be null - if in older color formulations the recipe has been predicted the predicted dict was empty.
            foreach (var predictedIngredient in predictedJobMeasurementRecipe.GetOrderedIngredients())
            {
                // Same near-zero binder filter as the physical loop, so such a binder is left out
                // on both sides.
                if (predictedIngredient.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID && predictedIngredient.GravimetricContent < 1e-07)
                    continue;

                // Only predicted ingredients without a physical counterpart are added here, with a
                // null physical side.
                if (!ingredientMap.ContainsKey(predictedIngredient.IngredientOid))
                {
                    ingredientMap.Add(predictedIngredient.IngredientOid, new Tuple<JobRecipeIngredient, JobRecipeIngredient>(null, predictedIngredient));
                }
            }

            IngredientData = new List<IIngredientData>();
            foreach (var ingredientMapEntry in ingredientMap.Values)
            {
                IngredientData.Add(new JobMeasurementIngredientReport(ingredientMapEntry.Item1, ingredientMapEntry.Item2));
            }

            // Without a target, TargetData, TargetColorCoordinateData, SubstrateData and
            // StandardData stay null, while the sample and recipe lists are always built.
            if (targetJobMeasurement != null)
            {
                TargetData = new List<IStandardData> { new JobMeasurementSampleReport(targetJobMeasurement) };
                TargetColorCoordinateData = GetColorCoordinateData(targetJobMeasurement);
                // Substrate data exists only when the target's substrate has a measurement.
                if (targetJobMeasurement.JobSubstrate?.Measurement != null)
                {
                    SubstrateData = new List<IStandardData> { new JobMeasurementSampleReport(targetJobMeasurement.JobSubstrate?.Measurement) };
                }
            }
            if (targetJobMeasurement != null)
            {
                StandardData = new List<IStandardData> { new JobMeasurementSampleReport(targetJobMeasurement) };
            }
            SampleData = new List<IStandardData> { new JobMeasurementSampleReport(physicalJobMeasurement) };
            SampleColorCoordinateData = GetColorCoordinateData(physicalJobMeasurement);
            // Compares the target with the physical sample here and with the predicted recipe
            // below; the target may be null.
            SampleColorDifferenceData = new List<IColorDifferenceData> { new JobMeasurementColorDifferenceReport(targetJobMeasurement, physicalJobMeasurement) };
            RecipeData = new List<IStandardData> { new JobMeasurementSampleReport(predictedJobMeasurement) };
            RecipeColorCoordinateData = GetColorCoordinateData(predictedJobMeasurement);
            RecipeColorDifferenceData = new List<IColorDifferenceData> { new JobMeasurementColorDifferenceReport(targetJobMeasurement, predictedJobMeasurement) };
        }

        /// <summary>
        /// Wraps one measurement, possibly null, in a single-item list.
        /// </summary>
        private List<IColorCoordinateData> GetColorCoordinateData(JobMeasurement jobMeasurement)
        {
            return new List<IColorCoordinateData> { new JobMeasurementColorCoordinateReport(jobMeasurement) };
        }


        public int Sequence => sequence;
        /// <summary>
        /// A non-null nameOverwrite takes precedence over the predicted measurement's name.
        /// </summary>
        public string Name => nameOverwrite ?? predictedJobMeasurement?.Name;
        /// <summary>
        /// Empty string rather than null when the predicted recipe or its business ID is missing.
        /// </summary>
        public string ID => predictedJobMeasurement?.MeasurementRecipe?.BusinessId ?? "";
        /// <summary>
        /// Without a predicted measurement this is the current time, so it changes between reads.
        /// </summary>
        public DateTime Date => predictedJobMeasurement?.ModificationDate ?? DateTime.Now;
        public double? CostPerUnit { get; }
        public double? ProductionCost { get; }
        /// <summary>
        /// Empty when there is no job condition or no standard illuminant.
        /// </summary>
        public string Illuminant => jobCondition?.StdIlluminant is { } stdIlluminant ? stdIlluminant.Illuminant : string.Empty;
        /// <summary>
        /// 0 when there is no job condition or no standard observer.
        /// </summary>
        public int Observer => jobCondition?.StdObserver?.Observer ?? 0;

        public string CalculationModel
        {
            get
            {
                // Only CQCalculationParameters on the physical recipe are mapped: Flux3 gives "6
                // Flux" and Multiflux gives "16 Flux". Other models or parameter types give an
                // empty string.
                if (physicalJobMeasurement?.MeasurementRecipe?.CalculationParameters is Produce.Cq.Entities.Result.Parameters.CQCalculationParameters calcParams)
                {
                    switch (calcParams.ScientificEngineModel)
                    {
                        case Produce.Cq.Entities.Result.Enums.CQScientificEngineModelEnum.Flux3:
                            return "6 Flux";
                        case Produce.Cq.Entities.Result.Enums.CQScientificEngineModelEnum.Multiflux:
                            return "16 Flux";
                    }
                }
                return string.Empty;
            }
        }

        public string SpectrumConditions
        {
            get
            {
                // Produces text such as "instrument (geometry, 31 values, specular name)". It is
                // empty when the physical measurement has no single-data block.
                var jobMeasurementDataSingle = physicalJobMeasurement?.GetDataAs<JobMeasurementDataSingle>();
                if (jobMeasurementDataSingle == null)
                    return string.Empty;

                var result = new StringBuilder();
                result.Append(jobMeasurementDataSingle.InstrumentTypeId).Append(" (");
                result.Append(jobMeasurementDataSingle.Geometry).Append(", ");
                result.Append(jobMeasurementDataSingle.SpectralData.Length).Append(" values");
                try
                {
                    // The specular part is omitted for Na. An ArgumentOutOfRangeException while
                    // reading or converting the type is swallowed, so the text still ends with
                    // ")".
                    var specularType = jobMeasurementDataSingle.SpecularTypeEnum;
                    if (specularType != Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na)
                    {
                        result.Append(", ");
                        var type = specularType.ToSpecularType();
                        result.Append(type.DisplayName);
                    }
                }
                catch (ArgumentOutOfRangeException) { }
                result.Append(")");
                return result.ToString();
            }
        }

        public string PigmentLoad { get; }
        public string Density { get; }
        public byte[] ColorPreviewImage { get; }
        public string FolderName { get; }
        public string SumSampleFormulationInUnits { get; }
        public string SumRecipeFormulationInUnits { get; }
        public string SumDeltaFormulationInUnits { get; }
        /// <summary>
        /// One entry per ingredient OID left after the binder filter.
        /// </summary>
        public List<IIngredientData> IngredientData { get; }
        public List<IColorCoordinateData> TargetColorCoordinateData { get; }
        public List<IColorCoordinateData> SampleColorCoordinateData { get; }
        public List<IColorCoordinateData> RecipeColorCoordinateData { get; }
        public List<IColorDifferenceData> RecipeColorDifferenceData { get; }
        public List<IColorDifferenceData> SampleColorDifferenceData { get; }
        public List<IStandardData> StandardData { get; }
        public List<IStandardData> SubstrateData { get; }
        public List<IStandardData> TargetData { get; }
        public List<IStandardData> SampleData { get; }
        public List<IStandardData> RecipeData { get; }
    }
}
