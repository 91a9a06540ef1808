/*
 * Rebuilds the calculation parameters of loaded results from their compressed shared blob. DoWork
 * goes through each result and skips any whose shared blob or its Data is missing. For the rest it
 * calls the V1 path, which decompresses the blob into a CalculationParametersDS typed dataset.
 * CreateCalculationParameters then copies that dataset's rows into a new CalculationParameters,
 * using default constants for nullable columns and the two factories for the substrate objects.
 * The V2 path skips the dataset: it decompresses to a stream and deserializes a
 * CalculationParameters directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Persistence.Common.Handlers.ResultHandler
{
    /// <summary>
    /// Generic handler limited to Result entities, so DoWork can read
    /// SharedBlobCalculationParameters and write CalculationParameters on each one.
    /// </summary>
    public class
        LoadCalculationParametersHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : Result
    {
        /// <summary>
        /// Used by both blob paths: it fills a dataset in place for V1 and returns a stream for V2.
        /// </summary>
        private readonly IStreamCompressor streamCompressor;
        /// <summary>
        /// Only CreateCalculationParametersFromBlobV2 uses this, to turn the decompressed stream
        /// into a CalculationParameters.
        /// </summary>
        private readonly ISerializationService serializationService;
        /// <summary>
        /// CreateCalculationParameters calls either CreateEmpty or Create on this factory, so
        /// SubstrateAbsorbencyParameters is always assigned on every object it builds.
        /// </summary>
        private readonly ISubstrateAbsorbencyParametersFactory substrateAbsorbencyParametersFactory;
        /// <summary>
        /// Used in the same way as the absorbency factory: it produces an empty object when the
        /// dataset has no ink-calibrated row, and a filled one otherwise.
        /// </summary>
        private readonly IInkCalibratedSubstrateParametersFactory inkCalibratedSubstrateParametersFactory;
        /// <summary>
        /// Turns the compressed spectrum string of the ink-calibrated substrate row into an array
        /// before it goes to the factory.
        /// </summary>
        private readonly ISpectrumHelper spectrumHelper;

        public LoadCalculationParametersHandler(
            IStreamCompressor streamCompressor, 
            ISerializationService serializationService, 
            ISubstrateAbsorbencyParametersFactory substrateAbsorbencyParametersFactory, 
            IInkCalibratedSubstrateParametersFactory inkCalibratedSubstrateParametersFactory, 
            ISpectrumHelper spectrumHelper
            )
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.substrateAbsorbencyParametersFactory = substrateAbsorbencyParametersFactory;
            this.inkCalibratedSubstrateParametersFactory = inkCalibratedSubstrateParametersFactory;
            this.spectrumHelper = spectrumHelper;
        }

        /// <summary>
        /// Changes the results in place. A result whose blob is null or whose Data is null or empty
        /// keeps whatever CalculationParameters it already had.
        /// </summary>
        protected override void DoWork(IList<TEntity> results)
        {
            foreach (TEntity result in results)
            {
                if (result.SharedBlobCalculationParameters != null &&
                    !String.IsNullOrEmpty(result.SharedBlobCalculationParameters.Data))
                {
                    // Any existing CalculationParameters on the result is replaced by the object
                    // rebuilt from the blob.
                    result.CalculationParameters =
                        CreateCalculationParametersFromBlobV1(result.SharedBlobCalculationParameters.Data);
                }
            }
          
        }

        /// <summary>
        /// Callers must pass blob data. DoWork only calls this after checking that Data is
        /// non-empty.
        /// </summary>
        public CalculationParameters CreateCalculationParametersFromBlobV1(String blob)
        {
            CalculationParametersDS ds = new CalculationParametersDS();
            // DeCompress writes into the supplied dataset rather than returning one, so the
            // dataset must be created first.
            streamCompressor.DeCompress(ds, blob);
            return CreateCalculationParameters(ds);

        }

        /// <summary>
        /// Builds a new object from every table the dataset provides. Tables with no rows leave the
        /// matching members as the constructor set them, except the two substrate members, which
        /// are always assigned.
        /// </summary>
        public CalculationParameters CreateCalculationParameters(CalculationParametersDS ds)
        {
            CalculationParameters calculationParameters = new CalculationParameters();

            // Only the first CalculationParameters row is read, and any further rows are ignored.
            // If the table is empty, none of the scalar settings below are copied.
            if (ds.CalculationParameters.Count > 0)
            {
                CalculationParametersDS.CalculationParametersRow param = ds.CalculationParameters[0];
                // Typed-dataset accessors throw when a column is null, so each nullable column is
                // checked with its Is...Null method first. A null Model becomes the Unkown member,
                // and the other checked columns fall back to the matching DEFAULT_ constant.
                calculationParameters.Model = param.IsModelNull()
                                                  ? (int) CalculationParameters.Models.Unkown
                                                  : param.Model;
                calculationParameters.NumberOfRecipes = param.IsNumberOfRecipesNull()
                                                            ? CalculationParameters.DEFAULT_NUMBER_OF_RECIPES
                                                            : param.NumberOfRecipes;
                calculationParameters.NoDigitsColorimetry = param.IsNoDigitsColorimetryNull()
                                                                ? CalculationParameters.DEFAULT_NO_DIGITS_COLORIMETRY
                                                                : param.NoDigitsColorimetry;
                calculationParameters.NoDigitsConcentration = param.IsNoDigitsConcentrationNull()
                                                                  ? CalculationParameters.DEFAULT_NO_DIGITS_CONC
                                                                  : param.NoDigitsConcentration;
                calculationParameters.NoDigitsThickness = param.IsNoDigitsThicknessNull()
                                                              ? CalculationParameters.DEFAULT_NO_DIGITS_THICKNESS
                                                              : param.NoDigitsThickness;
                // The stored integer is cast straight to the enum with no range check. A value
                // outside the defined members is kept as an undefined enum value.
                calculationParameters.DeltaType = (DELTA_TYPE) param.DeltaType;
                // Columns from here that have no Is...Null check are read directly.
                calculationParameters.Limit = param.Limit;
                calculationParameters.BorderLineLimit = param.BorderLineLimit;
                calculationParameters.K1 = param.K1;
                calculationParameters.K2 = param.K2;
                calculationParameters.K3 = param.K3;
                calculationParameters.ShowMetamerism1 = param.ShowMetamerism1;
                calculationParameters.ShowMetamerism2 = param.ShowMetamerism2;
                calculationParameters.ShowMetamerism3 = param.ShowMetamerism3;
                calculationParameters.ShowFlopIndex = param.ShowFlopIndex;
                calculationParameters.NoDigitsFormulation = param.NoDigitsFormulation;
                calculationParameters.ShowFormulationCost = param.ShowFormulationCost;
                calculationParameters.ShowAbsoluteCost = param.ShowAbsoluteCost;
                calculationParameters.DisableContrastOptimization = param.DisableContrastOptimization;
                calculationParameters.RenderCorrectionType = (RENDER_CORRECTION_TYPE) param.RenderCorrectionType;
                calculationParameters.DefaultInstrumentCorrection = param.DefaultInstrumentCorrection;
                calculationParameters.DefaultInstrumentOffset = param.DefaultInstrumentOffset;
                calculationParameters.ShowSolids = param.ShowSolids;
                calculationParameters.ShowIngredientCost = param.ShowIngredientCost;
                calculationParameters.ShowIngredientConcentration = param.ShowIngredientConc;
                calculationParameters.ShowIngredientBinderConc = param.ShowIngredientBinderConc;
                // Null columns that hold limits, such as MaxDeltaE, MaxMI1/2, contrast limits and
                // target contrast, use the class's DEFAULT_ constants, so a blob without them
                // still yields usable limits.
                calculationParameters.MaxDeltaE = param.IsMaxDeltaENull()
                                                      ? CalculationParameters.DEFAULT_MAX_DELTA_E
                                                      : param.MaxDeltaE;
                calculationParameters.NoDigitsSpectra = param.NoDigitsSpectra;
                // A null Geometry becomes an empty string, so later code never sees null here.
                calculationParameters.Geometry = param.IsGeometryNull() ? String.Empty : param.Geometry;
                // For these nullable flags, null reads as false. The null check comes first, and
                // && short-circuits, so the throwing accessor is never reached for a null column.
                calculationParameters.LimitsFromStandard = !param.IsLimitsFromStandardNull() && param.LimitsFromStandard;
                calculationParameters.ThicknessFromStandard = !param.IsThicknessFromStandardNull() && param.ThicknessFromStandard;
                calculationParameters.OffsetsFromStandard = !param.IsOffsetsFromStandardNull() && param.OffsetsFromStandard;
                calculationParameters.HideOffsetsFromResult = !param.IsHideOffsetsFromResultNull() && param.HideOffsetsFromResult;
                calculationParameters.ShowProductCode = param.ShowProductCode;
                calculationParameters.ShowIngredientCostAbsolute = param.ShowIngredientCostAbsolute;
                calculationParameters.ShowNormalizedAbsoluteCost = param.ShowNormalizedAbsoluteCost;
                calculationParameters.ShowIngredientCostNormalizedAbsolute = param.ShowIngredientCostNormalizedAbsolute;
                calculationParameters.MaxMi1 = param.IsMaxMI1Null() ? CalculationParameters.DEFAULT_MAX_MI1 : param.MaxMI1;
                calculationParameters.MaxMi2 = param.IsMaxMI2Null() ? CalculationParameters.DEFAULT_MAX_MI2 : param.MaxMI2;
                calculationParameters.ContrastLowerLimit = param.IsContrastLowerLimitNull() ? CalculationParameters.DEFAULT_CONTRAST_LOWER_LIMIT : param.ContrastLowerLimit;
                calculationParameters.ContrastUpperLimit = param.IsContrastUpperLimitNull() ? CalculationParameters.DEFAULT_CONTRAST_UPPER_LIMIT : param.ContrastUpperLimit;
                calculationParameters.ShowFormulationInUnits = !param.IsShowFormulationInUnitsNull() && param.ShowFormulationInUnits;
                // This flag works the other way round: a null column gives true because ||
                // short-circuits on the null check. A blob without the column shows formulations
                // without units, and an explicit false gives false.
                calculationParameters.ShowFormulationWithoutUnits = param.IsShowFormulationWithoutUnitsNull() || param.ShowFormulationWithoutUnits;
                calculationParameters.ShowSpecialLchDeltaValues = param.ShowSpecialLCHDeltaValues;
                // Like DeltaType, the stored integer is cast to CoatingTypeEnum without checking
                // that it is defined.
                calculationParameters.CoatingTypeEnum = (CoatingTypeEnum)param.CoatingTypeEnum;
                calculationParameters.TargetContrast = param.IsTargetContrastNull() ? CalculationParameters.DEFAULT_TARGET_CONTRAST : param.TargetContrast;
                calculationParameters.FilterStandardStatus = param.IsFilterStandardStatusNull() ? CalculationParameters.DEFAULT_STATUS_FILTER : param.FilterStandardStatus;
                calculationParameters.StatusRelativeMode = param.StatusRelativeMode;
                calculationParameters.DensityLambdaMaxRelativeMode = param.DensityLambdaMaxRelativeMode;
                calculationParameters.DensityDinRelativeMode = param.DensityDinRelativeMode;
                calculationParameters.DensityIsoERelativeMode = param.DensityIsoERelativeMode;
                calculationParameters.DensityIsoTRelativeMode = param.DensityIsoTRelativeMode;
            }

            // Every Light row is appended to Lights in dataset row order, keeping its illuminant
            // and observer.
            foreach (CalculationParametersDS.LightRow light in ds.Light)
            {
                calculationParameters.Lights.Add(new Light()
                {
                    Illuminant = light.Illuminant,
                    Observer = light.Observer
                });
            }


            // Each SubTemplate row becomes one SubTemplate entry, again in row order.
            foreach (CalculationParametersDS.SubTemplateRow template in ds.SubTemplate)
            {
                calculationParameters.SubTemplates.Add(new SubTemplate()
                {
                    TemplateOid = template.Template_OID,
                    TemplateName = template.TemplateName,
                    ColorantSetOid = template.ColorantSetOID
                });
            }

            // Like the main row, only the first SortWeight row is used. With no rows, SortWeight
            // is not assigned here.
            if (ds.SortWeight.Count > 0)
            {
                CalculationParametersDS.SortWeightRow sortWeight = ds.SortWeight[0];
                // The stored mode integer is cast to SORT_WEIGHT_MODE, and the weight columns are
                // copied unchanged.
                calculationParameters.SortWeight = new SortWeight()
                {
                    Mode = (SORT_WEIGHT_MODE)sortWeight.Mode,
                    DeltaE = sortWeight.DeltaE,
                    Contrast = sortWeight.Contrast,
                    MetamerismIndex1 = sortWeight.MetamerismIndex1,
                    MetamerismIndex2 = sortWeight.MetamerismIndex2,
                    MetamerismIndex3 = sortWeight.MetamerismIndex3,
                    Cost = sortWeight.Cost,
                    ExpertSystem = sortWeight.ExpertSystem
                };
            }

            // Only the first LeftoverTemplate row is read. The type is written fully qualified so
            // that it resolves to the blob entity in the CalculationParametersBlob namespace.
            if (ds.LeftoverTemplate.Count > 0)
            {
                CalculationParametersDS.LeftoverTemplateRow leftoverTemplate = ds.LeftoverTemplate[0];
                calculationParameters.LeftoverTemplate = new Domain.DbEntities.JobAggregate.CalculationParametersBlob.LeftoverTemplate()
                    {
                        TemplateOid = leftoverTemplate.Template_OID,
                        TemplateName = leftoverTemplate.TemplateName,
                        UseCurrentSettings = leftoverTemplate.UseCurrentSettings
                    };

            }

            // Returns null when the dataset holds no absorbency data. In that case an empty
            // parameters object is stored, so the member is non-null either way.
            IReadOnlySubstrateAbsorbencyParameters absorbencyParameters = ds.TryGetSubstrateAbsorbency();
            if (absorbencyParameters == null)
            {
                calculationParameters.SubstrateAbsorbencyParameters = substrateAbsorbencyParametersFactory.CreateEmpty();
            } 
            else
            {
                calculationParameters.SubstrateAbsorbencyParameters = substrateAbsorbencyParametersFactory.Create(absorbencyParameters);
            }

            // Works like the absorbency lookup. A null row leads to an empty ink-calibrated
            // object.
            CalculationParametersDS.InkCalibratedSubstrateParametersRow inkCalibratedSubstrateParams = ds.TryGetInkCalibratedSubstrateParameters();
            if (inkCalibratedSubstrateParams == null)
            {
                calculationParameters.InkCalibratedSubstrateParameters = inkCalibratedSubstrateParametersFactory.CreateEmpty();
            }
            else
            {
                // When the row has no compressed spectrum, null is passed to the factory instead
                // of calling the spectrum helper. All other values come from the row's accessor
                // methods, in the factory's parameter order.
                calculationParameters.InkCalibratedSubstrateParameters = inkCalibratedSubstrateParametersFactory.Create(inkCalibratedSubstrateParams.GetScientificEngineSubstrateOid(),
                                                                                                                        inkCalibratedSubstrateParams.GetName(),
                                                                                                                        inkCalibratedSubstrateParams.GetCompressedSpectrum() != null ? spectrumHelper.SpectrumStringToArray(inkCalibratedSubstrateParams.GetCompressedSpectrum()) : null,
                                                                                                                        inkCalibratedSubstrateParams.GetIlluminant(),
                                                                                                                        inkCalibratedSubstrateParams.GetObserver(),
                                                                                                                        inkCalibratedSubstrateParams.GetSpectrumFormatFirstValue(),
                                                                                                                        inkCalibratedSubstrateParams.GetSpectrumFormatStep(),
                                                                                                                        inkCalibratedSubstrateParams.GetSpectralGeometryType(),
                                                                                                                        inkCalibratedSubstrateParams.GetL(),
                                                                                                                        inkCalibratedSubstrateParams.GetA(),
                                                                                                                        inkCalibratedSubstrateParams.GetB(),
                                                                                                                        inkCalibratedSubstrateParams.GetC(),
                                                                                                                        inkCalibratedSubstrateParams.GetH(),
                                                                                                                        inkCalibratedSubstrateParams.GetFilterTypeId());
            }

            return calculationParameters;
        }

        /// <summary>
        /// Needs no typed dataset or defaulting logic: the whole object comes from deserializing
        /// the decompressed stream with the BlobDeblob serialization context.
        /// </summary>
        public CalculationParameters CreateCalculationParametersFromBlobV2(String blob)
        {
            Stream dsInStream = streamCompressor.DeCompressIntoStream(blob);
            return serializationService.Deserialize<CalculationParameters>(dsInStream, SerializationContext.BlobDeblob);    
        }
    }
}
