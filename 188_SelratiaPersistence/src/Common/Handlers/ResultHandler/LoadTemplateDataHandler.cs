/*
 * Fills each loaded result's TemplateData from the compressed template blob it shares, by turning
 * the blob into a typed template dataset and copying the first row of each control-state table
 * into a ColormatchTemplateData. DoWork walks the results and skips those without blob data. For
 * the rest it calls CreateTemplateDataFromBlobV1, which decompresses the blob, applies the dataset
 * defaults and hands off to the static CreateTemplateData mapper. Both blob readers use the stream
 * compressor. The serialization service is used only by CreateTemplateDataFromBlobV2, which
 * deserializes the object directly instead of going through the dataset.
 */
using System.Collections.Generic;
using System.IO;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ResultHandler
{
    /// <summary>
    /// Generic over any Result subtype, so the same handler can sit in pipelines for different
    /// result entities; it touches only the Result members SharedBlobTemplateData and TemplateData.
    /// </summary>
    public class LoadTemplateDataHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : Result
    {
        /// <summary>
        /// Decompresses blob strings, either into a dataset (V1) or into a stream (V2).
        /// </summary>
        private readonly IStreamCompressor streamCompressor;
        /// <summary>
        /// Used only by CreateTemplateDataFromBlobV2 to turn the decompressed stream into a
        /// ColormatchTemplateData.
        /// </summary>
        private readonly ISerializationService serializationService;


        public LoadTemplateDataHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }


        /// <summary>
        /// Changes the results in place. A result whose shared template blob is missing, or whose
        /// Data is null or empty, keeps its current TemplateData, because the loop assigns only
        /// when there is data to decode. An empty list does nothing.
        /// </summary>
        protected override void DoWork(IList<TEntity> results)
        {

            foreach (var r in results)
            {
                // The left test parses as (SharedBlobTemplateData == null) == false, meaning the
                // blob object is present; the right test then rejects null and empty Data strings.
                if (r.SharedBlobTemplateData == null == false && string.IsNullOrEmpty(r.SharedBlobTemplateData.Data) == false)
                {
                    r.TemplateData = CreateTemplateDataFromBlobV1(r.SharedBlobTemplateData.Data);
                }
            }
        }



        /// <summary>
        /// Decodes the dataset form of the blob: DeCompress fills the fresh dataset in place, then
        /// defaults are applied and the filled dataset is mapped.
        /// </summary>
        public ColormatchTemplateData CreateTemplateDataFromBlobV1(string blob)
        {
            ColormatchTemplateDS ds = new ColormatchTemplateDS();
            streamCompressor.DeCompress(ds, blob);

            ds.InitWithDefaults(); // force the assignment of defaults
            return CreateTemplateData(ds);
        }


        /// <summary>
        /// Static and stateless, so it can map any dataset that is already filled. Each section is
        /// read from row 0 only and extra rows are ignored. A table with no rows leaves the
        /// matching ctd property at whatever the ColormatchTemplateData constructor sets.
        /// </summary>
        public static ColormatchTemplateData CreateTemplateData(ColormatchTemplateDS ds)
        {
            ColormatchTemplateData ctd = new ColormatchTemplateData();

            // These columns are read without null checks, so a row in this table is expected to
            // hold values for all of them.
            if (ds.StandardSelectionControlState.Count > 0)
            {
                ColormatchTemplateDS.StandardSelectionControlStateRow r = ds.StandardSelectionControlState[0];
                ctd.StandardSelectionControlState = new StandardSelectionControlState
                {
                    BackingSelectionButtonState = r.BackingSelectionButtonState,
                    CatalogButtonState = r.CatalogButtonState,
                    MeasureButtonState = r.MeasureButtonState,
                    ManualButtonState = r.ManualButtonState,
                    LabButtonState = r.LabButtonState,
                    ContrastEditState = r.ContrastEditState,
                    ContrastButtonState = r.ContrastButtonState,
                    ThicknessEditState = r.ThicknessEditState,
                    LabLChOffsetState = r.LabLChOffsetState,
                    ContrastOptimizationEditState = r.ContrastOptimizationEditState,
                    RenderCorrectionEditState = r.RenderCorrectionEditState,
                    ThicknessDefinitionEditState = r.ThicknessDefinitionEditState,
                    ShadeSelectionButtonState = r.ShadeSelectionButtonState
                };
            }

            if (ds.ColorantsControlState.Count > 0)
            {
                ColormatchTemplateDS.ColorantsControlStateRow r = ds.ColorantsControlState[0];
                // Nullable columns fall back by kind: a null enabled flag becomes true and a null
                // state becomes 0. For example, a row with IsColorantControlEnabled null,
                // LeftoverState 2 and every other state null yields IsColorantControlEnabled true,
                // LeftoverState 2 and 0 for the remaining states.
                ctd.ColorantsControlState = new ColorantsControlState
                {
                    IsColorantControlEnabled = r.IsIsColorantControlEnabledNull() ? true : r.IsColorantControlEnabled,
                    MeasureLeftoverButtonState = r.IsMeasureLeftoverButtonStateNull() ? 0 : r.MeasureLeftoverButtonState,
                    IsAdvancedCombinatoricsEnabled = r.IsIsAdvancedCombinatoricsEnabledNull() ? true : r.IsAdvancedCombinatoricsEnabled,
                    ConfigureLeftoverButtonState = r.IsConfigureLeftoverButtonStateNull() ? 0 : r.ConfigureLeftoverButtonState,
                    LimitsUnitState = r.IsLimitsUnitStateNull() ? 0 : r.LimitsUnitState,
                    BindersAdditivesState = r.IsBindersAdditivesStateNull() ? 0 : r.BindersAdditivesState,
                    BlackWhiteEffectsState = r.IsBlackWhiteEffectsStateNull() ? 0 : r.BlackWhiteEffectsState,
                    ColorantsState = r.IsColorantsStateNull() ? 0 : r.ColorantsState,
                    LeftoverState = r.IsLeftoverStateNull() ? 0 : r.LeftoverState,
                    ExcludeListState = r.IsExcludeListStateNull() ? 0 : r.ExcludeListState
                };
            }

            if (ds.FormulationControlState.Count > 0)
            {
                ColormatchTemplateDS.FormulationControlStateRow r = ds.FormulationControlState[0];
                // Same fallbacks as the colorants section: a null enabled flag reads as true and
                // null states read as 0.
                ctd.FormulationControlState = new FormulationControlState
                {
                    IsFormulationControlEnabled = r.IsIsFormulationControlEnabledNull() ? true : r.IsFormulationControlEnabled,
                    SumBindersColorantsState = r.IsSumBindersColorantsStateNull() ? 0 : r.SumBindersColorantsState,
                    UseTintStrengthState = r.IsUseTintStrengthStateNull() ? 0 : r.UseTintStrengthState,
                    RecipeRankingState = r.IsRecipeRankingStateNull() ? 0 : r.RecipeRankingState,
                    AllowLeftoverOptionState = r.IsAllowLeftoverOptionStateNull() ? 0 : r.AllowLeftoverOptionState,
                    UnitDefinitionState = r.IsUnitDefinitionStateNull() ? 0 : r.UnitDefinitionState,
                    CanSizeState = r.IsCanSizeStateNull() ? 0 : r.CanSizeState,
                    ModelState = r.IsModelStateNull() ? 0 : r.ModelState
                };
            }

            if (ds.ExpertSystemControlState.Count > 0)
            {
                ColormatchTemplateDS.ExpertSystemControlStateRow r = ds.ExpertSystemControlState[0];
                // Only the enabled flag is copied, and it is read without a null check.
                ctd.ExpertSystemControlState = new ExpertSystemControlState
                {
                    IsExpertSystemControlEnabled = r.IsExpertSystemControlEnabled
                };
            }

            if (ds.ColorantSetSelectionControlState.Count > 0)
            {
                ColormatchTemplateDS.ColorantSetSelectionControlStateRow r = ds.ColorantSetSelectionControlState[0];
                // Each state column defaults to 0 when null, and the enabled flag defaults to
                // true.
                ctd.ColorantSetSelectionControlState = new ColorantSetSelectionControlState
                {
                    IsColorantSetSelectionControlEnabled = r.IsIsColorantSetSelectionControlEnabledNull() ? true : r.IsColorantSetSelectionControlEnabled,
                    ColorantSetSelectionButtonState = r.IsColorantSetSelectionButtonStateNull() ? 0 : r.ColorantSetSelectionButtonState,
                    IlluminantsSelectionState = r.IsIlluminantsSelectionStateNull() ? 0 : r.IlluminantsSelectionState,
                    ObserverSelectionState = r.IsObserverSelectionStateNull() ? 0 : r.ObserverSelectionState,
                    NoOfRecipeEditState = r.IsNoOfRecipeEditStateNull() ? 0 : r.NoOfRecipeEditState,
                    MaxDeltaEState = r.IsMaxDeltaEStateNull() ? 0 : r.MaxDeltaEState,
                    DecimalsEditState = r.IsDecimalsEditStateNull() ? 0 : r.DecimalsEditState,
                    PhysicalModelSelectionState = r.IsPhysicalModelSelectionStateNull() ? 0 : r.PhysicalModelSelectionState,
                    SolidsSelectionState = r.IsSolidsSelectionStateNull() ? 0 : r.SolidsSelectionState,
                    IdentificationSelectionState = r.IsIdentificationSelectionStateNull() ? 0 : r.IdentificationSelectionState,
                    AuxiliaryTemplateState = r.IsAuxiliaryTemplateStateNull() ? 0 : r.AuxiliaryTemplateState,
                    LimitsState = r.IsLimitsStateNull() ? 0 : r.LimitsState,
                    CommentsState = r.IsCommentsStateNull() ? 0 : r.CommentsState,
                    CostCalculationState = r.IsCostCalculationStateNull() ? 0 : r.CostCalculationState,
                    SpectrumConditionsState = r.IsSpectrumConditionsStateNull() ? 0 : r.SpectrumConditionsState,
                    RecipeSavePathState = r.IsRecipeSavePathStateNull() ? 0 : r.RecipeSavePathState
                };
            }

            if (ds.CustomPropertiesControlState.Count > 0)
            {
                ColormatchTemplateDS.CustomPropertiesControlStateRow r = ds.CustomPropertiesControlState[0];
                // Both values are copied as stored, with no null fallback.
                ctd.CustomPropertiesControlState = new CustomPropertiesControlState
                {
                    IsCustomPropertiesControlEnabled = r.IsCustomPropertiesControlEnabled,
                    ListOfHiddenProperties = r.ListOfHiddenProperties
                };
            }

            // Unlike the other sections, this one writes straight onto ctd rather than into a
            // nested state object.
            if (ds.TemplateData.Count > 0) 
            {
                ColormatchTemplateDS.TemplateDataRow r = ds.TemplateData[0];

                // Template_OID has no null fallback. The name and save path become null, and the
                // product template Oid becomes Guid.Empty, when their columns are null.
                ctd.TemplateOid = r.Template_OID;
                ctd.TemplateName = r.IsTemplateNameNull() ? null : r.TemplateName;
                ctd.RecipeSavePath = r.IsRecipeSavePathNull() ? null : r.RecipeSavePath;
                ctd.ProductTemplateOid = r.IsProductTemplateOidNull() ? System.Guid.Empty : r.ProductTemplateOid;
            } 

            if (ds.RecipeControlState.Count > 0)
            {
                ColormatchTemplateDS.RecipeControlStateRow r = ds.RecipeControlState[0];
                // Every column here, including the view flags, is read without a null check.
                ctd.RecipeControlState = new RecipeControlState
                {
                    IsRecipeControlEnabled = r.IsRecipeControlEnabled,
                    PrintButtonState = r.PrintButtonState,
                    CopyButtonState = r.CopyButtonState,
                    LeftoverButtonState = r.LeftoverButtonState,
                    ExportButtonState = r.ExportButtonState,
                    SaveAsStandardButtonState = r.SaveAsStandardButtonState,
                    AdvancedCorrectButtonState = r.AdvancedCorrectButtonState,
                    ShadeView = r.ShadeView,
                    SpectraView = r.SpectraView,
                    LabView = r.LabView,
                    Lightbox = r.Lightbox,
                    ColorimetryData = r.ColorimetryData,
                    DeltaData = r.DeltaData,
                    SpectraTable = r.SpectraTable,
                    SpectrumConditions = r.SpectrumConditions,
                    DispenseButtonState = r.DispenseButtonState
                };
            }

            if (ds.QualityControlState.Count > 0)
            {
                ColormatchTemplateDS.QualityControlStateRow r = ds.QualityControlState[0];
                ctd.QualityControlState = new QualityControlState
                {
                    IsQualityControlEnabled = r.IsQualityControlEnabled
                };
            }
            // Any section whose table is empty is left unset on the returned object.
            return ctd;
        }


        /// <summary>
        /// Reads a blob whose decompressed content is a serialized ColormatchTemplateData, skipping
        /// both the dataset and the default step; DoWork calls the V1 reader, not this one.
        /// </summary>
        public ColormatchTemplateData CreateTemplateDataFromBlobV2(string blob)
        {
            Stream s = streamCompressor.DeCompressIntoStream(blob);
            return serializationService.Deserialize<ColormatchTemplateData>(s, SerializationContext.BlobDeblob);
        }
    }
}
