/*
 * Holds the criteria for an entity search. These are property-value maps for each entity kind,
 * sets of ids, statuses, recipe types and colorant sets, nullable numeric and date bounds,
 * single-entity oids, names, and boolean flags that choose what is searched and how. Every
 * collection starts null, and its Add method creates it on first use, so callers see either null
 * or a filled collection. Clear nulls the value criteria and SetAllSearchProperties writes one
 * value into every flag; they touch separate members, so a full reset needs both calls. The
 * IsDelta*Search methods report which colour-difference value is set.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Filter;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Members such as Names, PrimaryKeys, MaxResults, ForNavigation, WildcardSearch and
/// ExcludeCustomProperties are used here but declared in the inherited chain, so Clear and
/// SetAllSearchProperties also reset those inherited values.
/// </summary>
public class ExtendedSearchFilterSet : HasUserGroupFolderPkFilterSet, ILabFilterSet
{
    /// <summary>
    /// Each map is keyed by a string and holds a string value per key. Its Add methods use
    /// Dictionary.Add, so a repeated key throws ArgumentException instead of overwriting, and a
    /// null key throws ArgumentNullException.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrVa")]
    public Dictionary<string, string> StandardPropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "CaPrVa")]
    public Dictionary<string, string> CatalogPropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "SuPrVa")]
    public Dictionary<string, string> SubstratePropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "SaPrVa")]
    public Dictionary<string, string> SamplePropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "RePrVa")]
    public Dictionary<string, string> ResultPropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "JoPrVa")]
    public Dictionary<string, string> JobPropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "CqPrVa")]
    public Dictionary<string, string> ColorQualityPropertyTypeIdValues { get; set; }

    /// <summary>
    /// Its Add methods and Clear use this property under its singular name, unlike the other maps.
    /// </summary>
    [ModelProperty(PropertyAlias = "JmPrVa")]
    public Dictionary<string, string> JobMeasurementPropertyTypeIdValue { get; set; }

    [ModelProperty(PropertyAlias = "BrPrVa")]
    public Dictionary<string, string> BrandPropertyTypeIdValues { get; set; }

    [ModelProperty(PropertyAlias = "SkPrVa")]
    public Dictionary<string, string> SkuPropertyTypeIdValues { get; set; }

    /// <summary>
    /// Ids only grows through AddId, where a repeated id is ignored by the set; null is allowed as
    /// an element.
    /// </summary>
    [ModelProperty(PropertyAlias = "Id")]
    public HashSet<string> Ids { get; set; }

    /// <summary>
    /// The element type is nullable, so AddStatus(null) or a null entry in AddDefaultSampleStatus
    /// stores a null member, and repeated values collapse to one.
    /// </summary>
    [ModelProperty(PropertyAlias = "St")]
    public HashSet<SampleLifeCycleStatusEnum?> Status { get; set; }

    /// <summary>
    /// As with Status, null is a storable element and a repeated recipe type is kept once.
    /// </summary>
    [ModelProperty(PropertyAlias = "RecTy")]
    public HashSet<int?> RecipeTypes { get; set; }

    [ModelProperty(PropertyAlias = "L")]
    public double? L { get; set; }

    [ModelProperty(PropertyAlias = "a")]
    public double? a { get; set; }

    [ModelProperty(PropertyAlias = "b")]
    public double? b { get; set; }

    /// <summary>
    /// Zero counts as set for these three values, because the IsDelta*Search checks compare only
    /// with null.
    /// </summary>
    [ModelProperty(PropertyAlias = "dE")]
    public double? DeltaE { get; set; }

    [ModelProperty(PropertyAlias = "dE00")]
    public double? DeltaE00 { get; set; }

    [ModelProperty(PropertyAlias = "dECmc")]
    public double? DeltaECmc { get; set; }

    /// <summary>
    /// No code here keeps each Min at or below its Max; both are stored exactly as given, and
    /// either may stay null on its own.
    /// </summary>
    [ModelProperty(PropertyAlias = "MxL")]
    public double? MaxL { get; set; }

    [ModelProperty(PropertyAlias = "MnL")]
    public double? MinL { get; set; }

    [ModelProperty(PropertyAlias = "MxA")]
    public double? MaxA { get; set; }

    [ModelProperty(PropertyAlias = "MnA")]
    public double? MinA { get; set; }

    [ModelProperty(PropertyAlias = "MxB")]
    public double? MaxB { get; set; }

    [ModelProperty(PropertyAlias = "MnB")]
    public double? MinB { get; set; }

    [ModelProperty(PropertyAlias = "Co")]
    public double? Contrast { get; set; }

    [ModelProperty(PropertyAlias = "dC")]
    public double? DeltaContrast { get; set; }

    [ModelProperty(PropertyAlias = "SeSt")]
    public bool SearchStandards { get; set; }

    [ModelProperty(PropertyAlias = "SeCq")]
    public bool SearchColorQuality { get; set; }

    [ModelProperty(PropertyAlias = "SeCa")]
    public bool SearchCatalogs { get; set; }

    [ModelProperty(PropertyAlias = "SeSu")]
    public bool SearchSubstrates { get; set; }

    [ModelProperty(PropertyAlias = "SeBr")]
    public bool SearchBrands { get; set; }

    [ModelProperty(PropertyAlias = "SeSuBr")]
    public bool SearchSubBrands { get; set; }

    [ModelProperty(PropertyAlias = "SeSk")]
    public bool SearchSkus { get; set; }

    [ModelProperty(PropertyAlias = "SeRe")]
    public bool SearchRecipes { get; set; }

    [ModelProperty(PropertyAlias = "SeQc")]
    public bool SearchQcJobs { get; set; }

    [ModelProperty(PropertyAlias = "SeSa")]
    public bool SearchSample { get; set; }

    [ModelProperty(PropertyAlias = "SePr")]
    public bool SearchPrediction { get; set; }

    [ModelProperty(PropertyAlias = "QuSe")]
    public bool QuickSearch { get; set; }

    [ModelProperty(PropertyAlias = "SeReCoBySt")]
    public bool SearchRecipeColorByStandardSample { get; set; }

    [ModelProperty(PropertyAlias = "SeReCoByTa")]
    public bool SearchRecipeColorByTargetSample { get; set; }

    [ModelProperty(PropertyAlias = "SeReCoByPr")]
    public bool SearchRecipeColorByPredictedSample { get; set; }

    [ModelProperty(PropertyAlias = "SeReCoByPh")]
    public bool SearchRecipeColorByPhysicalSample { get; set; }

    [ModelProperty(PropertyAlias = "SeQcCoBySt")]
    public bool SearchQcJobColorByStandardSample { get; set; }

    [ModelProperty(PropertyAlias = "SeQcCoByPh")]
    public bool SearchQcJobColorByPhysicalSample { get; set; }

    /// <summary>
    /// The After and Before bounds are independent nullable values, and nothing here checks that
    /// After precedes Before.
    /// </summary>
    [ModelProperty(PropertyAlias = "MDA")]
    public DateTime? ModificationDateAfter { get; set; }

    [ModelProperty(PropertyAlias = "MDB")]
    public DateTime? ModificationDateBefore { get; set; }

    [ModelProperty(PropertyAlias = "CrDaAf")]
    public DateTime? CreationDateAfter { get; set; }

    [ModelProperty(PropertyAlias = "CrDaBe")]
    public DateTime? CreationDateBefore { get; set; }

    [ModelProperty(PropertyAlias = "SeStInFo")]
    public bool SearchStandardInFolder { get; set; }

    [ModelProperty(PropertyAlias = "SeSuInFo")]
    public bool SearchSubstratesInFolder { get; set; }

    [ModelProperty(PropertyAlias = "SeStInQc")]
    public bool SearchStandardInQcJob { get; set; }

    [ModelProperty(PropertyAlias = "SeStInRe")]
    public bool SearchStandardInRecipe { get; set; }

    [ModelProperty(PropertyAlias = "SeCaInFo")]
    public bool SearchCatalogInFolder { get; set; }

    [ModelProperty(PropertyAlias = "SeCaInQc")]
    public bool SearchCatalogInQcJob { get; set; }

    [ModelProperty(PropertyAlias = "SeCaInRe")]
    public bool SearchCatalogInRecipe { get; set; }

    [ModelProperty(PropertyAlias = "SeSaInQc")]
    public bool SearchSampleInQcJob { get; set; }

    [ModelProperty(PropertyAlias = "SeSaInRe")]
    public bool SearchSampleInRecipe { get; set; }

    [ModelProperty(PropertyAlias = "FiInFoPa")]
    public bool FillInFolderPaths { get; set; }

    /// <summary>
    /// A HashSet of nullable Guids, so one null entry may be held and a repeated oid is stored
    /// once.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoSeOid")]
    public HashSet<Guid?> ColorantSetOids { get; set; }

    /// <summary>
    /// These single oids are plain nullable values with no Add method; Clear nulls them along with
    /// the collections.
    /// </summary>
    [ModelProperty(PropertyAlias = "SuOi")]
    public Guid? SubstrateOid { get; set; }

    [ModelProperty(PropertyAlias = "BrNa")]
    public string BrandName { get; set; }

    [ModelProperty(PropertyAlias = "StNa")]
    public string StandardName { get; set; }

    [ModelProperty(PropertyAlias = "StId")]
    public string StandardId { get; set; }

    [ModelProperty(PropertyAlias = "InMaSt")]
    public bool IncludeMasterStandard { get; set; }

    [ModelProperty(PropertyAlias = "InDeSt")]
    public bool IncludeDependentStandard { get; set; }

    [ModelProperty(PropertyAlias = "GrSt")]
    public bool GroupStandards { get; set; }

    [ModelProperty(PropertyAlias = "SkOi")]
    public Guid? SkuOid { get; set; }

    [ModelProperty(PropertyAlias = "BrOi")]
    public Guid? BrandOid { get; set; }

    [ModelProperty(PropertyAlias = "SuBrOi")]
    public Guid? SubBrandOid { get; set; }

    [ModelProperty(PropertyAlias = "GrOi")]
    public Guid? GroupOid { get; set; }

    /// <summary>
    /// These two nullable enums are reset by Clear, and leaving one null means no value was chosen.
    /// </summary>
    [ModelProperty(PropertyAlias = "BrSt")]
    public BrandLifeCycleStatusEnum? BrandStatus { get; set; }

    [ModelProperty(PropertyAlias = "JoSt")]
    public JobStatusTypeEnum? ColorQualityJobStatus { get; set; }

    [ModelProperty(PropertyAlias = "ExSaInRe")]
    public bool ExcludeSamplesInResults { get; set; }

    /// <summary>
    /// For example, DeltaE00 = 0.0 returns true and DeltaE00 = null returns false, so a zero
    /// tolerance still counts as a search by this value.
    /// </summary>
    public bool IsDeltaE00Search()
    {
        return DeltaE00 != null;
    }

    public bool IsDeltaESearch()
    {
        return DeltaE != null;
    }

    public bool IsDeltaECmcSearch()
    {
        return DeltaECmc != null;
    }

    /// <summary>
    /// Every member set here is a collection, nullable value or string, and each ends null; the
    /// boolean flags and any member not listed keep their values. Calling an Add method afterwards
    /// creates a fresh collection.
    /// </summary>
    public void Clear()
    {
        // Names and PrimaryKeys are inherited, so clearing them here also drops the inherited name
        // and key criteria.
        Names = null;
        Ids = null;
        PrimaryKeys = null;
        StandardPropertyTypeIdValues = null;
        CatalogPropertyTypeIdValues = null;
        SamplePropertyTypeIdValues = null;
        ResultPropertyTypeIdValues = null;
        JobPropertyTypeIdValues = null;
        ColorQualityPropertyTypeIdValues = null;
        JobMeasurementPropertyTypeIdValue = null;
        SubstratePropertyTypeIdValues = null;
        BrandPropertyTypeIdValues = null;
        SkuPropertyTypeIdValues = null;
        Status = null;
        RecipeTypes = null;
        ModificationDateBefore = null;
        ModificationDateAfter = null;
        CreationDateBefore = null;
        CreationDateAfter = null;
        L = null;
        a = null;
        b = null;
        DeltaE = null;
        DeltaE00 = null;
        DeltaECmc = null;
        MinL = null;
        MaxL = null;
        MinA = null;
        MaxA = null;
        MinB = null;
        MaxB = null;
        Contrast = null;
        DeltaContrast = null;
        ColorantSetOids = null;
        // MaxResults is inherited and becomes null, which removes the stored batch limit.
        MaxResults = null;
        SubstrateOid = null;
        BrandOid = null;
        SubBrandOid = null;

        // The name and id strings become null, not empty, so a check against null tells that no
        // value is set.
        BrandName = null;
        StandardName = null;
        StandardId = null;
        SkuOid = null;
        GroupOid = null;
        BrandStatus = null;
        ColorQualityJobStatus = null;
    }

    /// <summary>
    /// Writes the same value w into every boolean flag this class declares and into five inherited
    /// ones. With w = true this also turns on ExcludeSamplesInResults, ExcludeCustomProperties,
    /// ExcludePrivateCustomProperties and both navigation modes, so a caller who wants only the
    /// search flags must set those back afterwards.
    /// </summary>
    public void SetAllSearchProperties(bool w)
    {
        QuickSearch = w;
        ForNavigation = w;
        ForNavigationAndExcludeChildFolders = w;
        WildcardSearch = w;
        SearchStandards = w;
        SearchCatalogs = w;
        SearchSubstrates = w;
        SearchBrands = w;
        SearchSubBrands = w;
        SearchSkus = w;
        SearchRecipes = w;
        SearchColorQuality = w;
        SearchQcJobs = w;
        SearchSample = w;
        SearchPrediction = w;
        SearchRecipeColorByStandardSample = w;
        SearchRecipeColorByTargetSample = w;
        SearchRecipeColorByPredictedSample = w;
        SearchRecipeColorByPhysicalSample = w;
        SearchQcJobColorByStandardSample = w;
        SearchQcJobColorByPhysicalSample = w;
        SearchStandardInFolder = w;
        SearchStandardInQcJob = w;
        SearchStandardInRecipe = w;
        SearchCatalogInFolder = w;
        SearchCatalogInQcJob = w;
        SearchCatalogInRecipe = w;
        SearchSubstratesInFolder = w;
        SearchSampleInQcJob = w;
        SearchSampleInRecipe = w;
        // ExcludeSamplesInResults sits among the search flags, so it follows w even though it
        // limits results rather than widening the search.
        ExcludeSamplesInResults = w;
        FillInFolderPaths = w;
        ExcludeCustomProperties = w;
        ExcludePrivateCustomProperties = w;
        IncludeMasterStandard = w;
        IncludeDependentStandard = w;
        GroupStandards = w;
    }

    /// <summary>
    /// Creates the map on first use, then adds one pair. A key already present throws, and the map
    /// then stays in place, still empty on a first call.
    /// </summary>
    public void AddStandardPropertyTypeIdValue(string key, string value)
    {
        if (StandardPropertyTypeIdValues == null)
        {
            StandardPropertyTypeIdValues = [];
        }

        StandardPropertyTypeIdValues.Add(key, value);
    }

    /// <summary>
    /// Copies each entry of the given map in turn. A null argument throws when the loop starts,
    /// after StandardPropertyTypeIdValues has already been created.
    /// </summary>
    public void AddStandardPropertyTypeIdValue(Dictionary<string, string> standardPropertyTypeIdValuesDict)
    {
        if (StandardPropertyTypeIdValues == null)
        {
            StandardPropertyTypeIdValues = [];
        }

        foreach (var d in standardPropertyTypeIdValuesDict)
        {
            // A clash partway through throws, but the entries copied before it stay. For example,
            // with "7" already present, passing {"8","7"} may leave "8" added before "7" throws,
            // since Dictionary enumeration order is not guaranteed.
            StandardPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    public void AddCatalogPropertyTypeIdValue(string key, string value)
    {
        if (CatalogPropertyTypeIdValues == null)
        {
            CatalogPropertyTypeIdValues = [];
        }

        CatalogPropertyTypeIdValues.Add(key, value);
    }

    public void AddCatalogPropertyTypeIdValue(Dictionary<string, string> catalogPropertyTypeIdValuesDict)
    {
        if (CatalogPropertyTypeIdValues == null)
        {
            CatalogPropertyTypeIdValues = [];
        }
        foreach (var d in catalogPropertyTypeIdValuesDict)
        {
            CatalogPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    /// <summary>
    /// Substrate values can be added only as a whole map; there is no single key-value overload.
    /// The same rules apply: created on first use, throws on a duplicate key, and keeps a partial
    /// copy.
    /// </summary>
    public void AddSubstratePropertyTypeIdValue(Dictionary<string, string> substratePropertyTypeIdValuesDict)
    {
        if (SubstratePropertyTypeIdValues == null)
        {
            SubstratePropertyTypeIdValues = [];
        }
        foreach (var d in substratePropertyTypeIdValuesDict)
        {
            SubstratePropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    public void AddSamplePropertyTypeIdValue(string key, string value)
    {
        if (SamplePropertyTypeIdValues == null)
        {
            SamplePropertyTypeIdValues = [];
        }

        SamplePropertyTypeIdValues.Add(key, value);
    }

    public void AddSamplePropertyTypeIdValue(Dictionary<string, string> samplePropertyTypeIdValuesDict)
    {
        if (SamplePropertyTypeIdValues == null)
        {
            SamplePropertyTypeIdValues = [];
        }

        foreach (var d in samplePropertyTypeIdValuesDict)
        {
            SamplePropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    public void AddResultPropertyTypeIdValue(string key, string value)
    {
        if (ResultPropertyTypeIdValues == null)
        {
            ResultPropertyTypeIdValues = [];
        }

        ResultPropertyTypeIdValues.Add(key, value);
    }

    public void AddResultPropertyTypeIdValue(Dictionary<string, string> resultPropertyTypeIdValuesDict)
    {
        if (ResultPropertyTypeIdValues == null)
        {
            ResultPropertyTypeIdValues = [];
        }

        foreach (var d in resultPropertyTypeIdValuesDict)
        {
            ResultPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    public void AddJobPropertyTypeIdValue(string key, string value)
    {
        if (JobPropertyTypeIdValues == null)
        {
            JobPropertyTypeIdValues = [];
        }

        JobPropertyTypeIdValues.Add(key, value);
    }

    public void AddJobPropertyTypeIdValue(Dictionary<string, string> jobPropertyTypeIdValuesDict)
    {
        if (JobPropertyTypeIdValues == null)
        {
            JobPropertyTypeIdValues = [];
        }

        foreach (var d in jobPropertyTypeIdValuesDict)
        {
            JobPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    public void AddColorQualityPropertyTypeIdValue(string key, string value)
    {
        if (ColorQualityPropertyTypeIdValues == null)
        {
            ColorQualityPropertyTypeIdValues = [];
        }

        ColorQualityPropertyTypeIdValues.Add(key, value);
    }

    public void AddColorQualityPropertyTypeIdValue(Dictionary<string, string> colorQualityPropertyTypeIdValuesDict)
    {
        if (ColorQualityPropertyTypeIdValues == null)
        {
            ColorQualityPropertyTypeIdValues = [];
        }

        foreach (var d in colorQualityPropertyTypeIdValuesDict)
        {
            ColorQualityPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    public void AddJobMeasurementPropertyTypeIdValue(string key, string value)
    {
        if (JobMeasurementPropertyTypeIdValue == null)
        {
            JobMeasurementPropertyTypeIdValue = [];
        }

        JobMeasurementPropertyTypeIdValue.Add(key, value);
    }

    public void AddJobMeasurementPropertyTypeIdValue(Dictionary<string, string> jobMeasurementPropertyTypeIdValuesDict)
    {
        if (JobMeasurementPropertyTypeIdValue == null)
        {
            JobMeasurementPropertyTypeIdValue = [];
        }

        foreach (var d in jobMeasurementPropertyTypeIdValuesDict)
        {
            JobMeasurementPropertyTypeIdValue.Add(d.Key, d.Value);
        }
    }

    /// <summary>
    /// Wraps the pair in a one-entry map and hands it to the map overload, so a single add and a
    /// bulk add share one path and one duplicate-key rule.
    /// </summary>
    public void AddBrandPropertyTypeIdValue(string key, string value)
    {
        AddBrandPropertyTypeIdValue(new Dictionary<string, string> { { key, value } });
    }

    public void AddBrandPropertyTypeIdValue(Dictionary<string, string> brandPropertyTypeIdValuesDict)
    {
        if (BrandPropertyTypeIdValues == null)
        {
            BrandPropertyTypeIdValues = new Dictionary<string, string>();
        }
        foreach (var d in brandPropertyTypeIdValuesDict)
        {
            BrandPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    /// <summary>
    /// Builds a one-entry map just like the brand overload and delegates to the map overload below.
    /// </summary>
    public void AddSkuPropertyTypeIdValue(string key, string value)
    {
        AddSkuPropertyTypeIdValue(new Dictionary<string, string> { { key, value } });
    }

    public void AddSkuPropertyTypeIdValue(
        Dictionary<string, string> skuPropertyTypeIdValuesDict
    )
    {
        if (SkuPropertyTypeIdValues == null)
        {
            SkuPropertyTypeIdValues = [];
        }
        foreach (var d in skuPropertyTypeIdValuesDict)
        {
            SkuPropertyTypeIdValues.Add(d.Key, d.Value);
        }
    }

    /// <summary>
    /// Unlike the dictionary adds, adding an id that is already present does nothing and does not
    /// throw.
    /// </summary>
    public void AddId(string id)
    {
        if (Ids == null)
        {
            Ids = new HashSet<string>();
        }

        // HashSet.Add returns false for a repeated id, and that result is discarded.
        Ids.Add(id);
    }

    /// <summary>
    /// Creates the set on first use. A repeated or null status is absorbed by the set's rules
    /// rather than rejected.
    /// </summary>
    public void AddStatus(SampleLifeCycleStatusEnum? statusId)
    {
        if (Status == null)
        {
            Status = [];
        }

        Status.Add(statusId);
    }

    public void AddRecipeType(int? recipeType)
    {
        if (RecipeTypes == null)
        {
            RecipeTypes = [];
        }

        RecipeTypes.Add(recipeType);
    }

    /// <summary>
    /// Follows the same lazy-create-then-add pattern as AddStatus, where a repeated oid is ignored.
    /// </summary>
    public void AddColorantSetOid(Guid? colorantSetOid)
    {
        if (ColorantSetOids == null)
        {
            ColorantSetOids = [];
        }

        ColorantSetOids.Add(colorantSetOid);
    }

    /// <summary>
    /// Adds each status from SampleLifeCycleStatus.AllDefaultStatuesValueWhenNotDefined to Status
    /// through AddStatus. Statuses already present stay, and repeats collapse.
    /// </summary>
    public void AddDefaultSampleStatus()
    {
        foreach (SampleLifeCycleStatus e in SampleLifeCycleStatus.AllDefaultStatuesValueWhenNotDefined)
        {
            // The null-conditional makes a null list entry add a null status instead of throwing.
            AddStatus(e?.StatusEnum);
        }
    }
}
