/*
 * Models a standard sample with optional L, a, b, C, h and gloss offsets, an expiration date, an
 * optional whitebase, and collections of limits, results, links and feasibilities. Scalar values
 * and WhitebaseOid are written through SetValuePersistent, while the Whitebase navigation goes
 * through SetValue, so the object and its id are held separately. Marking a standard deleted first
 * cascades that state to its whitebase and limits, then calls the base class. Creating new ids
 * re-keys the limits and the whitebase and clears both result collections. Collections are created
 * lazily and never returned as null.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.DbEntities.SampleAggregate;

/// <summary>
/// ICanSetOffset is served by the SetOffset methods, which always store a non-null value.
/// </summary>
public class Standard : Sample, IStandardPoco, ICanSetOffset
{
    [ModelProperty(PropertyAlias = "OfL")]
    public double? Offset_L
    {
        get => offsetL;
        set => SetValuePersistent(ref offsetL, value);
    }

    [ModelProperty(PropertyAlias = "Ofa")]
    public double? Offset_a
    {
        get => offsetA;
        set => SetValuePersistent(ref offsetA, value);
    }

    [ModelProperty(PropertyAlias = "Ofb")]
    public double? Offset_b
    {
        get => offsetB;
        set => SetValuePersistent(ref offsetB, value);
    }

    [ModelProperty(PropertyAlias = "OfC")]
    public double? Offset_C
    {
        get => offsetC;
        set => SetValuePersistent(ref offsetC, value);
    }

    [ModelProperty(PropertyAlias = "Ofh")]
    public double? Offset_h
    {
        get => offsetH;
        set => SetValuePersistent(ref offsetH, value);
    }

    [ModelProperty(PropertyAlias = "OfGloss")]
    public double? Offset_Gloss
    {
        get => offsetGloss;
        set => SetValuePersistent(ref offsetGloss, value);
    }

    [ModelProperty(PropertyAlias = "ExDa")]
    public DateTime? ExpirationDate
    {
        get => expirationDate;
        set => SetValuePersistent(ref expirationDate, value);
    }

    [ModelProperty(PropertyAlias = "Wh")]
    public virtual Whitebase? Whitebase
    {
        get => whitebase;
        set => SetValue(ref whitebase, value);
    }

    [ModelProperty(PropertyAlias = "WhOi")]
    public Guid? WhitebaseOid
    {
        get => whitebaseOid;
        set => SetValuePersistent(ref whitebaseOid, value);
    }

    [ModelProperty(PropertyAlias = "Li")]
    public virtual ManualTrackingCollection<Limit> Limits => limits ??= [];

    [ReverseNavigationProperty(PropertyAlias = "StRe")]
    public virtual ManualTrackingCollection<Result> StandardResults => standardResults ??= [];

    [ReverseNavigationProperty(PropertyAlias = "TaRe")]
    public virtual ManualTrackingCollection<Result> TargetResults => targetResults ??= [];

    [ModelProperty(PropertyAlias = "ArSa")]
    public virtual ManualTrackingCollection<Artwork_Sample> ArtworkSample => artworkSample ??= [];

    [ModelProperty(PropertyAlias = "BrSa")]
    public virtual ManualTrackingCollection<Brand_Sample> BrandSample => brandSample ??= [];

    [ModelProperty(PropertyAlias = "DeSa")]
    public virtual ManualTrackingCollection<Design_Sample> DesignSample => designSample ??= [];

    [ModelProperty(PropertyAlias = "Fe")]
    public virtual ManualTrackingCollection<Feasibility> Feasibilities => feasibilities ??= [];

    /// <summary>
    /// Null clears the navigation but leaves WhitebaseOid as it was; a non-null whitebase also
    /// copies its Oid.
    /// </summary>
    public void SetWhitebase(Whitebase? newWhitebase)
    {
        Whitebase = newWhitebase;
        if (newWhitebase != null) WhitebaseOid = newWhitebase.Oid;
    }

    public void AddLimits(IList<Limit> aLimits)
    {
        // A null list is ignored, and null entries are skipped by AddLimit.
        if (aLimits != null) foreach (Limit aLimit in aLimits) AddLimit(aLimit);
    }

    public void AddLimit(Limit limit)
    {
        if (limit != null)
        {
            // The limit is added first and then given its back reference through SetStandard;
            // nothing here checks whether it is already present.
            Limits.Add(limit);
            limit.SetStandard(this);
        }
    }

    public override void SetTrackingStateToDeleted()
    {
        // Children are marked before the base class marks the standard itself.
        SetWhitebaseToDeleted();
        SetLimitsToDeleted();
        base.SetTrackingStateToDeleted();
    }

    public void SetLimitsToDeleted()
    {
        if (Limits == null) return;

        foreach (Limit limit in Limits)
            limit.SetTrackingStateToDeleted();
    }

    public void SetWhitebaseToDeleted()
    {
        if (Whitebase == null) return;
        Whitebase.SetTrackingStateToDeleted();
        // After the whitebase's own cascade, its TrackingState is also set directly to Deleted.
        Whitebase.TrackingState = TrackingState.Deleted;
    }

    public override void CreateNewGuids(bool setTrackingStateAdded)
    {
        // The base call runs first so that Oid already holds the new id when each limit copies it
        // into StandardOid.
        base.CreateNewGuids(setTrackingStateAdded);
        foreach (Limit limit in Limits) { limit.CreateNewGuids(setTrackingStateAdded); limit.StandardOid = Oid; }

        // Both result collections are cleared through ClearIKnowWhatIAmDoing, so results do not
        // follow the new ids.
        TargetResults.ClearIKnowWhatIAmDoing();
        StandardResults.ClearIKnowWhatIAmDoing();

        if (Whitebase != null)
        {
            Whitebase.CreateNewGuids(setTrackingStateAdded);
            // Re-read after the whitebase gets its new id, keeping WhitebaseOid equal to
            // Whitebase.Oid.
            WhitebaseOid = Whitebase.Oid;
        }
    }

    public double GetOffsetLOrDefault()
    {
        // A null offset reads as 0.0, so an unset Offset_L yields 0.
        return Offset_L ?? default;
    }

    public double GetOffsetAOrDefault()
    {
        return Offset_a ?? default;
    }

    public double GetOffsetBOrDefault()
    {
        return Offset_b ?? default;
    }

    public double GetOffsetCOrDefault()
    {
        return Offset_C ?? default;
    }

    public double GetOffsetHOrDefault()
    {
        return Offset_h ?? default;
    }

    public double GetOffsetGlossOrDefault()
    {
        return Offset_Gloss ?? default;
    }

    public void SetOffsetL(double newOffsetL)
    {
        // To clear an offset, assign null to the property instead, because these setters take a
        // plain double.
        Offset_L = newOffsetL;
    }

    public void SetOffsetA(double newOffsetA)
    {
        Offset_a = newOffsetA;
    }

    public void SetOffsetB(double newOffsetB)
    {
        Offset_b = newOffsetB;
    }

    public void SetOffsetC(double newOffsetC)
    {
        Offset_C = newOffsetC;
    }

    public void SetOffsetH(double newOffsetH)
    {
        Offset_h = newOffsetH;
    }

    public void SetOffsetGloss(double newOffsetGloss)
    {
        Offset_Gloss = newOffsetGloss;
    }

    private double? offsetL;
    private double? offsetA;
    private double? offsetB;
    private double? offsetC;
    private double? offsetH;
    private double? offsetGloss;
    private DateTime? expirationDate;
    private Whitebase? whitebase;
    private Guid? whitebaseOid;

    private ManualTrackingCollection<Limit>? limits;
    private ManualTrackingCollection<Result>? standardResults;
    private ManualTrackingCollection<Result>? targetResults;
    private ManualTrackingCollection<Artwork_Sample>? artworkSample;
    private ManualTrackingCollection<Brand_Sample>? brandSample;
    private ManualTrackingCollection<Design_Sample>? designSample;
    private ManualTrackingCollection<Feasibility>? feasibilities;

    /// <summary>
    /// Creates and stores a BlobSample on first call when the BlobSample member is null, then
    /// returns that same instance.
    /// </summary>
    public Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.BlobSample GetOrCreateBlobSample()
    {
        return BlobSample ??= new Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.BlobSample();
    }
    
}
