/*
 * Holds the criteria for searching results: sets of type codes, recipe types, result codes, sample
 * keys, result and sequence pairs, colorant set ids and user ids. It also holds exclusion flags,
 * colour-value bounds, date ranges and search-mode switches. It builds on
 * HasUserGroupFolderPkFilterSet, whose constructors take no key, one Guid or many. Each set field
 * starts null and is created by the first matching Add call through ??=, then grows by Add or
 * UnionWith, so duplicates collapse and none of these methods removes an entry. Assigning a
 * property replaces the set reference outright.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Collections.Generic;
using Abstractions;
using Interfaces.Filter;

public class ResultFilterSet : HasUserGroupFolderPkFilterSet, ILabFilterSet
{
    /// <summary>
    /// Null until AddResultType or the setter runs, so code reading ResultTypes must allow null as
    /// well as an empty set.
    /// </summary>
    private HashSet<int>? resultTypes;
    /// <summary>
    /// Elements are int?, so a null recipe type can be stored as a member of its own, distinct from
    /// the whole set being null.
    /// </summary>
    private HashSet<int?>? recipeTypes;
    private HashSet<string>? resultCodes;

    private HashSet<Guid>? physicalSamplePk;
    private HashSet<Guid>? predictedSamplePk;
    private HashSet<Guid>? standardSamplePk;

    /// <summary>
    /// Tuple compares by its items, not by reference, so the same oid and sequence added twice
    /// keeps one entry.
    /// </summary>
    private HashSet<Tuple<Guid, int>>? resultSequences;
    private HashSet<Guid?>? colorantSetOids;
    /// <summary>
    /// No constructor assigns this set; it is created by the first AddColibriUserId or
    /// AddColibriUserIds call, or assigned through the property.
    /// </summary>
    private HashSet<string> colibriUserIds;

    public ResultFilterSet()
    {
    }

    public ResultFilterSet(Guid id) : base(id)
    {
    }

    /// <summary>
    /// The keys go to the base constructor; none of this class's own sets are filled here.
    /// </summary>
    public ResultFilterSet(IEnumerable<Guid> oids) : base(oids)
    {
    }

    [ModelProperty(PropertyAlias = "ReTy")]
    public HashSet<int>? ResultTypes
    {
        get => resultTypes;
        // Stores the caller's instance, not a copy, so later Add calls also change the set the
        // caller passed in.
        set => resultTypes = value;
    }

    [ModelProperty(PropertyAlias = "RecTy")]
    public HashSet<int?>? RecipeTypes
    {
        get => recipeTypes;
        set => recipeTypes = value;
    }

    [ModelProperty(PropertyAlias = "ReCo")]
    public HashSet<string>? ResultCodes
    {
        get => resultCodes;
        set => resultCodes = value;
    }

    [ModelProperty(PropertyAlias = "PhPk")]
    public HashSet<Guid>? PhysicalSamplePk
    {
        get => physicalSamplePk;
        set => physicalSamplePk = value;
    }

    [ModelProperty(PropertyAlias = "PrPk")]
    public HashSet<Guid>? PredictedSamplePk
    {
        get => predictedSamplePk;
        set => predictedSamplePk = value;
    }

    [ModelProperty(PropertyAlias = "StPk")]
    public HashSet<Guid>? StandardSamplePk
    {
        get => standardSamplePk;
        set => standardSamplePk = value;
    }

    /// <summary>
    /// The exclusion flags all start false until assigned.
    /// </summary>
    [ModelProperty(PropertyAlias = "ExSh")] public bool ExcludeSharedBlobs { get; set; }

    [ModelProperty(PropertyAlias = "ExTa")] public bool ExcludeTarget { get; set; }

    [ModelProperty(PropertyAlias = "ExSt")] public bool ExcludeStandard { get; set; }

    [ModelProperty(PropertyAlias = "ExPh")] public bool ExcludePhysical { get; set; }

    [ModelProperty(PropertyAlias = "ExPr")] public bool ExcludePredicted { get; set; }

    [ModelProperty(PropertyAlias = "ExSu")] public bool ExcludeSubstrate { get; set; }

    [ModelProperty(PropertyAlias = "ExWh")] public bool ExcludeWhitebase { get; set; }

    [ModelProperty(PropertyAlias = "ExMe")] public bool ExcludeMeasurements { get; set; }

    [ModelProperty(PropertyAlias = "L")] public double? L { get; set; }

    [ModelProperty(PropertyAlias = "a")] public double? a { get; set; }

    [ModelProperty(PropertyAlias = "b")] public double? b { get; set; }

    [ModelProperty(PropertyAlias = "dE")] public double? DeltaE { get; set; }

    /// <summary>
    /// Each bound is optional; null means no value was supplied for it.
    /// </summary>
    [ModelProperty(PropertyAlias = "MxL")] public double? MaxL { get; set; }

    [ModelProperty(PropertyAlias = "MnL")] public double? MinL { get; set; }

    [ModelProperty(PropertyAlias = "MxA")] public double? MaxA { get; set; }

    [ModelProperty(PropertyAlias = "MnA")] public double? MinA { get; set; }

    [ModelProperty(PropertyAlias = "MxB")] public double? MaxB { get; set; }

    [ModelProperty(PropertyAlias = "MnB")] public double? MinB { get; set; }

    [ModelProperty(PropertyAlias = "Co")] public double? Contrast { get; set; }

    [ModelProperty(PropertyAlias = "dC")] public double? DeltaContrast { get; set; }

    [ModelProperty(PropertyAlias = "QuSe")]
    public bool QuickSearch { get; set; }

    [ModelProperty(PropertyAlias = "LaSe")]
    public bool OnlyLastSequence { get; set; }

    /// <summary>
    /// The only search-mode flag that starts true; the other three SearchColorBy flags start false.
    /// </summary>
    [ModelProperty(PropertyAlias = "SeSt")]
    public bool SearchColorByStandardSample { get; set; } = true;

    [ModelProperty(PropertyAlias = "SeTa")]
    public bool SearchColorByTargetSample { get; set; }

    [ModelProperty(PropertyAlias = "SePr")]
    public bool SearchColorByPredictedSample { get; set; }

    [ModelProperty(PropertyAlias = "SePh")]
    public bool SearchColorByPhysicalSample { get; set; }

    [ModelProperty(PropertyAlias = "MDA")]
    public DateTime? ModificationDateAfter { get; set; }

    [ModelProperty(PropertyAlias = "MDB")]
    public DateTime? ModificationDateBefore { get; set; }

    [ModelProperty(PropertyAlias = "CrDaAf")]
    public DateTime? CreationDateAfter { get; set; }

    [ModelProperty(PropertyAlias = "CrDaBe")]
    public DateTime? CreationDateBefore { get; set; }

    [ModelProperty(PropertyAlias = "RS")]
    public HashSet<Tuple<Guid, int>>? ResultSequences
    {
        get => resultSequences;
        set => resultSequences = value;
    }

    [ModelProperty(PropertyAlias = "CoSeOid")]
    public HashSet<Guid?>? ColorantSetOids
    {
        get => colorantSetOids;
        set => colorantSetOids = value;
    }

    /// <summary>
    /// Unlike the other collections here, this property carries no ModelProperty alias.
    /// </summary>
    public HashSet<string> ColibriUserIds
    {
        get => colibriUserIds;
        set => colibriUserIds = value;
    }

    public void AddResultType(int resultType)
    {
        // ??= creates an empty HashSet only when the field is null, so repeated calls append to
        // one set and Add ignores a code already present.
        resultTypes ??= [];
        resultTypes.Add(resultType);
    }

    public void AddRecipeTypes(int? recipeType)
    {
        recipeTypes ??= [];
        recipeTypes.Add(recipeType);
    }

    public void AddRecipeTypes(IEnumerable<int?> recipeTypesToAdd)
    {
        recipeTypes ??= [];
        // The set is created before UnionWith runs, so a null argument throws
        // ArgumentNullException but still leaves an empty set behind.
        recipeTypes.UnionWith(recipeTypesToAdd);
    }

    public void AddResultCodes(string resultCode)
    {
        resultCodes ??= [];
        resultCodes.Add(resultCode);
    }

    public void AddResultCodes(IEnumerable<string> resultCodesToAdd)
    {
        resultCodes ??= [];
        resultCodes.UnionWith(resultCodesToAdd);
    }

    public void AddPhysicalSamplePks(Guid physicalSampleOid)
    {
        physicalSamplePk ??= [];
        physicalSamplePk.Add(physicalSampleOid);
    }

    public void AddPhysicalSamplePks(IEnumerable<Guid> oids)
    {
        physicalSamplePk ??= [];
        physicalSamplePk.UnionWith(oids);
    }

    public void AddPredictedSamplePks(Guid predictedSampleOid)
    {
        predictedSamplePk ??= [];
        predictedSamplePk.Add(predictedSampleOid);
    }

    public void AddResultSequence(Guid resutOid, int sequence)
    {
        resultSequences ??= [];
        // Example: adding (g, 1) then (g, 1) leaves one element, while (g, 1) then (g, 2) leaves
        // two.
        resultSequences.Add(new Tuple<Guid, int>(resutOid, sequence));
    }

    public void AddPredictedSamplePks(IEnumerable<Guid> oids)
    {
        predictedSamplePk ??= [];
        predictedSamplePk.UnionWith(oids);
    }

    public void AddStandardSamplePks(Guid standardSampleOid)
    {
        standardSamplePk ??= [];
        standardSamplePk.Add(standardSampleOid);
    }

    public void AddStandardSamplePks(IEnumerable<Guid> oids)
    {
        standardSamplePk ??= [];
        standardSamplePk.UnionWith(oids);
    }

    public void AddColorantSetOids(IEnumerable<Guid?> oids)
    {
        colorantSetOids ??= [];
        colorantSetOids.UnionWith(oids);
    }

    public void AddColorantSetOids(Guid oid)
    {
        colorantSetOids ??= [];
        // The Guid converts implicitly to Guid?, so this overload only ever adds non-null members,
        // while the enumerable overload may add null.
        colorantSetOids.Add(oid);
    }

    public void AddColibriUserId(string userId)
    {
        // Wraps the id in a one-element array and delegates, so both paths share the lazy creation
        // in AddColibriUserIds.
        AddColibriUserIds([userId]);
    }

    public void AddColibriUserIds(string[] userIds)
    {
        colibriUserIds ??= [];
        // UnionWith skips ids already present; for example, {"u1"} plus ["u1", "u2"] gives {"u1",
        // "u2"}.
        colibriUserIds.UnionWith(userIds);
    }
}
