/*
 * Turns each result's combinatorics parameters into a compressed string and keeps it in a shared
 * blob attached to the result. DoWork drives the pass: for every result it calls CreateBlobV1,
 * which fills a typed dataset through CreateDataset and hands it to the injected compressor, then
 * compares that string with the blob already held. A new blob is built and its Oid copied into the
 * result only when no blob or data exists or the strings differ, so the dataset layout decides
 * what counts as a change. CreateBlobV2 is a separate route that serializes the domain object
 * straight into the compressor's stream.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

using Domain.Abstractions.Constants;
using Domain.Abstractions.Interfaces;
using Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Domain.DbEntities.SharedBlob;
using Domain.Interfaces.Services;

public class SaveCombinatoricsParametersHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveCombinatoricsParametersHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    /// <summary>
    /// Changes results in place and returns nothing; results whose CombinatoricsParameters is null
    /// are skipped and keep their blob and Oid unchanged.
    /// </summary>
    protected override void DoWork(IList<TEntity> results)
    {
        foreach (var result in results)
        {
            if (result.CombinatoricsParameters != null)
            {
                var newData = CreateBlobV1(result.CombinatoricsParameters);

                // Only the data decides: the string hash differs between processes, so a stored key
                // that does not match alone must not replace an unchanged blob.
                if (result.SharedBlobCombinatoricsParameters == null ||
                    result.SharedBlobCombinatoricsParameters.Data == null ||
                    result.SharedBlobCombinatoricsParameters.Data != newData)
                {
                    // A fresh SharedBlob is assigned instead of editing the one already
                    // referenced, so the earlier blob object keeps its old Data.
                    result.SharedBlobCombinatoricsParameters = new SharedBlob();
                    result.SharedBlobCombinatoricsParameters.Data = newData;
                    // The key is the string's hash written in invariant digits, e.g. a hash of
                    // -1234 gives "-1234"; it is stored here but takes no part in the comparison
                    // above.
                    result.SharedBlobCombinatoricsParameters.Hashkey = newData.GetHashCode().ToString(CultureInfo.InvariantCulture);
                    result.SharedBlobCombinatoricsParameters.Type = "Result.CombinatoricsParameters";

                    // The result's Oid reference follows whatever Oid the new SharedBlob holds
                    // right after construction; without this line the result would still point at
                    // the old blob.
                    result.CombinatoricsParametersOid = result.SharedBlobCombinatoricsParameters.Oid;
                }
            }
        }
    }

    /// <summary>
    /// Version one of the blob format: the dataset built by CreateDataset is compressed by the
    /// injected IStreamCompressor into the string that DoWork compares and stores.
    /// </summary>
    public string CreateBlobV1(CombinatoricsParameters combinatoricsParameters)
    {
        return streamCompressor.Compress(CreateDataset(combinatoricsParameters));
    }

    /// <summary>
    /// Tables are filled in dependency order: groups before ingredients, and ingredients before
    /// attached ingredients, constraints and leftover ingredients, because each later row is linked
    /// to an earlier row found by key lookup in the same dataset.
    /// </summary>
    public CombinatoricsParametersDS CreateDataset(CombinatoricsParameters combinatoricsParameters)
    {
        var ds = new CombinatoricsParametersDS();

        foreach (var ingredientGroup in combinatoricsParameters.IngredientGroups)
        {
            ds.IngredientGroup.AddIngredientGroupRow(ingredientGroup.IngredientGroupId, ingredientGroup.Name);
        }

        foreach (var ingredient in combinatoricsParameters.Ingredients)
        {
            var ingredientGroupRow = ds.IngredientGroup.FindByIngredientGroupID(ingredient.IngredientGroupId);

            // Enum values are stored as ints; a null InStockAmount is stored as 0.0, a null
            // FixFormulationConcentration as false, and the last column always receives an empty
            // string.
            ds.Ingredient.AddIngredientRow(
                ingredient.IngredientOid,
                (int)ingredient.IngredientType,
                ingredientGroupRow,
                ingredient.Name,
                (int)ingredient.ColorGroup,
                ingredient.DisplayColorOverWhiteBlack,
                ingredient.Price,
                ingredient.InCalculation,
                ingredient.Mandatory,
                ingredient.LowConcLimit,
                ingredient.UpperConcLimit,
                ingredient.Pot1,
                ingredient.Pot2,
                ingredient.Pot3,
                ingredient.Fix,
                ingredient.FixConc,
                ingredient.InStockAmount ?? 0.0,
                ingredient.PasteConcentration,
                ingredient.FormulationConcentration,
                ingredient.Density,
                ingredient.HeavyInkAmount,
                ingredient.PasteInkAmount,
                ingredient.Sequence,
                ingredient.PrInkAmount,
                ingredient.UseLeftoverAsColorant,
                ingredient.FixFormulationConcentration.HasValue ? ingredient.FixFormulationConcentration.Value : false,
                "");
        }

        foreach (var attachedIngredient in combinatoricsParameters.AttachedIngredients)
        {
            // The parent is resolved by OID against ingredient rows already in the dataset, which
            // is why attached ingredients come after the ingredient loop.
            var parentIngredient = ds.Ingredient.FindByIngredient_OID(attachedIngredient.ParentIngredientOid);

            ds.AttachedIngredient.AddAttachedIngredientRow(
                attachedIngredient.IngredientOid,
                parentIngredient,
                (int)attachedIngredient.IngredientType,
                attachedIngredient.Name,
                (int)attachedIngredient.ColorGroup,
                attachedIngredient.DisplayColor,
                attachedIngredient.Ratio,
                attachedIngredient.ParentPercentage);
        }

        // SumLimits and the combi list each add at most one row, and only when the object is
        // present; otherwise their tables stay empty.
        if (combinatoricsParameters.SumLimits != null)
        {
            ds.SumLimits.AddSumLimitsRow(
                combinatoricsParameters.SumLimits.BinderFix,
                combinatoricsParameters.SumLimits.BinderLower,
                combinatoricsParameters.SumLimits.BinderUpper,
                combinatoricsParameters.SumLimits.ColorantsFix,
                combinatoricsParameters.SumLimits.ColorantsLower,
                combinatoricsParameters.SumLimits.ColorantsUpper,
                (int)combinatoricsParameters.SumLimits.NumberOfBinderLimits,
                (int)combinatoricsParameters.SumLimits.NumberOfColorantLimits,
                combinatoricsParameters.SumLimits.EnforceConstraintsInCorrection,
                ((int)combinatoricsParameters.SumLimits.MinMaxUnit),
                combinatoricsParameters.SumLimits.MinMaxBaseAmount);
        }

        if (combinatoricsParameters.IngredientCombiListData != null)
        {
            ds.IngredientCombiList.AddIngredientCombiListRow(combinatoricsParameters.IngredientCombiListData.ExcludeListOid);
        }

        foreach (var constraint in combinatoricsParameters.Constraints)
        {
            var constraintIngredient = ds.Ingredient.FindByIngredient_OID(constraint.IngredientOid);

            // The nullable bounds and value are first written with GetValueOrDefault's default and
            // then marked null below, so a missing bound ends up as a null column rather than a
            // stored default value.
            var newConstraint = ds.Constraint.AddConstraintRow(
                constraint.ConstraintOid,
                constraintIngredient,
                constraint.LowerBound.GetValueOrDefault(),
                constraint.UpperBound.GetValueOrDefault(),
                constraint.Value.GetValueOrDefault(),
                (int)constraint.RelativeConstraintBaseLine);

            if (!constraint.LowerBound.HasValue)
            {
                newConstraint.SetLowerBoundNull();
            }

            if (!constraint.UpperBound.HasValue)
            {
                newConstraint.SetUpperBoundNull();
            }

            if (!constraint.Value.HasValue)
            {
                newConstraint.SetValueNull();
            }
        }

        // Each leftover row is added before its ingredient rows, which link both to that leftover
        // row and to the ingredient row found by OID.
        foreach (var leftover in combinatoricsParameters.Leftovers)
        {
            var leftoversRow = ds.Leftovers.AddLeftoversRow(leftover.InkLeftoverOid, leftover.Location, leftover.Amount);

            foreach (var leftOverIngredient in leftover.Ingredients)
            {
                var ingredientRow = ds.Ingredient.FindByIngredient_OID(leftOverIngredient.IngredientOid);

                ds.LeftoverIngredient.AddLeftoverIngredientRow(ingredientRow, leftoversRow, leftOverIngredient.Amount);
            }
        }
        return ds;
    }

    /// <summary>
    /// Version two skips the dataset: the compressor supplies a stream, the domain object is
    /// serialized into it with the BlobDeblob context, and the compressed string is returned
    /// directly.
    /// </summary>
    public string CreateBlobV2(CombinatoricsParameters combinatoricsParameters)
    {
        return streamCompressor.Compress(stream => serializationService.Serialize(combinatoricsParameters, stream, SerializationContext.BlobDeblob));
    }
}
