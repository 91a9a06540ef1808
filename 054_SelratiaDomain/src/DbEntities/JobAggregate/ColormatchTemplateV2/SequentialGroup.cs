using System.Text.Json.Serialization;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

/// <summary>
/// One step of a colour-matching search: its limits, weightings, sort mode, allowed and excluded
/// items, result folders and linked parallel templates. Oid fields are kept beside their navigation
/// objects so either can be persisted.
/// </summary>
public class SequentialGroup : ModelBase, ICloneableEntity, ICloneableDetailEntity, IWeighting, ISequentialGroupInfo, IFiltering
{
    private string name;
    private int groupOrder;

    private double? deltaELimit;
    private double? contrastLower;
    private double? contrastUpper;
    private bool? isContrastEnabled;
    private double? metamerism1Limit;
    private double? metamerism2Limit;
    private double? costLimit;
    private ExcludeList excludeList = new ExcludeList();
    private List<SearchProperty> searchProperties;
    private string searchPropertiesBlob;
    private List<ProductTemplateSearchProperty> searchPropertiesForUi;

    private double? deltaEWeighting;
    private double? metamerismWeighting;
    private double? contrastWeighting;
    private double? costWeighting;
    private SORT_WEIGHT_MODE? sortWeightMode;
    private SortWeightMode sortWeightModeObject;
    private bool isCollapsed;
    private bool useOnlyWhiteList;
    private string blackList;
    private string whiteList;
    private ColibriCollection parallelTemplateCollection;
    private Guid? parallelTemplateCollectionOid;
    private ProductTemplate productTemplate;
    private Guid? productTemplateOid;
    private SequentialGroupTypeEnum? sequentialGroupTypeEnum;
    private Guid? folderOid;
    private ColibriCollection folderCollection;
    private Guid? folderCollectionOid;
    private double? deltaECandidateRange;

    /// <summary>
    /// Returns or sets the descriptive name of the sequential group
    /// </summary>
    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    /// <summary>
    /// Returns or sets the order in which the groups are executed.
    /// </summary>
    [ModelProperty(PropertyAlias = "GrOr")]
    public int GroupOrder
    {
        get => groupOrder;
        set => SetValuePersistent(ref groupOrder, value);
    }

    /// <summary>
    /// Returns or sets the limitation of Delta E for the new template.
    /// </summary>
    [DefaultValue(20)]
    [ModelProperty(PropertyAlias = "DeELi")]
    public double? DeltaELimit
    {
        get => deltaELimit;
        set => SetValuePersistent(ref deltaELimit, value);
    }

    /// <summary>
    /// Returns or sets the lower limit for the CIE contrast index.
    /// </summary>
    [DefaultValue(0.0)]
    [ModelProperty(PropertyAlias = "CoLo")]
    public double? ContrastLower
    {
        get => contrastLower;
        set => SetValuePersistent(ref contrastLower, value);
    }

    /// <summary>
    /// Returns or sets the upper limit for the CIE contrast index.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoUp")]
    public double? ContrastUpper
    {
        get => contrastUpper;
        set => SetValuePersistent(ref contrastUpper, value);
    }

    /// <summary>
    /// Returns whether the contrast limitation is enabled or not.
    /// </summary>
    public bool GetIsContrastEnabled()
    {
        return IsContrastEnabled ?? false;
    }

