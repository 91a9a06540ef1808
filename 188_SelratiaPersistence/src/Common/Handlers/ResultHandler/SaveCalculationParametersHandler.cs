/*
 * Serializes each result's calculation parameters into a compressed blob and attaches it as a
 * shared blob before the result is saved. DoWork calls CreateBlobV1, which builds a typed
 * CalculationParametersDS through CreateDataset and compresses it to a string. DoWork then
 * compares that string with the result's current shared blob to decide whether a new SharedBlob is
 * needed. CreateDataset writes one main row plus child rows for lights and sub-templates. It also
 * adds rows for the optional sort weight, leftover template, substrate absorbency and
 * ink-calibrated substrate sections, the last through AddInkCalibratedSubstrateParametersRow.
 */
using System.Collections.Generic;
using System.Globalization;

using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

using static Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS;

namespace Selratia.Persistence.Common.Handlers.ResultHandler
{
    public class SaveCalculationParametersHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : Result
    {
        /// <summary>
        /// Turns the filled dataset into the string kept in SharedBlob.Data.
        /// </summary>
        private readonly IStreamCompressor streamCompressor;
        /// <summary>
        /// Used only to flatten an ink-calibrated substrate spectrum array into a string column.
        /// </summary>
        private readonly ISpectrumHelper spectrumHelper;

        public SaveCalculationParametersHandler(IStreamCompressor streamCompressor, ISpectrumHelper spectrumHelper)
        {
            this.streamCompressor = streamCompressor;
            this.spectrumHelper = spectrumHelper;
        }


        /// <summary>
        /// Results with null CalculationParameters are skipped and keep whatever shared blob and
        /// CalculationParametersOid they already have.
        /// </summary>
        protected override void DoWork(IList<TEntity> results)
        {
            foreach (TEntity r in results)
            { 
                if (r.CalculationParameters != null)
                {
                    string blob = CreateBlobV1(r.CalculationParameters);

                    // The existing shared blob is kept when its data matches, so unchanged
                    // parameters do not create a new blob. The stored Hashkey is not compared:
                    // string.GetHashCode is not guaranteed to stay the same across processes or
                    // runtimes.
                    if (r.SharedBlobCalculationParameters == null || r.SharedBlobCalculationParameters.Data == null || r.SharedBlobCalculationParameters.Data != blob)
                    {
                        // The old blob object is replaced rather than edited; the result only
                        // drops its reference to it.
                        r.SharedBlobCalculationParameters = new SharedBlob();
                        r.SharedBlobCalculationParameters.Data = blob;
                        // Formatted with the invariant culture, so a negative hash is written the
                        // same way whatever the current culture is.
                        r.SharedBlobCalculationParameters.Hashkey = blob.GetHashCode().ToString(CultureInfo.InvariantCulture);
                        // Fixed type tag that marks what the blob holds.
                        r.SharedBlobCalculationParameters.Type = "Result.CalculationParameters";

                        // Copies the Oid the new SharedBlob carries right after construction, so
                        // the result's key points at the new blob.
                        r.CalculationParametersOid = r.SharedBlobCalculationParameters.Oid;
                    }
                }
            }
        }



        /// <summary>
        /// The returned string is what DoWork stores in the shared blob and compares against the
        /// existing blob data.
        /// </summary>
        public string CreateBlobV1(CalculationParameters calculationParameters)
        {
            CalculationParametersDS ds = CreateDataset(calculationParameters);

            return streamCompressor.Compress(ds);
        }



