/*
 * Turns one Result into the per-sequence report data. Its physical and predicted samples are
 * paired ingredient by ingredient, and report wrappers are created for the target, substrate,
 * standard, physical and predicted samples. The two samples stand in for each other, so a result
 * with only one of them still yields ingredient rows. For an ink-match result whose target has no
 * substrate sample, a substrate entry is built from the ink-calibrated substrate parameters. Most
 * scalar properties are computed on each read from the wrapped result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;

using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

using Samples = Selratia.Domain.DbEntities.SampleAggregate.Sample;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.Reporting
{
    public class RecipeSequenceReport : IRecipeSequenceData
    {
        #region Base members

        #region Fields

        /// <summary>
        /// The wrapped result; the expression-bodied properties read it on every access.
        /// </summary>
        private readonly Result result;
        /// <summary>
        /// When set, this value replaces both Name and ID.
        /// </summary>
        private readonly string recipeNameOverwrite;

        #endregion

        #region Constructors

        public RecipeSequenceReport(Result result, string recipeNameOverwrite = null)
        {
            this.recipeNameOverwrite = recipeNameOverwrite;
            this.result = result;

            // Each sample falls back to the other. If only a predicted sample exists, both
            // variables refer to it and every ingredient is paired with itself. The checks below
            // throw only when both samples are missing.
            var physicalSample = result.PhysicalSample ?? result.PredictedSample;
            var predictedSample = result.PredictedSample ?? result.PhysicalSample;

            if (physicalSample is null)
                throw new System.NullReferenceException(nameof(physicalSample));

            if (predictedSample is null)
                throw new System.NullReferenceException(nameof(predictedSample));

            // Maps each ingredient oid to its physical and predicted solid recipe. Either side can
            // be null: the physical side is null for predicted-only ingredients, and the predicted
            // side is null for ingredients with no predicted match.
            Dictionary<Guid, Tuple<SolidRecipe, SolidRecipe>> solidRecipeCache = new Dictionary<Guid, Tuple<SolidRecipe, SolidRecipe>>() { };
            // Physical recipes are visited in Sequence order. Add throws if two physical recipes
            // share an ingredient oid.
            foreach (var sRecipe in physicalSample.SolidRecipes.OrderBy(i => i.Sequence))
            {
                // A technical binder with zero or negative concentration gets no row.
                if (sRecipe.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID && sRecipe.Concentration <= 0d)
                    continue;

                SolidRecipe? pRecipe = null;
                // The first predicted recipe in Sequence order with the same ingredient oid is
                // used as the pair.
                foreach (var pSolidRecipe in predictedSample.SolidRecipes.OrderBy(i => i.Sequence))
                {
                    if (sRecipe.IngredientOid == pSolidRecipe.IngredientOid)
                    {
                        pRecipe = pSolidRecipe;
                        break;
                    }
                }
                solidRecipeCache.Add(sRecipe.IngredientOid, new Tuple<SolidRecipe, SolidRecipe>(sRecipe, pRecipe));
            }
            // Adds ingredients present only in the predicted sample. For example, physical {A, B}
            // and predicted {B, C} give A→(A, null), B→(B, B) and C→(null, C).
            foreach (var pRecipe in predictedSample.SolidRecipes)
            {
                if (pRecipe.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID && pRecipe.Concentration <= 0d)
                    continue;

                if (!solidRecipeCache.ContainsKey(pRecipe.IngredientOid))
                {
                    solidRecipeCache.Add(pRecipe.IngredientOid, new Tuple<SolidRecipe, SolidRecipe>(null, pRecipe));
                }
            }

            IngredientData = new List<IIngredientData>();
            foreach (var ingredient in solidRecipeCache.Values)
            {
                // Every ingredient row uses the same amount type, taken from the result.
                IngredientData.Add(new IngredientReport(ingredient.Item1, ingredient.Item2, result.GetAmountType().Enum));
            }

            if (result.TargetSample is not null)
            {
                TargetData = new List<IStandardData>() { new SampleReport(result.TargetSample) };
                TargetColorCoordinateData = GetColorCoordinateData(result.TargetSample);

                // A substrate sample attached to the target takes priority; the ink-match
                // parameters are used only when it is absent.
                if (result.TargetSample.Substrate is not null)
                {
                    SubstrateData = new List<IStandardData>() { new SampleReport(result.TargetSample.Substrate) };
                }
                else if (result.GetResultType() == RESULT_TYPE.INKMATCH)
                {
                    InkCalibratedSubstrateParameters? substrateParams = result.CalculationParameters.InkCalibratedSubstrateParameters;
                    // A substrate is synthesized only when the ink-calibrated parameters carry a
                    // non-empty substrate oid. Otherwise SubstrateData stays null.
                    if (substrateParams?.ScientificEngineSubstrateOid is not null && substrateParams.ScientificEngineSubstrateOid.Value != Guid.Empty)
                    {
                        // A single colour coordinate set built from the stored parameter values:
                        // illuminant, observer, L, a, b, C, h and spectrum.
                        ColorCoordinateReportBasic ccReport = new ColorCoordinateReportBasic()
                        {
                            Illuminant = substrateParams.GetIlluminant().ToString(),
                            Observer = (int)substrateParams.GetObserver(),
                            L = substrateParams.GetL(),
                            a = substrateParams.GetA(),
                            b = substrateParams.GetB(),
                            C = substrateParams.GetC(),
                            h = substrateParams.GetH(),
                            SpectrumData = new SpectrumReport(substrateParams.GetSpectrum())
                        };

                        MeasurementDataBasic measurementReport = new MeasurementDataBasic()
                        {
                            ColorCoordinateData = new List<IColorCoordinateData>(1) { ccReport },
                            Geometry = substrateParams.GetSpectralGeometryType().ToString(),
                            FilterType = substrateParams.GetFilterType().DisplayName
                        };

                        // The synthesized substrate is a property bag with only the name, sample
                        // type and one measurement filled in. All other fields keep their
                        // defaults.
                        SubstrateData = new List<IStandardData>(1)
                        {
                           new SampleReportBasic
                           {
                               Name = substrateParams.GetName(),
                               SampleType = "Substrate",
                               MeasurementData = new List<IMeasurementData>(1) { measurementReport },
                           }
                        };
                    }
                }
            }

            if (result.StandardSample is not null)
            {
                StandardData = new List<IStandardData>() { new SampleReport(result.StandardSample) };
            }

            // Sample and recipe colour differences are both measured against the target sample.
            if (result.PhysicalSample is not null)
            {
                SampleData = new List<IStandardData>() { new SampleReport(result.PhysicalSample) };
                SampleColorCoordinateData = GetColorCoordinateData(result.PhysicalSample);
                SampleColorDifferenceData = new List<IColorDifferenceData>() { new ColorDifferenceReport(result.TargetSample!, result.PhysicalSample) };
            }

            if (result.PredictedSample is not null)
            {
                RecipeData = new List<IStandardData>() { new SampleReport(result.PredictedSample) };
                RecipeColorCoordinateData = GetColorCoordinateData(result.PredictedSample);
                RecipeColorDifferenceData = new List<IColorDifferenceData>() { new ColorDifferenceReport(result.TargetSample!, result.PredictedSample) };
            }
        }
        /// <summary>
        /// Flattens every spectrum over white from every measurement into one colour coordinate row
        /// each. For example, two measurements with three spectra each give six rows, and a sample
        /// with no measurements gives an empty list.
        /// </summary>
        private List<IColorCoordinateData> GetColorCoordinateData(AbstractSample sample)
        {
            List<IColorCoordinateData> data = new List<IColorCoordinateData>();

            foreach (var measurement in sample.Measurements)
            {
                foreach (var value in measurement.SpectraOverWhite)
                {
                    data.Add(new ColorCoordinateReport(value));
                }
            }

            return data;
        }

        #endregion

        #region Properties

        #region model


        public int Sequence => result.Sequence;
        public string Name => recipeNameOverwrite ?? result.Name;
        public string ID => recipeNameOverwrite ?? result.ResultCode;
        /// <summary>
        /// Requires ModificationDate to have a value; reading this property when it is null throws
        /// InvalidOperationException.
        /// </summary>
        public DateTime Date => result.ModificationDate!.Value;

        public double? CostPerUnit { get; }

        public double? ProductionCost { get; }

        /// <summary>
        /// Reports the illuminant of the first light only. It returns an empty string when there
        /// are no calculation parameters.
        /// </summary>
        public string Illuminant
        {
            get
            {
                if (result.CalculationParameters is not null)
                    return result.CalculationParameters.Lights[0].Illuminant;

                return string.Empty;
            }
        }

        /// <summary>
        /// Reports the observer of the first light. It returns 0 when there are no calculation
        /// parameters.
        /// </summary>
        public int Observer
        {
            get
            {
                if (result.CalculationParameters is not null)
                    return result.CalculationParameters.Lights[0].Observer;

                return 0;
            }
        }

        public string CalculationModel
        {
            get
            {
                if (result.CalculationParameters is not null)
                {
                    // Only two engine models have a label; any other model falls through to an
                    // empty string.
                    switch (result.CalculationParameters.ScientificEngineModel)
                    {
                        case ScientificEngineModel.Flux3:
                            return "6 Flux";
                        case ScientificEngineModel.Multiflux:
                            return "16 Flux";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Describes the first spectrum of the target's first measurement as "instrument (geometry,
        /// count values, specular)". For example, a condition with 31 values produces "…, 31
        /// values, …".
        /// </summary>
        public string SpectrumConditions
        {
            get
            {
                SpectrumCondition condition = result.TargetSample!.Measurements[0].SpectraOverWhite[0].SpectrumCondition;
                return new StringBuilder(condition.InstrumentType).Append(" (").Append(condition.Geometry)
                    .Append(", ").Append(condition.ValuesCount).Append(" values, ")
                    .Append(condition.Specular).Append(")").ToString();
            }
        }

        public string PigmentLoad { get; }

        public string Density { get; }

        public byte[] ColorPreviewImage { get; }

        public string FolderName { get; }

        public string SumSampleFormulationInUnits { get; }

        public string SumRecipeFormulationInUnits { get; }

        public string SumDeltaFormulationInUnits { get; }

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

        #endregion

        #endregion

        #endregion
    }
}
