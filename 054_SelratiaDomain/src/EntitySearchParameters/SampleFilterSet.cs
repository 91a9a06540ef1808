/*
 * Holds the criteria for sample searches: id strings, type codes, life-cycle states, substrate,
 * ingredient and fulltone keys, and illuminant and observer names. It also holds geometry and
 * specular codes, exclusion flags, colour-value bounds and date ranges. Each set is null until its
 * first Add call or assignment, then grows by Add or UnionWith, so duplicates collapse.
 * AddSpecularGeometryTypes is the only method that fills two sets at once: it derives a geometry
 * code from every argument and a specular code from two specific types.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Collections.Generic;
using Constants;
using Spectrometer.Abstractions.Constants;
using Abstractions;
using Interfaces.Filter;

public class SampleFilterSet : HasUserGroupFolderPkFilterSet, ILabFilterSet
{
    private HashSet<string>? sampleIds;
    private HashSet<int>? sampleTypes;
    /// <summary>
    /// Members are nullable enum values, so null can be stored as a state of its own.
    /// </summary>
    private HashSet<SampleLifeCycleStatusEnum?>? status;

    private HashSet<Guid>? substratePk;
    private HashSet<Guid>? ingredientPks;
    private HashSet<Guid>? fulltonePks;

    public SampleFilterSet()
    {
    }

    public SampleFilterSet(Guid id) : base(id)
    {
    }

    /// <summary>
    /// The oids go to the base constructor; none of this class's own sets are filled here.
    /// </summary>
    public SampleFilterSet(IEnumerable<Guid> sampleOids) : base(sampleOids)
    {
    }

    [ModelProperty(PropertyAlias = "SaCo")]
    public HashSet<string>? SampleIds
    {
        get => sampleIds;
        set => sampleIds = value;
    }

    [ModelProperty(PropertyAlias = "SaTy")]
    public HashSet<int>? SampleTypes
    {
        get => sampleTypes;
        set => sampleTypes = value;
    }

    [ModelProperty(PropertyAlias = "St")]
    public HashSet<SampleLifeCycleStatusEnum?>? Status
    {
        get => status;
        set => status = value;
    }

    [ModelProperty(PropertyAlias = "SuPk")]
    public HashSet<Guid>? SubstratePk
    {
        get => substratePk;
        set => substratePk = value;
    }

    [ModelProperty(PropertyAlias = "InPk")]
    public HashSet<Guid>? IngredientPks
    {
        get => ingredientPks;
        set => ingredientPks = value;
    }

    [ModelProperty(PropertyAlias = "FuPk")]
    public HashSet<Guid>? FulltonePks
    {
        get => fulltonePks;
        set => fulltonePks = value;
    }


    [ModelProperty(PropertyAlias = "ExWh")] public bool ExcludeWhitebase { get; set; }

    [ModelProperty(PropertyAlias = "ExSu")] public bool ExcludeSubstrate { get; set; }

    [ModelProperty(PropertyAlias = "ExBr")] public bool ExcludeBreakdowns { get; set; }

    [ModelProperty(PropertyAlias = "BdFoNa")]
    public bool IncludeBreakDownForNavigation { get; set; }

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

    [ModelProperty(PropertyAlias = "MDA")]
    public DateTime? ModificationDateAfter { get; set; }

    [ModelProperty(PropertyAlias = "MDB")]
    public DateTime? ModificationDateBefore { get; set; }

    [ModelProperty(PropertyAlias = "CrDaAf")]
    public DateTime? CreationDateAfter { get; set; }

    [ModelProperty(PropertyAlias = "CrDaBe")]
    public DateTime? CreationDateBefore { get; set; }

    /// <summary>
    /// Starts false like the other flags in this class.
    /// </summary>
    [ModelProperty(PropertyAlias = "ExSaInRe")]
    public bool ExcludeSamplesInResults { get; set; }

    /// <summary>
    /// Kept apart from SampleIds under its own alias and backed by sampleId; none of the Add
    /// methods in this class write to it.
    /// </summary>
    [ModelProperty(PropertyAlias = "SaId")]
    public HashSet<string>? SampleId
    {
        get => sampleId;
        set => sampleId = value;
    }

    [ModelProperty(PropertyAlias = "Il")] public HashSet<string>? Illuminants { get => illuminants; set => illuminants = value; }

    [ModelProperty(PropertyAlias = "Ob")] public HashSet<string>? Observers { get => observers; set => observers = value; }
    private HashSet<string>? sampleId;
    private HashSet<string>? illuminants;
    private HashSet<string>? observers;

    public void AddSampleIds(string aSampleId)
    {
        sampleIds ??= [];
        sampleIds.Add(aSampleId);
    }

    public void AddSampleIds(IEnumerable<string> sampleIdsToAdd)
    {
        sampleIds ??= [];
        sampleIds.UnionWith(sampleIdsToAdd);
    }

    public void AddSampleType(SAMPLE_TYPE sampleType)
    {
        sampleTypes ??= [];
        // The enum is stored as its int value, which matches the int element type of SampleTypes.
        sampleTypes.Add((int)sampleType);
    }

    public void AddStatus(SampleLifeCycleStatusEnum? code)
    {
        status ??= [];
        // Adding the same status twice keeps one entry, and null counts as a value.
        status.Add(code);
    }

    public void AddStatus(IEnumerable<SampleLifeCycleStatusEnum?> statusCodes)
    {
        status ??= [];
        // The set is created before UnionWith runs, so a null argument throws
        // ArgumentNullException but still leaves an empty set.
        status.UnionWith(statusCodes);
    }

    public void AddSubstratePks(Guid oid)
    {
        substratePk ??= [];
        substratePk.Add(oid);
    }

    public void AddSubstratePks(IEnumerable<Guid> oids)
    {
        substratePk ??= [];
        substratePk.UnionWith(oids);
    }

    public void AddFulltonePks(Guid oid)
    {
        fulltonePks ??= [];
        fulltonePks.Add(oid);
    }

    public void AddFulltonePks(IEnumerable<Guid> oids)
    {
        fulltonePks ??= [];
        fulltonePks.UnionWith(oids);
    }

    public void AddIngredientPk(Guid pk)
    {
        // Delegates with a one-element array so the set is created in only one place.
        AddIngredientPks(new[] { pk });
    }

    public void AddIngredientPks(IEnumerable<Guid> newPks)
    {
        ingredientPks ??= [];
        ingredientPks.UnionWith(newPks);
    }

    public void AddSpecularGeometryTypes(params SpecularGeometryType[] specularGeometryTypes)
    {
        // An empty argument list skips the loop entirely, so neither set is created and both can
        // remain null.
        foreach (var specularGeometryType in specularGeometryTypes)
        {
            this.geometryTypes ??= new();
            // Every argument contributes a geometry code; two arguments that share a code yield a
            // single entry.
            this.geometryTypes.Add(specularGeometryType.GetGeometryType().Code);
            // Only D8Sci and D8Sce add a specular code. For example, passing D8Sci plus one other
            // type adds two geometry codes (one if they share a code) but only one specular code.
            if (specularGeometryType == SpecularGeometryType.D8Sci
                || specularGeometryType == SpecularGeometryType.D8Sce)
            {
                this.specularTypes ??= new();
                this.specularTypes.Add(specularGeometryType.GetSpecularType().SpecularTypeCode);
            }
        }
    }

    /// <summary>
    /// Filled by AddSpecularGeometryTypes or replaced wholesale through the setter.
    /// </summary>
    [ModelProperty(PropertyAlias = "GeTy")] public HashSet<string>? GeometryTypes { get => geometryTypes; set => geometryTypes = value; }
    [ModelProperty(PropertyAlias = "SpTy")] public HashSet<string>? SpecularTypes { get => specularTypes; set => specularTypes = value; }

    private HashSet<string>? geometryTypes;
    private HashSet<string>? specularTypes;
}