        public CalculationParametersDS CreateDataset(CalculationParameters calculationParameters)
        {
            CalculationParametersDS ds = new CalculationParametersDS();

            // Arguments are positional and must follow the column order of the
            // CalculationParameters table. Enum values are cast to the column types: int for most,
            // and short for RenderCorrectionType. The returned row is kept as the parent for the
            // light rows.
            CalculationParametersRow row = ds.CalculationParameters.AddCalculationParametersRow(
                calculationParameters.Model,
                calculationParameters.NumberOfRecipes,
                calculationParameters.NoDigitsColorimetry,
                calculationParameters.NoDigitsConcentration,
                calculationParameters.NoDigitsThickness,
                calculationParameters.HasOpticalContact,
                (int)calculationParameters.DeltaType,
                calculationParameters.Limit,
                calculationParameters.BorderLineLimit,
                calculationParameters.K1,
                calculationParameters.K2,
                calculationParameters.K3,
                calculationParameters.ShowMetamerism1,
                calculationParameters.ShowMetamerism2,
                calculationParameters.ShowMetamerism3,
                calculationParameters.ShowFlopIndex,
                calculationParameters.NoDigitsFormulation,
                calculationParameters.ShowFormulationCost,
                calculationParameters.ShowAbsoluteCost,
                calculationParameters.DisableContrastOptimization,
                (short)calculationParameters.RenderCorrectionType,
                calculationParameters.DefaultInstrumentCorrection,
                calculationParameters.DefaultInstrumentOffset,
                calculationParameters.ShowSolids,
                calculationParameters.ShowIngredientCost,
                calculationParameters.ShowIngredientConcentration,
                calculationParameters.ShowIngredientBinderConc,
                calculationParameters.MaxDeltaE,
                calculationParameters.NoDigitsSpectra,
                calculationParameters.Geometry,
                calculationParameters.LimitsFromStandard,
                calculationParameters.ThicknessFromStandard,
                calculationParameters.OffsetsFromStandard,
                calculationParameters.HideOffsetsFromResult,
                calculationParameters.ShowProductCode,
                calculationParameters.ShowIngredientCostAbsolute,
                calculationParameters.ShowNormalizedAbsoluteCost,
                calculationParameters.ShowIngredientCostNormalizedAbsolute,
                calculationParameters.MaxMi1,
                calculationParameters.MaxMi2,
                calculationParameters.ContrastLowerLimit,
                calculationParameters.ContrastUpperLimit,
                calculationParameters.ShowFormulationInUnits,
                calculationParameters.ShowFormulationWithoutUnits,
                calculationParameters.ShowSpecialLchDeltaValues,
                (int)calculationParameters.CoatingTypeEnum,
                calculationParameters.TargetContrast,
                calculationParameters.FilterStandardStatus,
                calculationParameters.StatusRelativeMode,
                calculationParameters.DensityLambdaMaxRelativeMode,
                calculationParameters.DensityDinRelativeMode,
                calculationParameters.DensityIsoERelativeMode,
                calculationParameters.DensityIsoTRelativeMode);

            // Lights and SubTemplates are enumerated without a null check, so both collections
            // must be non-null; empty collections add no rows.
            foreach (var light in calculationParameters.Lights)
            {
                // Each light row is linked to the main row, whereas sub-template rows are added
                // with no parent row.
                ds.Light.AddLightRow(row, light.Illuminant, light.Observer);
            }

            foreach (var subtemplate in calculationParameters.SubTemplates)
            {
                ds.SubTemplate.AddSubTemplateRow(subtemplate.TemplateOid, subtemplate.TemplateName, subtemplate.ColorantSetOid);
            }

            // Each of the four optional sections below adds one row when present and leaves its
            // table empty when null.
            if (calculationParameters.SortWeight != null)
            {
                // SortWeight.Mode is stored as an int, followed by the weights in column order.
                ds.SortWeight.AddSortWeightRow((int)calculationParameters.SortWeight.Mode, calculationParameters.SortWeight.DeltaE, calculationParameters.SortWeight.Contrast,
                    calculationParameters.SortWeight.MetamerismIndex1, calculationParameters.SortWeight.MetamerismIndex2, calculationParameters.SortWeight.MetamerismIndex3, calculationParameters.SortWeight.Cost,
                    calculationParameters.SortWeight.ExpertSystem);
            }

            if (calculationParameters.LeftoverTemplate != null)
            {
                ds.LeftoverTemplate.AddLeftoverTemplateRow(calculationParameters.LeftoverTemplate.TemplateOid, calculationParameters.LeftoverTemplate.TemplateName, calculationParameters.LeftoverTemplate.UseCurrentSettings);
            }

            if (calculationParameters.SubstrateAbsorbencyParameters != null)
            {
                // The whole parameters object is passed in as one argument rather than as separate
                // column values.
                ds.SubstrateAbsorbencyParameters.AddSubstrateAbsorbencyParametersRow(calculationParameters.SubstrateAbsorbencyParameters);
            }

            if (calculationParameters.InkCalibratedSubstrateParameters != null)
            {
                // A null spectrum is stored as a null string instead of being converted.
                string spectrumAsString = calculationParameters.InkCalibratedSubstrateParameters.Spectrum != null
                    ? spectrumHelper.SpectrumArrayToString(calculationParameters.InkCalibratedSubstrateParameters.Spectrum) : null;

                AddInkCalibratedSubstrateParametersRow(calculationParameters.InkCalibratedSubstrateParameters, spectrumAsString, ds);
            }

            return ds;
        }



        /// <summary>
        /// Public, so an ink-calibrated row can be written into any CalculationParametersDS;
        /// parameters must be non-null, while spectrumAsString may be null.
        /// </summary>
        public void AddInkCalibratedSubstrateParametersRow(IReadOnlyInkCalibratedSubstrateParameters parameters, string spectrumAsString, CalculationParametersDS ds)
        {
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(AddInkCalibratedSubstrateParametersRow));

            InkCalibratedSubstrateParametersDataTable table = ds.InkCalibratedSubstrateParameters;

            // A missing substrate Oid is stored as Guid.Empty. The illuminant, observer and
            // geometry enums are stored as ints, and the remaining values come from the
            // parameters' getters in column order.
            table.AddInkCalibratedSubstrateParametersRow(parameters.GetScientificEngineSubstrateOid() ?? System.Guid.Empty,
                spectrumAsString,
                (int)parameters.GetIlluminant(),
                (int)parameters.GetObserver(),
                parameters.GetSpectrumFormatFirstValue(),
                parameters.GetSpectrumFormatStep(),
                (int)parameters.GetSpectralGeometryType(),
                parameters.GetL(),
                parameters.GetA(),
                parameters.GetB(),
                parameters.GetC(),
                parameters.GetH(),
                parameters.GetFilterTypeId(),
                parameters.GetName());
        }
    }
}
