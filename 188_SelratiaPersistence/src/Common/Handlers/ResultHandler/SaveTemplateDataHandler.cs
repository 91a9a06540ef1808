/*
 * Converts each result's ColormatchTemplateData into a compressed string and keeps it in a
 * SharedBlob attached to the result. DoWork uses the V1 form, which copies each present
 * control-state section into one row of the matching table of a ColormatchTemplateDS dataset and
 * then compresses that dataset. A new SharedBlob is created and linked through TemplateDataOid
 * only when the text differs from what the result already holds. CreateBlobV2 builds the other
 * form: the template data serialized under SerializationContext.BlobDeblob and compressed, like
 * the other save handlers.
 */
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SharedBlob;

namespace Selratia.Persistence.Common.Handlers.ResultHandler
{
    public class SaveTemplateDataHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : Result
    {
        /// <summary>
        /// Used by both blob forms: it compresses the dataset in V1 and wraps the serializer's
        /// stream in V2.
        /// </summary>
        readonly IStreamCompressor streamCompressor;
        /// <summary>
        /// Needed only by CreateBlobV2; the V1 path does not go through it.
        /// </summary>
        readonly ISerializationService serializationService;

        public SaveTemplateDataHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }

        protected override void DoWork(IList<TEntity> results)
        {
            foreach (var result in results)
            {
                // Results without TemplateData are skipped, and their existing SharedBlob and
                // TemplateDataOid stay untouched.
                if (result.TemplateData != null)
                {
                    // The blob is built before the comparison, so every result with TemplateData
                    // pays for the dataset build and compression even when nothing has changed.
                    var blob = CreateBlobV1(result.TemplateData);
                    // The blob is replaced when there is none, it has no data, or its text differs;
                    // the hash differs between processes and is not compared. When the text is
                    // identical, the existing SharedBlob and TemplateDataOid are left as they are.
                    if (result.SharedBlobTemplateData is null ||
                        result.SharedBlobTemplateData.Data is null ||
                        result.SharedBlobTemplateData.Data != blob)
                    {
                        // A fresh SharedBlob is created rather than updating the old one's Data,
                        // so the previous object is simply detached from the result here.
                        result.SharedBlobTemplateData = new SharedBlob();
                        result.SharedBlobTemplateData.Data = blob;
                        // Hashkey is the string form of the text's hash code, formatted with the
                        // invariant culture so a negative value always uses a plain minus sign.
                        result.SharedBlobTemplateData.Hashkey = blob.GetHashCode().ToString(CultureInfo.InvariantCulture);
                        // Fixed label marking which result field this shared blob belongs to.
                        result.SharedBlobTemplateData.Type = "Result.TemplateData";
                        // The link takes the new SharedBlob's Oid as it stands directly after
                        // construction and data assignment.
                        result.TemplateDataOid = result.SharedBlobTemplateData.Oid;
                    }
                }
            }
        }

        /// <summary>
        /// V1 form: the dataset built by CreateDataset is passed to the Compress overload that
        /// takes it directly, without going through ISerializationService.
        /// </summary>
        public string CreateBlobV1(ColormatchTemplateData colormatchTemplateData) =>
            streamCompressor.Compress(CreateDataset(colormatchTemplateData));

