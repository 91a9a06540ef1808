/*
 * Holds a named, nullable absorbency factor that links a colorant set to a substrate, and routes
 * every stored or navigation property through ModelBase's SetValuePersistent. The Guid keys
 * ColorantSetOid and SubstrateOid are kept apart from the ColorantSet and Substrate object
 * references. That lets UncoupleItemsForExport and SetTrackingStateToDeleted drop the references
 * while the key values stay in place. Display text is built from Name and Factor, and ToString
 * returns that same text.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public class AbsorbencyDefinition : ModelBase, ICloneableDetailEntity, INameable, IHasReadableName, IDeletable
{
    #region Members

    /// <summary>
    /// Both limits match the MaxLength of 255 written on the Name and SelratiaUser migration
    /// attributes.
    /// </summary>
    public const int NameMaxLength = 255;
    public const int SelratiaUserMaxLength = 255;
    /// <summary>
    /// Name starts as an empty string, so the display properties never format a null Name on a
    /// fresh instance; selratiaUser has no initializer and starts null.
    /// </summary>
    private string name = "";
    private double? factor;
    private string selratiaUser;
    /// <summary>
    /// Holds default(DateTime) until something assigns it, because there is no initializer here,
    /// unlike AniloxRoller, which stamps DateTime.UtcNow at construction.
    /// </summary>
    private DateTime creationDate;
    private DateTime? modificationDate;
    /// <summary>
    /// These keys are independent fields and are not synchronized with the colorantSet and
    /// substrate references below; clearing a reference leaves its key unchanged.
    /// </summary>
    private Guid colorantSetOid;
    private Guid substrateOid;
    private ColorantSet colorantSet;
    private Substrate substrate;

    #endregion

    #region Construction

    public AbsorbencyDefinition()
    {
    }

    #endregion

    #region Public Properties

    [ModelProperty(PropertyAlias = "Na")]
    [Migration(AddedVersion=4, AddedDate = "20-10-2022", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value, nameof(Name));
    }

    [ModelProperty(PropertyAlias = "Fa")]
    [Migration(AddedVersion=10, AddedDate = "28-09-2024", DefaultValueFactory = typeof(DefaultFactorGetter<AbsorbencyDefinition>))]
    public double? Factor
    {
        get => factor;
        set => SetValuePersistent(ref factor, value, nameof(Factor));
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    [Migration(AddedVersion=16, AddedDate = "31-03-2026", MaxLength=255, DefaultValueCalculationType = DefaultValueCalculationTypeEnum.GetMaxDefaultStringValue)]
    public string SelratiaUser
    {
        get => selratiaUser;
        set => SetValuePersistent(ref selratiaUser, value, nameof(SelratiaUser));
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    [Migration(AddedVersion=20, AddedDate = "31-05-2026", DefaultValueCalculationType=DefaultValueCalculationTypeEnum.UtcNow)]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value, nameof(CreationDate));
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    [Migration(AddedVersion=20, AddedDate = "31-05-2026")]
    public DateTime? ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value, nameof(ModificationDate));
    }

    [ModelProperty(PropertyAlias = "CoSeOi")]
    [Migration(AddedVersion=22, AddedDate = "28-04-2025", DefaultValueFactory = typeof(DefaultGuidGetter<AbsorbencyDefinition>))]
    public Guid ColorantSetOid
    {
        get => colorantSetOid;
        set => SetValuePersistent(ref colorantSetOid, value, nameof(ColorantSetOid));
    }

    [ModelProperty(PropertyAlias = "SuOi")]
    [Migration(AddedVersion=22, AddedDate = "28-04-2025", DefaultValueFactory = typeof(DefaultGuidGetter<AbsorbencyDefinition>))]
    public Guid SubstrateOid
    {
        get => substrateOid;
        set => SetValuePersistent(ref substrateOid, value, nameof(SubstrateOid));
    }

    [ReverseNavigationProperty(PropertyAlias = "CoSe")]
    public ColorantSet ColorantSet
    {
        get => colorantSet;
        set => SetValuePersistent(ref colorantSet, value, nameof(ColorantSet));
    }

    [ReverseNavigationProperty(PropertyAlias = "Su")]
    public Substrate Substrate
    {
        get => substrate;
        set => SetValuePersistent(ref substrate, value, nameof(Substrate));
    }

    #endregion

    #region ITransientProperties Members

    [Transient(PropertyAlias = "CoDiNa")]
    public string ConvenienceDisplayName => Name;

    #endregion

    /// <summary>
    /// The ##.## custom format drops a zero integer part and trailing zeros, so Factor 0.25 gives
    /// "Name (.25)" and 1.5 gives "Name (1.5)"; a null Factor formats as empty text, giving "Name
    /// ()".
    /// </summary>
    [Transient(PropertyAlias = "CoDiNaFa")]
    public string ConvenienceDisplayNameWithAbsorbency => $"{Name} ({Factor:##.##})";

    #region Public Methods

    public override string ToString()
    {
        return ConvenienceDisplayNameWithAbsorbency;
    }

    /// <summary>
    /// Assigns a new sequential Oid to this instance.
    /// </summary>
    /// <param name="setTrackingStateAdded"> Specifies whether to set the new instance to added or not.</param>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Replaces any previous Oid outright; the ColorantSetOid and SubstrateOid keys are not
        // touched, so the copy still points at the same colorant set and substrate.
        Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
            TrackingState = TrackingState.Added;
    }

    public void UncoupleItemsForExport()
    {
        // Only the object references are nulled, so the exported item keeps its ColorantSetOid and
        // SubstrateOid as plain key values.
        ColorantSet = null;
        Substrate = null;
    }

    public void SetTrackingStateToDeleted()
    {
        // The references are cleared before the state change, which detaches the item from its
        // parent objects while the stored keys remain.
        ColorantSet = null;
        Substrate = null;

        TrackingState = TrackingState.Deleted;
    }

    #endregion
}