    /// <summary>
    /// Returns or sets whether the contrast limitation is enabled or not.
    /// </summary>
    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "IsCoEn")]
    public bool? IsContrastEnabled
    {
        get => isContrastEnabled;
        set => SetValuePersistent(ref isContrastEnabled, value);
    }

    /// <summary>
    /// Returns or sets the limitation of metamerism index #1 for the new template.
    /// </summary>
    [ModelProperty(PropertyAlias = "Me1Li")]
    public double? Metamerism1Limit
    {
        get => metamerism1Limit;
        set => SetValuePersistent(ref metamerism1Limit, value);
    }

    /// <summary>
    /// Returns or sets the limitation of metamerism index #2 for the new template.
    /// </summary>
    [ModelProperty(PropertyAlias = "Me2Li")]
    public double? Metamerism2Limit
    {
        get => metamerism2Limit;
        set => SetValuePersistent(ref metamerism2Limit, value);
    }

    /// <summary>
    /// Returns or sets the limitation of cost for the new template.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoLi")]
    public double? CostLimit
    {
        get => costLimit;
        set => SetValuePersistent(ref costLimit, value);
    }

    [DeblobbedEntity(PropertyAlias = "SePr")]
    public List<SearchProperty> SearchProperties
    {
        // Never returns null: the first read creates and keeps an empty list, so callers may add
        // to it directly.
        get => searchProperties ?? (searchProperties = new List<SearchProperty>());
        // Uses SetValue rather than SetValuePersistent, unlike the scalar properties; the
        // persisted form of these properties is the SearchPropertiesBlob string.
        set => this.SetValue(ref searchProperties, value);
    }

    /// <summary>
    /// The sources for the SearchProperties which are not mapped to the database
    /// </summary>
    [BlobbedEntity(PropertyAlias = "SePrBl")]
    public string SearchPropertiesBlob
    {
        get => searchPropertiesBlob;
        set => SetValuePersistent(ref searchPropertiesBlob, value);
    }

    /// <summary>
    /// Transient and set through SetValue, so this list is held only for display and editing and is
    /// not stored with the group.
    /// </summary>
    [Transient(PropertyAlias = "SePrUi")]
    public List<ProductTemplateSearchProperty> SearchPropertiesForUi
    {
        get => searchPropertiesForUi;
        set => this.SetValue(ref searchPropertiesForUi, value);
    }


    /// <summary>
    /// Gets or sets the weighting factor applied to the delta E calculation for color difference evaluation.
    /// </summary>
    [ModelProperty(PropertyAlias = "DeEWe")]
    public double? DeltaEWeighting
    {
        get => deltaEWeighting;
        set => SetValuePersistent(ref deltaEWeighting, value);
    }

    /// <summary>
    /// Gets or sets the weighting factor applied to the metamerism(Mi) calculation for color difference evaluation.
    /// </summary>
    [ModelProperty(PropertyAlias = "MeWe")]
    public double? MetamerismWeighting
    {
        get => metamerismWeighting;
        set => SetValuePersistent(ref metamerismWeighting, value);
    }

    /// <summary>
    /// Gets or sets the weighting factor applied to contrast (CI) calculations when evaluating template candidates.
    /// </summary>
    [ModelProperty(PropertyAlias = "ConWei")]
    public double? ContrastWeighting
    {
        get => contrastWeighting;
        set => SetValuePersistent(ref contrastWeighting, value);
    }

    /// <summary>
    /// Gets or sets the weighting factor applied to the cost calculation for candidate evaluation.
    /// </summary>
    [ModelProperty(PropertyAlias = "CosWei")]
    public double? CostWeighting
    {
        get => costWeighting;
        set => SetValuePersistent(ref costWeighting, value);
    }

    /// <summary>
    /// Gets or sets the sort weight mode used for ranking formulation results in the combinatorial engine.
    /// </summary>
    [ModelProperty(PropertyAlias = "SoWeMo")]
    public SORT_WEIGHT_MODE? SortWeightMode
    {
        get => sortWeightMode;
        set => SetValuePersistent(ref sortWeightMode, value);
    }


    [Transient(PropertyAlias = "SoWeMoOb")]
    public SortWeightMode SortWeightModeObject
    {
        // Always derived from the persisted SortWeightMode enum; the value passed to the setter is
        // kept in the field but never returned by this getter.
        get => Selratia.Domain.Constants.SortWeightMode.FromEnum(SortWeightMode);
        set => this.SetValue(ref sortWeightModeObject, value);
    }

    /// <summary>
    /// Marked Transient yet written with SetValuePersistent.
    /// </summary>
    [DefaultValue(false)]
    [Transient(PropertyAlias = "IsCo")]
    public bool IsCollapsed
    {
        get => isCollapsed;
        set => SetValuePersistent(ref isCollapsed, value);
    }

    /// <summary>
    /// Returns or sets whether only the whitelist shall be considered or not.
    /// </summary>
    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "UsOnWhLi")]
    public bool UseOnlyWhiteList
    {
        get => useOnlyWhiteList;
        set => SetValuePersistent(ref useOnlyWhiteList, value);
    }

    [DeblobbedEntity(PropertyAlias = "ExLiOi")]
    public ExcludeList ExcludeList
    {
        // Never returns null: a null assigned through the setter is replaced by a fresh empty
        // ExcludeList on the next read.
        get => excludeList ?? (excludeList = new ExcludeList());
        set => this.SetValue(ref excludeList, value);
    }

    /// <summary>
    /// Returns or sets the oid values of the problematic elements comprising CMF source, CMF observer (degree), illuminant type and illuminant condition purged with certain character between them in case of single wavelengths, actual colorants and color measurement devices.
    /// <para> These element will be excluded from the sequential group (even if a parallel link exists).</para>
    /// <para> It is advisable to select a module product template and module process fluid type first as these types of templates might use additional mapping elements like svm sets or overprint ink limitation sets.</para>
    /// </summary>
    [BlobbedEntity(PropertyAlias = "BlLi")]
    public string BlackList
    {
        // Never returns null: a null value is turned into an empty string on read and kept.
        get => blackList ?? (blackList = "");
        set => SetValuePersistent(ref blackList, value);
    }

    /// <summary>
    /// Returns or sets the oid values of the elements comprising CMF source, CMF observer (degree), illuminant type and illuminant condition purged with certain character between them in case of single wavelengths, actual colorants and color measurement devices to be processed by the combinatorics engine for the actual sequential group (explicitly whitelisted).
    /// <para> These element will be included into the sequential group and can get the priority “preferred”.</para>
    /// <para> It is advisable to select a module product template and module process fluid type first as these types of templates might use additional mapping elements like svm sets or overprint ink limitation sets.</para>
    /// </summary>
    [BlobbedEntity(PropertyAlias = "WhLi")]
    public string WhiteList
    {
        // Never returns null: a null value is turned into an empty string on read and kept.
        get => whiteList ?? (whiteList = "");
        set => SetValuePersistent(ref whiteList, value);
    }

    /// <summary>
    /// Returns or sets a collection of templates which requires ink limitation parameter values to be the same as those in the current formulation result.
    /// </summary>
    [ModelProperty(PropertyAlias = "PaTeCo")]
    public ColibriCollection ParallelTemplateCollection
    {
        get => parallelTemplateCollection;
        set => this.SetValue(ref parallelTemplateCollection, value);
    }

    /// <summary>
    /// Returns or sets the unique identifier of the ColibriCollection that contains parallel templates which require ink limitation parameter values to match those in the current formulation result.
    /// </summary>
    [ModelProperty(PropertyAlias = "PaTeCoOi")]
    public Guid? ParallelTemplateCollectionOid
    {
        get => parallelTemplateCollectionOid;
        set => SetValuePersistent(ref parallelTemplateCollectionOid, value);
    }

    /// <summary>
    /// Returns or sets the reference of a ProductTemplate entity linking to this.
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "PrTe")]
    public virtual ProductTemplate ProductTemplate
    {
        get => productTemplate;
        set => this.SetValue(ref productTemplate, value);
    }

    /// <summary>
    /// Keeps the navigation property and its Oid in step. A null argument clears the navigation but
    /// leaves the previous ProductTemplateOid untouched.
    /// </summary>
    public void SetProductTemplate(ProductTemplate newProductTemplate)
    {
        ProductTemplate = newProductTemplate;
        if (newProductTemplate != null) ProductTemplateOid = newProductTemplate.Oid;
    }

    /// <summary>
    /// Returns or sets the unique identifier of the linked ProductTemplate.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrTeOi")]
    [DataMember(Order = 48)]
    public Guid? ProductTemplateOid
    {
        get => productTemplateOid;
        set => SetValuePersistent(ref productTemplateOid, value);
    }

    /// <summary>
    /// Code should read and write through SequentialGroupType; this raw enum remains the persisted
    /// value behind it.
    /// </summary>
    [Obsolete("Please use SequentialGroupType instead! (The property itself is not obsolete, but it I need the obsolete as warning!)")]
    [ModelProperty(PropertyAlias = "SeGrTyEn")]
    public SequentialGroupTypeEnum? SequentialGroupTypeEnum
    {
        get => sequentialGroupTypeEnum;
        set => SetValuePersistent(ref sequentialGroupTypeEnum, value);
    }

    [Transient(PropertyAlias = "SeGrTy")]
    public SequentialGroupType SequentialGroupType
    {
        // A null stored enum maps to the type's default instead of null.
        get => SequentialGroupType.FromEnumOrDefault(sequentialGroupTypeEnum);
        // Assigning null stores the default type's enum, so a null never reaches the persisted
        // field through this setter.
        set => SequentialGroupTypeEnum = (value ?? SequentialGroupType.Default()).Enum;
    }

    /// <summary>
    /// Returns or sets the unique identifier of the root folder associated with the result.
    /// </summary>
    [Obsolete("Please use FolderCollection")]
    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "FoOi")]
    public Guid? FolderOid
    {
        get => folderOid;
        set => SetValuePersistent(ref folderOid, value);
    }

    [ModelProperty(PropertyAlias = "FoCo")]
    public ColibriCollection FolderCollection
    {
        get => folderCollection;
        set => this.SetValue(ref folderCollection, value);
    }

    [ModelProperty(PropertyAlias = "FoCoOi")]
    public Guid? FolderCollectionOid
    {
        get => folderCollectionOid;
        set => SetValuePersistent(ref folderCollectionOid, value);
    }

    [ModelProperty(PropertyAlias = "DeECaRa")]
    public double? DeltaECandidateRange
    {
        get => deltaECandidateRange;
        set => SetValuePersistent(ref deltaECandidateRange, value);
    }

    /// <summary>
    /// Sets the collection and copies its Oid; a null argument clears both.
    /// </summary>
    public void SetFolderCollection(ColibriCollection newColibriCollection)
    {
        FolderCollection = newColibriCollection;
        FolderCollectionOid = FolderCollection?.Oid;
    }

    /// <summary>
    /// Creates and links an empty collection on first use, so callers never need to check for null
    /// beforehand.
    /// </summary>
    public void AddFolderItem(ColibriCollectionItem folder)
    {
        if (FolderCollection == null) SetFolderCollection(new ColibriCollection());

        FolderCollection.AddColibriCollectionItem(folder);
    }

    /// <summary>
    /// Adds a result folder by Oid only, without a name.
    /// </summary>
    public void AddFolderItem(Guid currentFolderOid)
    {
        var currentFolder = new ColibriCollectionItem
        {
            ItemOid = currentFolderOid,
            ItemType = SelratiaCollectionItemType.ResultFolderItem.Type
        };
        AddFolderItem(currentFolder);
    }

    public void AddFolderItem(Guid currentFolderOid, string currentFolderName)
    {
        var currentFolder = new ColibriCollectionItem
        {
            ItemOid = currentFolderOid,
            Name = currentFolderName,
            ItemType = SelratiaCollectionItemType.ResultFolderItem.Type
        };
        AddFolderItem(currentFolder);
    }


    /// <summary>
    /// Same lazy creation as the appending overload; the index is passed on unchanged to the
    /// collection.
    /// </summary>
    public void AddFolderItem(int index, ColibriCollectionItem folder)
    {
        if (FolderCollection == null) SetFolderCollection(new ColibriCollection());

        FolderCollection.AddColibriCollectionItemAtIndex(index, folder);
    }

    public void AddFolderItem(int index, Guid currentFolderOid, string currentFolderName)
    {
        var currentFolder = new ColibriCollectionItem
        {
            ItemOid = currentFolderOid,
            Name = currentFolderName,
            ItemType = SelratiaCollectionItemType.ResultFolderItem.Type
        };
        AddFolderItem(index, currentFolder);
    }


    /// <summary>
    /// Sets the collection and copies its Oid; a null argument clears both.
    /// </summary>
    public void SetParallelTemplateCollection(ColibriCollection newColibriCollection)
    {
        ParallelTemplateCollection = newColibriCollection;
        ParallelTemplateCollectionOid = ParallelTemplateCollection?.Oid;
    }

    public void AddParallelTemplate(ColibriCollectionItem template)
    {
        // Creates and links an empty collection on first use.
        if (ParallelTemplateCollection == null) SetParallelTemplateCollection(new ColibriCollection());

        ParallelTemplateCollection.AddColibriCollectionItem(template);
    }

    public void AddParallelTemplate(Result template)
    {
        // Checked up front because the item is built from the template's Oid and Name.
        Check.ArgumentNullCheck(template, nameof(template), "AddParallelTemplate");
        var currentTemplateItem = new ColibriCollectionItem
        {
            ItemOid = template.Oid,
            Name = template.Name,
            ItemType = SelratiaCollectionItemType.ResultItem.Type
        };
        AddParallelTemplate(currentTemplateItem);
    }

    public void AddParallelTemplate(Guid oid, string itemName)
    {
        var currentTemplateItem = new ColibriCollectionItem
        {
            ItemOid = oid,
            Name = itemName,
            ItemType = SelratiaCollectionItemType.ResultItem.Type
        };
        AddParallelTemplate(currentTemplateItem);
    }

    /// <summary>
    /// Gives this group, and its parallel template collection if present, fresh identifiers, so a
    /// clone is not stored over the entity it was copied from.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Only this group's own Oid changes; ProductTemplateOid and FolderCollection are not
        // touched here.
        Oid = SequentialGuidCreator.NewGuid();

        // Pass true when the clone is to be inserted as a new row rather than updated.
        if (setTrackingStateAdded) TrackingState = TrackingState.Added;

        if (ParallelTemplateCollection != null)
        {
            ParallelTemplateCollection.CreateNewGuids(setTrackingStateAdded);
            // Must run after the collection's own CreateNewGuids, so the stored Oid points at the
            // new identifier rather than the old one.
            ParallelTemplateCollectionOid = ParallelTemplateCollection.Oid;
        }
    }

    /// <summary>
    /// Passes the export step on to the parallel template collection only; nothing else in the
    /// group is changed.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        ParallelTemplateCollection?.UncoupleItemsForExport();
    }

    /// <summary>
    /// One search property row for display, with its type id, label and values. EditValue and
    /// IsChecked are redeclared with setters so they stay writable while the rest stay init-only.
    /// </summary>
    public record ProductTemplateSearchProperty(string PropertyTypeId, string DisplayLabel, string DisplayValue, string EditValue, bool IsChecked)
    {
        /// <summary>
        /// Starts from the constructor argument of the same name.
        /// </summary>
        public string EditValue { get; set; } = EditValue;

        public bool IsChecked { get; set; } = IsChecked;
    }
}