        /// <summary>
        /// Builds a dataset in which each section of the template data becomes at most one row. A
        /// null section leaves its table empty, while the TemplateData table always gets exactly
        /// one row of template Oid, name, recipe save path and product template Oid. For example,
        /// data with only QualityControlState set yields one QualityControlState row, one
        /// TemplateData row and empty tables otherwise.
        /// </summary>
        public ColormatchTemplateDS CreateDataset(ColormatchTemplateData colormatchTemplateData)
        {
            // A new dataset is made per call, so rows never carry over between results.
            var colormatchTemplateDS = new ColormatchTemplateDS();

            if (colormatchTemplateData.StandardSelectionControlState is not null)
            {
                // Arguments match the parameters of the typed AddStandardSelectionControlStateRow
                // by position, so reordering these thirteen states would store them in the wrong
                // columns.
                colormatchTemplateDS.StandardSelectionControlState.AddStandardSelectionControlStateRow(
                    colormatchTemplateData.StandardSelectionControlState.BackingSelectionButtonState,
                    colormatchTemplateData.StandardSelectionControlState.CatalogButtonState,
                    colormatchTemplateData.StandardSelectionControlState.MeasureButtonState,
                    colormatchTemplateData.StandardSelectionControlState.ManualButtonState,
                    colormatchTemplateData.StandardSelectionControlState.LabButtonState,
                    colormatchTemplateData.StandardSelectionControlState.ContrastEditState,
                    colormatchTemplateData.StandardSelectionControlState.ContrastButtonState,
                    colormatchTemplateData.StandardSelectionControlState.ThicknessEditState,
                    colormatchTemplateData.StandardSelectionControlState.LabLChOffsetState,
                    colormatchTemplateData.StandardSelectionControlState.ContrastOptimizationEditState,
                    colormatchTemplateData.StandardSelectionControlState.RenderCorrectionEditState,
                    colormatchTemplateData.StandardSelectionControlState.ThicknessDefinitionEditState,
                    colormatchTemplateData.StandardSelectionControlState.ShadeSelectionButtonState);
            }

            if (colormatchTemplateData.ColorantsControlState is not null)
            {
                // Ten colorant-control values, again matched by position.
                colormatchTemplateDS.ColorantsControlState.AddColorantsControlStateRow(
                    colormatchTemplateData.ColorantsControlState.IsColorantControlEnabled,
                    colormatchTemplateData.ColorantsControlState.MeasureLeftoverButtonState,
                    colormatchTemplateData.ColorantsControlState.IsAdvancedCombinatoricsEnabled,
                    colormatchTemplateData.ColorantsControlState.ConfigureLeftoverButtonState,
                    colormatchTemplateData.ColorantsControlState.LimitsUnitState,
                    colormatchTemplateData.ColorantsControlState.BindersAdditivesState,
                    colormatchTemplateData.ColorantsControlState.BlackWhiteEffectsState,
                    colormatchTemplateData.ColorantsControlState.ColorantsState,
                    colormatchTemplateData.ColorantsControlState.LeftoverState,
                    colormatchTemplateData.ColorantsControlState.ExcludeListState);
            }

            if (colormatchTemplateData.FormulationControlState is not null)
            {
                // Eight formulation values, in positional order.
                colormatchTemplateDS.FormulationControlState.AddFormulationControlStateRow(
                    colormatchTemplateData.FormulationControlState.IsFormulationControlEnabled,
                    colormatchTemplateData.FormulationControlState.SumBindersColorantsState,
                    colormatchTemplateData.FormulationControlState.UseTintStrengthState,
                    colormatchTemplateData.FormulationControlState.RecipeRankingState,
                    colormatchTemplateData.FormulationControlState.AllowLeftoverOptionState,
                    colormatchTemplateData.FormulationControlState.UnitDefinitionState,
                    colormatchTemplateData.FormulationControlState.CanSizeState,
                    colormatchTemplateData.FormulationControlState.ModelState);
            }

            if (colormatchTemplateData.ExpertSystemControlState is not null)
            {
                // This section and QualityControlState carry only their enabled flag.
                colormatchTemplateDS.ExpertSystemControlState.AddExpertSystemControlStateRow(
                    colormatchTemplateData.ExpertSystemControlState.IsExpertSystemControlEnabled);
            }

            if (colormatchTemplateData.ColorantSetSelectionControlState is not null)
            {
                // The largest section, with sixteen values; RecipeSavePathState here is separate
                // from the template's own RecipeSavePath written to the TemplateData row.
                colormatchTemplateDS.ColorantSetSelectionControlState.AddColorantSetSelectionControlStateRow(
                    colormatchTemplateData.ColorantSetSelectionControlState.IsColorantSetSelectionControlEnabled,
                    colormatchTemplateData.ColorantSetSelectionControlState.ColorantSetSelectionButtonState,
                    colormatchTemplateData.ColorantSetSelectionControlState.IlluminantsSelectionState,
                    colormatchTemplateData.ColorantSetSelectionControlState.ObserverSelectionState,
                    colormatchTemplateData.ColorantSetSelectionControlState.NoOfRecipeEditState,
                    colormatchTemplateData.ColorantSetSelectionControlState.MaxDeltaEState,
                    colormatchTemplateData.ColorantSetSelectionControlState.DecimalsEditState,
                    colormatchTemplateData.ColorantSetSelectionControlState.PhysicalModelSelectionState,
                    colormatchTemplateData.ColorantSetSelectionControlState.SolidsSelectionState,
                    colormatchTemplateData.ColorantSetSelectionControlState.IdentificationSelectionState,
                    colormatchTemplateData.ColorantSetSelectionControlState.AuxiliaryTemplateState,
                    colormatchTemplateData.ColorantSetSelectionControlState.LimitsState,
                    colormatchTemplateData.ColorantSetSelectionControlState.CommentsState,
                    colormatchTemplateData.ColorantSetSelectionControlState.CostCalculationState,
                    colormatchTemplateData.ColorantSetSelectionControlState.SpectrumConditionsState,
                    colormatchTemplateData.ColorantSetSelectionControlState.RecipeSavePathState);
            }

            if (colormatchTemplateData.CustomPropertiesControlState is not null)
            {
                // The hidden and visible-mandatory property lists are passed as they are held in
                // the data object.
                colormatchTemplateDS.CustomPropertiesControlState.AddCustomPropertiesControlStateRow(
                    colormatchTemplateData.CustomPropertiesControlState.IsCustomPropertiesControlEnabled,
                    colormatchTemplateData.CustomPropertiesControlState.ListOfHiddenProperties,
                    colormatchTemplateData.CustomPropertiesControlState.ListOfVisibleMandatoryProperties);
            }

            // Written unconditionally, unlike the sections around it; colormatchTemplateData
            // itself must not be null, since its members are read without a check.
            colormatchTemplateDS.TemplateData.AddTemplateDataRow(
                colormatchTemplateData.TemplateOid,
                colormatchTemplateData.TemplateName,
                colormatchTemplateData.RecipeSavePath,
                colormatchTemplateData.ProductTemplateOid);

            if (colormatchTemplateData.RecipeControlState is not null)
            {
                // Sixteen recipe-control values, including the view flags, in positional order.
                colormatchTemplateDS.RecipeControlState.AddRecipeControlStateRow(
                    colormatchTemplateData.RecipeControlState.IsRecipeControlEnabled,
                    colormatchTemplateData.RecipeControlState.PrintButtonState,
                    colormatchTemplateData.RecipeControlState.CopyButtonState,
                    colormatchTemplateData.RecipeControlState.LeftoverButtonState,
                    colormatchTemplateData.RecipeControlState.ExportButtonState,
                    colormatchTemplateData.RecipeControlState.SaveAsStandardButtonState,
                    colormatchTemplateData.RecipeControlState.AdvancedCorrectButtonState,
                    colormatchTemplateData.RecipeControlState.ShadeView,
                    colormatchTemplateData.RecipeControlState.SpectraView,
                    colormatchTemplateData.RecipeControlState.LabView,
                    colormatchTemplateData.RecipeControlState.Lightbox,
                    colormatchTemplateData.RecipeControlState.ColorimetryData,
                    colormatchTemplateData.RecipeControlState.DeltaData,
                    colormatchTemplateData.RecipeControlState.SpectraTable,
                    colormatchTemplateData.RecipeControlState.SpectrumConditions,
                    colormatchTemplateData.RecipeControlState.DispenseButtonState);
            }

            if (colormatchTemplateData.QualityControlState is not null)
            {
                colormatchTemplateDS.QualityControlState.AddQualityControlStateRow(
                    colormatchTemplateData.QualityControlState.IsQualityControlEnabled);
            }

            // The dataset is returned uncompressed; CreateBlobV1 compresses it.
            return colormatchTemplateDS;
        }

        /// <summary>
        /// V2 form: the template data object itself is serialized under
        /// SerializationContext.BlobDeblob into the stream Compress provides; DoWork does not call
        /// it.
        /// </summary>
        public string CreateBlobV2(ColormatchTemplateData colormatchTemplateData) =>
            streamCompressor.Compress(stream => serializationService.Serialize(colormatchTemplateData, stream, SerializationContext.BlobDeblob));
    }
}
