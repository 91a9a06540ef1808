/*
 * Turns an ingredient's stored optical data into the arrays the scientific engine consumes.
 * CreateOpticalData for an Ingredient first picks one record through GetOpticalData, then passes
 * it to the other overload. GetOpticalData filters by engine model and volumetric flag, then
 * prefers the record whose spectrum condition yields the lowest warning level against the target
 * condition. The other overload resamples each array to the engine format and replaces NaN entries
 * with per-array defaults. The only shared state is the instrument type service, which is used
 * when warning levels are computed.
 */
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

namespace Selratia.Computation.Matching.Factories
{
    public class IngredientSetFactory
    {
        private readonly IInstrumentTypeService _instrumentTypeService;

        public IngredientSetFactory(IInstrumentTypeService instrumentTypeService)
        {
            _instrumentTypeService = instrumentTypeService;
        }

        /// <summary>
        /// The enum's integer value also serves as a point count, both for ConvertSpectrumFormat
        /// and for the zero-filled concentration correction array.
        /// </summary>
        public ScientificEngineFormat GetScientificEngineFormat(IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
            => (ScientificEngineFormat)spectrumCondition.GetSpectrumFormat().GetFormatForSe();

        public IReadOnlyCommonOpticalData GetOpticalData(
            IEnumerable<IReadOnlyCommonOpticalData> opticalDataItems,
            ScientificEngineModel scientificEngineModel,
            bool volumetric,
            IReadonlyCommonSpectrumConditionWithOid targetSpectrumCondition)
        {
            // Each record's stored model is normalized before comparison, so a record stored as
            // Base matches a request for Legacy.
            var matchingOpticalData = opticalDataItems
                .Where(o => GetScientificEngineModel(o.ScientificEngineModel) == scientificEngineModel && o.Volumetric == volumetric)
                .ToList();

            // No match yields null; a single match is returned without computing warning levels.
            if (matchingOpticalData.Count <= 1)
            {
                return matchingOpticalData.FirstOrDefault();
            }

            // MinBy returns the first element with the lowest warning level, so ties keep input
            // order.
            var orderedCandidates = matchingOpticalData
                .Select(o => (
                    OpticalData: o,
                    WarningLevel: targetSpectrumCondition.GetSpectrumConditionsWarningLevel(o.ReadonlyCommonSpectrumConditionWithOid, _instrumentTypeService)))
                .MinBy(e => e.WarningLevel);

            return orderedCandidates.OpticalData;
        }

        public ScientificEngineModel GetScientificEngineModel(ScientificEngineModel model)
        {
            return model != ScientificEngineModel.Base
                ? model
                : ScientificEngineModel.Legacy; //For now, the default model is legacy
        }

        /// <summary>
        /// Base and media-correction ingredients never use concentration correction; for the others
        /// a null IsConcCorr counts as false.
        /// </summary>
        public bool IsConcentrationCorrection(IReadOnlyCommonIngredient ingredient)
        {
            return ingredient.IngredientType is not (IngredientType.Base or IngredientType.MediaCorrection) &&
                   ingredient.IsConcCorr.GetValueOrDefault();
        }

        public double GetCalibrationTiter(ColorantSet colorantSet)
        {
            // Without a titer the result is 0; otherwise the set's DefaultTiter, falling back to
            // the sub-industry default when that is null.
            return colorantSet.GetHasTiter() ? colorantSet.DefaultTiter ?? colorantSet.GetSubIndustryOrDefault().DefaultTiter : 0;
        }

        public IIngredientSet.OpticalData CreateOpticalData(IReadOnlyCommonOpticalData opticalData, IngredientType ingredientType, ScientificEngineFormat format, bool isConcentrationCorrection)
        {

            // Null or empty optional parameter arrays stay empty instead of being filled with
            // defaults, unlike Tau and Omega.
            double[] CleanUpIfNonEmpty(double[] values, double defaultValue) =>
                (values != null && values.Length != 0) ? CleanUp(values, format, defaultValue) : Array.Empty<double>();

            // Null optical data yields null rather than an empty object.
            return opticalData == null
                ? null
                : new IIngredientSet.OpticalData
                {
                    Tau = CleanUp(opticalData.TauArray, format, 10),
                    Omega = CleanUp(opticalData.OmegaArray, format, 0.9),
                    Lambda = CleanUpIfNonEmpty(opticalData.Param0Array, 0.5),
                    GF = CleanUpIfNonEmpty(opticalData.Param1Array, 0),
                    GB = CleanUpIfNonEmpty(opticalData.Param2Array, 0),
                    RefractiveIndex = ingredientType == IngredientType.Base ? CleanUpRefractiveIndex(opticalData, format) : null,
                    ConcentrationCorrection = isConcentrationCorrection ? CleanUp(opticalData.BrArray, format, 1) : new double[(int)format],
                    IsConcentrationCorrection = isConcentrationCorrection,
                    BandpassCorrected = opticalData.ReadonlyCommonSpectrumConditionWithOid.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute()
                };
        }

        public IIngredientSet.OpticalData CreateOpticalData(Ingredient ingredient, ScientificEngineModel scientificEngineModel, ScientificEngineFormat scientificEngineFormat, bool volumetric, IReadonlyCommonSpectrumConditionWithOid spectrumCondition)
        {
            return CreateOpticalData(GetOpticalData(ingredient.OpticalData, scientificEngineModel, volumetric, spectrumCondition), ingredient.IngredientType, scientificEngineFormat, IsConcentrationCorrection(ingredient));
        }

        /// <summary>
        /// Resamples to the engine format, then overwrites NaN values in place with the default,
        /// e.g. a NaN Tau point becomes 10.
        /// </summary>
        private double[] CleanUp(IReadOnlyCollection<double> input, ScientificEngineFormat scientificEngineFormat, double defaultValue)
        {
            var converted = Selratia.Computation.SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(input, (int) scientificEngineFormat);
            SpectrumEncryptDecrypt.MakeNonNaN(converted, defaultValue);
            return converted;
        }

        private double[] CleanUpRefractiveIndex(IReadOnlyCommonOpticalData input, ScientificEngineFormat scientificEngineFormat)
        {
            // Only BrArray feeds the refractive index; a missing or empty array gives null, and
            // NaN points default to 1.
            return input != null && input.BrArray?.Length > 0 ? CleanUp(input.BrArray, scientificEngineFormat, 1) : null;
        }
    }
}
