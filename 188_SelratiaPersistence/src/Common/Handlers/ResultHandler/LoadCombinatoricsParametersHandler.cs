/*
 * Turns each result's shared combinatorics blob into a CombinatoricsParameters object as one step
 * of a handler chain, then hands the same list on to the next handler. DoWork picks out the
 * results that carry blob data and calls CreateCombinatoricsParametersFromBlobV1. That method
 * expands the blob into a typed dataset, sorts it and passes it to CreateCombinatoricsParameters.
 * CreateCombinatoricsParameters copies the order settings, walks the dataset tables and builds
 * each child object through its injected factory, filling a default wherever a column is null.
 * CreateCombinatoricsParametersFromBlobV2 reads a blob through the serialization service instead
 * of through the dataset.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using CombinatoricsParameters = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParameters;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class LoadCombinatoricsParametersHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory;
    private readonly ISumLimitsFactory sumLimitsFactory;
    private readonly IIngredientCombiListDataFactory ingredientCombiListDataFactory;
    private readonly ICombiParamConstraintFactory combiParamConstraintFactory;
    private readonly ICombiParamLeftoverFactory combiParamLeftoverFactory;
    private readonly ICombiParamLeftoverIngredientFactory combiParamLeftoverIngredientFactory;

    public LoadCombinatoricsParametersHandler(IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
        ICombiParamIngredientFactory combiParamIngredientFactory,
        ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory,
        ISumLimitsFactory sumLimitsFactory,
        IIngredientCombiListDataFactory ingredientCombiListDataFactory,
        ICombiParamConstraintFactory combiParamConstraintFactory,
        ICombiParamLeftoverFactory combiParamLeftoverFactory,
        ICombiParamLeftoverIngredientFactory combiParamLeftoverIngredientFactory)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;

        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamAttachedIngredientFactory = combiParamAttachedIngredientFactory;
        this.sumLimitsFactory = sumLimitsFactory;
        this.ingredientCombiListDataFactory = ingredientCombiListDataFactory;
        this.combiParamConstraintFactory = combiParamConstraintFactory;
        this.combiParamLeftoverFactory = combiParamLeftoverFactory;
        this.combiParamLeftoverIngredientFactory = combiParamLeftoverIngredientFactory;
    }

    /// <summary>
    /// A result whose shared blob is null or has empty Data is skipped and keeps the
    /// CombinatoricsParameters it already had; an empty list still reaches the successor.
    /// </summary>
    protected override void DoWork(IList<TEntity> results)
    {
        foreach (var entity in results)
        {
            if (entity.SharedBlobCombinatoricsParameters != null && !string.IsNullOrEmpty(entity.SharedBlobCombinatoricsParameters.Data))
            {
                entity.CombinatoricsParameters = CreateCombinatoricsParametersFromBlobV1(entity.SharedBlobCombinatoricsParameters.Data);
            }
        }

        // The successor runs only after every result in the batch has been converted, and is
        // skipped when none is set.
        Successor?.Process(results);
    }

    /// <summary>
    /// The V1 format is a compressed dataset, so the blob is first expanded into a fresh
    /// CombinatoricsParametersDS and only then converted to the domain object.
    /// </summary>
    public CombinatoricsParameters CreateCombinatoricsParametersFromBlobV1(string blob)
    {
        var comboDs = new CombinatoricsParametersDS();

        streamCompressor.DeCompress(comboDs, blob);
        // Sort runs before conversion, so the lists built in CreateCombinatoricsParameters follow
        // whatever row order it leaves in the tables.
        comboDs.Sort();
        return CreateCombinatoricsParameters(comboDs);
    }

    /// <summary>
    /// Builds the domain object table by table from an already filled dataset, so it can also be
    /// called with a dataset that was not read from a blob.
    /// </summary>
    public CombinatoricsParameters CreateCombinatoricsParameters(CombinatoricsParametersDS ds)
    {
        var cPs = new CombinatoricsParameters();

        cPs.OrderBinder = ds.OrderBinder;
        cPs.OrderAdditive = ds.OrderAdditive;
        cPs.OrderLeftover = ds.OrderLeftover;
        cPs.OrderEffect = ds.OrderEffect;
        cPs.OrderBlackWhite = ds.OrderBlackWhite;
        cPs.OrderColorant = ds.OrderColorant;
        cPs.OrderSolvent = ds.OrderSolvent;

        foreach (var row in ds.IngredientGroup)
        {
            // The stored group id is cast straight to IngredientGroupTypeEnum, and a C# enum cast
            // does not throw, so an id with no matching member still yields a value.
            cPs.AddIngredientGroup(combiParamIngredientGroupFactory.Create((IngredientGroupType.IngredientGroupTypeEnum)row.IngredientGroupID, row.Name));
        }

        foreach (var row in ds.Ingredient)
        {
            // A null column is replaced by a fixed default: most numbers become 0 and most flags
            // false, but Price becomes 0.1, UpperConcLimit and PasteConcentration 100, and Density
            // 1. Mandatory and UseLeftoverAsColorant are read without a null check.
            cPs.AddIngredient(combiParamIngredientFactory.Create(
                row.IsIngredientGroupIDNull() ? 0 : row.IngredientGroupID
                , row.Ingredient_OID
                , (Specify.Domain.Models.ColorantSetAggregate.IngredientType)row.IngredientType // Casted enum value
                , row.Name
                , row.IsColorGroupNull() ? 0 : (Specify.Domain.Models.ColorantSetAggregate.ColorGroup)row.ColorGroup // Casted enum value
                , row.IsDisplayColorOverWhiteBlackNull() ? string.Empty : row.DisplayColorOverWhiteBlack
                , row.IsPriceNull() ? 0.1m : row.Price
                , !row.IsInCalculationNull() && row.InCalculation
                , row.Mandatory
                , row.IsLowConcLimitNull() ? 0 : row.LowConcLimit
                , row.IsUpperConcLimitNull() ? 100 : row.UpperConcLimit
                , !row.IsPot1Null() && row.Pot1
                , !row.IsPot2Null() && row.Pot2
                , !row.IsPot3Null() && row.Pot3
                , !row.IsfixNull() && row.fix
                , row.IsfixConcNull() ? 0 : row.fixConc
                , row.IsInStockAmountNull() ? 0 : row.InStockAmount
                , row.IsPasteConcentrationNull() ? 100 : row.PasteConcentration
                , row.IsFormulationConcentrationNull() ? 0 : row.FormulationConcentration
                , row.IsDensityNull() ? 1 : row.Density
                , row.IsHeavyInkAmountNull() ? 0 : row.HeavyInkAmount
                , row.IsPasteInkAmountNull() ? 0 : row.PasteInkAmount
                , row.IsSequenceNull() ? 0 : row.Sequence
                , row.IsPRInkAmountNull() ? 0 : row.PRInkAmount
                , row.UseLeftoverAsColorant
                , !row.IsFixFormulationConcentrationNull() && row.FixFormulationConcentration));
        }

        // Unlike the ingredient rows above, attached ingredient columns are read without null
        // checks or defaults.
        foreach (var row in ds.AttachedIngredient)
        {
            cPs.AddAttachedIngredient(combiParamAttachedIngredientFactory.Create(row.Ingredient_OID, row.ParentIngredient_OID
                , (Specify.Domain.Models.ColorantSetAggregate.IngredientType)row.IngredientType
                , row.Name
                , (Specify.Domain.Models.ColorantSetAggregate.ColorGroup)row.ColorGroup
                , row.DisplayColor, row.Ratio, row.ParentPercentage));
        }

        // Only the first SumLimits row is read, and any further rows are ignored; with an empty
        // table SumLimits is not assigned here. Null limits become 0, null modes and unit become
        // enum value 0, and a null MinMaxBaseAmount becomes 100.
        if (ds.SumLimits.Count > 0)
        {
            var row = ds.SumLimits[0];
            cPs.SumLimits = sumLimitsFactory.Create(
                row.IsBinderFixNull() ? 0 : row.BinderFix
                , row.IsBinderLowerNull() ? 0 : row.BinderLower
                , row.IsBinderUpperNull() ? 0 : row.BinderUpper
                , row.IsColorantsFixNull() ? 0 : row.ColorantsFix
                , row.IsColorantsLowerNull() ? 0 : row.ColorantsLower
                , row.IsColorantsUpperNull() ? 0 : row.ColorantsUpper
                , (PIGMENT_OPTIMIZATION_MODE)(row.IsNumberOfBinderLimitsNull() ? 0 : row.NumberOfBinderLimits)
                , (PIGMENT_OPTIMIZATION_MODE)(row.IsNumberOfColorantLimitsNull() ? 0 : row.NumberOfColorantLimits)
                , row.EnforceConstraintsInCorrection
                , (MIN_MAX_UNIT)(row.IsMinMaxUnitNull() ? 0 : row.MinMaxUnit)
                , row.IsMinMaxBaseAmountNull() ? 100 : row.MinMaxBaseAmount);
        }

        // The exclude list oid comes from the first IngredientCombiList row. With no row, or a
        // null column, Guid.Empty is passed instead, so IngredientCombiListData is assigned in
        // every case.
        var ingredientCombiListId = System.Guid.Empty;
        if (ds.IngredientCombiList.Count > 0)
        {
            var row = ds.IngredientCombiList[0];
            ingredientCombiListId = row.IsExcludeListOidNull() ? System.Guid.Empty : row.ExcludeListOid;
        }

        cPs.IngredientCombiListData = ingredientCombiListDataFactory.Create(ingredientCombiListId);

        // Missing bounds and value are passed as null rather than given a default, which keeps an
        // unset bound distinct from zero; a null baseline type becomes enum value 0.
        foreach (var row in ds.Constraint)
        {
            cPs.AddConstraint(combiParamConstraintFactory.Create(row.Constraint_OID, row.Ingredient_OID
                , row.IsLowerBoundNull() ? null : row.LowerBound
                , row.IsUpperBoundNull() ? null : row.UpperBound
                , row.IsValueNull() ? null : row.Value
                , (Specify.Domain.Models.ColorantSetAggregate.RelativeConstraintBaseLine)(row.IsRelativeConstraintBaseLineTypeNull() ? 0 : row.RelativeConstraintBaseLineType))
            );
        }

        // Leftovers are indexed by InkLeftoverOid so the leftover ingredients below can find their
        // parent, which is why this loop must run first. When two rows share an oid, both
        // leftovers are added to the result, but only the first is indexed.
        var leftoversDictionary = new Dictionary<System.Guid, Leftover>();
        foreach (var row in ds.Leftovers)
        {
            var leftover = combiParamLeftoverFactory.Create(row.GetInkLeftoverOid(), row.GetAmount(), row.GetLocation());
            cPs.AddLeftover(leftover);
            leftoversDictionary.TryAdd(leftover.InkLeftoverOid, leftover);
        }

        foreach (var row in ds.LeftoverIngredient)
        {
            var leftoverIngredient = combiParamLeftoverIngredientFactory.Create(row.GetLeftoversOid(), row.GetIngredientOid(), row.GetAmount());
            // An ingredient whose LeftoversOid matches no indexed leftover is dropped without
            // notice.
            if (leftoversDictionary.TryGetValue(leftoverIngredient.LeftoversOid, out var leftover))
            {
                leftover.AddIngredient(leftoverIngredient);
            }
        }

        return cPs;
    }

    /// <summary>
    /// The V2 format is deserialized straight into CombinatoricsParameters from the decompressed
    /// stream in the BlobDeblob context, so none of the sorting or null defaults above apply.
    /// </summary>
    public CombinatoricsParameters CreateCombinatoricsParametersFromBlobV2(string blob)
    {
        var stream = streamCompressor.DeCompressIntoStream(blob);

        return serializationService.Deserialize<CombinatoricsParameters>(stream, SerializationContext.BlobDeblob);
    }
}
