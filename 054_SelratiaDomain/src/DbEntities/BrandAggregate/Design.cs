/*
 * A design belongs to a Brand and owns artworks, job, result and sample links, and feasibilities.
 * The Add methods set each child's back-reference before adding it, and AddSample builds the
 * Design_Sample link itself. CreateNewGuids and UncoupleItemsForExport fan out to the artworks,
 * job links and sample links. RemoveDuplicateDesignSamples tidies the sample links by flagging
 * rather than removing them.
 */
#region

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;

#endregion

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Design : ModelBase, ICloneableDetailEntity, INameable, IHasReadableName
{
    #region Scalar Properties

    /// <summary>
    /// Nullable, unlike the Guid foreign keys on the link entities of this aggregate.
    /// </summary>
    private Guid? brandOid;

    [ModelPropertyAttribute(PropertyAlias = "BrOi")]
    public Guid? BrandOid
    {
        get => brandOid;
        set => SetValuePersistent(ref brandOid, value);
    }

    private string name;

    [ModelPropertyAttribute(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    private string memo;

    [ModelPropertyAttribute(PropertyAlias = "Me")]
    public string Memo
    {
        get => memo;
        set => SetValuePersistent(ref memo, value);
    }

    private int? state;

    [ModelPropertyAttribute(PropertyAlias = "St")]
    public int? State
    {
        get => state;
        set => SetValuePersistent(ref state, value);
    }

    /// <summary>
    /// Unlike on Brand, these dates get no initial value and start at DateTime's default until set.
    /// </summary>
    private DateTime creationDate;

    [ModelPropertyAttribute(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value);
    }

    private string creator;

    [ModelPropertyAttribute(PropertyAlias = "Cr")]
    public string Creator
    {
        get => creator;
        set => SetValuePersistent(ref creator, value);
    }

    private DateTime modificationDate;

    [ModelPropertyAttribute(PropertyAlias = "MoDa")]
    public DateTime ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value);
    }

    private string modifier;

    [ModelPropertyAttribute(PropertyAlias = "Mo")]
    public string Modifier
    {
        get => modifier;
        set => SetValuePersistent(ref modifier, value);
    }
    private Guid? jobFolderOid;

    [ModelPropertyAttribute(PropertyAlias = "JoFoOi")]
    public Guid? JobFolderOid
    {
        get => jobFolderOid;
        set => SetValuePersistent(ref jobFolderOid, value);
    }

    #endregion

    #region Navigational Properties

    private ManualTrackingCollection<Artwork> artworks;

    [ModelPropertyAttribute(PropertyAlias = "Ar")]
    public virtual ManualTrackingCollection<Artwork> Artworks => artworks ??= [];

    private Brand brand;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Br")]
    [ModelPropertyAttribute(PropertyAlias = "Br")]
    public virtual Brand Brand
    {
        get => brand;
        set => SetValue(ref brand, value);
    }

    private ManualTrackingCollection<Design_Job> designJob;

    [ModelPropertyAttribute(PropertyAlias = "DeJo")]
    public virtual ManualTrackingCollection<Design_Job> Design_Job => designJob ??= [];

    private ManualTrackingCollection<Design_Result> designResult;

    [ModelPropertyAttribute(PropertyAlias = "DeRe")]
    public virtual ManualTrackingCollection<Design_Result> Design_Result => designResult ??= [];

    private ManualTrackingCollection<Design_Sample> designSample;

    [ModelPropertyAttribute(PropertyAlias = "DeSa")]
    public virtual ManualTrackingCollection<Design_Sample> Design_Sample => designSample ??= [];

    private ManualTrackingCollection<Feasibility> feasibilities;

    [ModelPropertyAttribute(PropertyAlias = "Fe")]
    public virtual ManualTrackingCollection<Feasibility> Feasibilities => feasibilities ??= [];

    #endregion

    #region Methods

    public void SetBrand(Brand newBrand)
    {
        Brand = newBrand;
        if (newBrand != null)
        {
            BrandOid = newBrand.Oid;
        }
    }

    /// <summary>
    /// Wraps the Standard in a new Design_Sample with both sides set; no duplicate check is made
    /// here, so the same sample can be linked twice until RemoveDuplicateDesignSamples runs.
    /// </summary>
    public void AddSample(Standard newStandard)
    {
        var designSample = new Design_Sample();
        designSample.SetDesign(this);
        designSample.SetSample(newStandard);
        Design_Sample.Add(designSample);
    }

    public void AddArtwork(Artwork newArtwork)
    {
        newArtwork.SetDesign(this);
        Artworks.Add(newArtwork);
    }

    /// <summary>
    /// The design's Oid is generated first because each regenerated child's DesignOid is set to it
    /// right after the child gets its own new Oid. Design_Result entries are not visited, and
    /// ClearIKnowWhatIAmDoing is called on Feasibilities.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        foreach (var item in Artworks)
        {
            item.CreateNewGuids(setTrackingStateAdded);
            item.DesignOid = Oid;
        }

        foreach (var item in Design_Job)
        {
            item.CreateNewGuids(setTrackingStateAdded);
            item.DesignOid = Oid;
        }

        foreach (var item in Design_Sample)
        {
            item.CreateNewGuids(setTrackingStateAdded);
            item.DesignOid = Oid;
        }

        Feasibilities.ClearIKnowWhatIAmDoing();
    }

    /// <summary>
    /// Mirrors CreateNewGuids: artworks, job links and sample links are uncoupled in turn, and
    /// Feasibilities gets the same ClearIKnowWhatIAmDoing call.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        foreach (var artwork in Artworks)
        {
            artwork.UncoupleItemsForExport();
        }

        foreach (var designJob in Design_Job)
        {
            designJob.UncoupleItemsForExport();
        }
        foreach (var designSample in Design_Sample)
        {
            designSample.UncoupleItemsForExport();
        }

        Feasibilities.ClearIKnowWhatIAmDoing();
    }

    /// <summary>
    /// Each sample can occur in a design only once (per SampleOid).
    /// </summary>
    public void RemoveDuplicateDesignSamples()
    {
        // Each Unchanged entry that shares a SampleOid with a different entry not already flagged
        // deleted is flagged deleted; entries are only flagged, never removed from the list. With
        // two Unchanged links to the same sample, the first one is kept, while an Added duplicate
        // stays and keeps the Unchanged one flagged.
        for (int i = Design_Sample.Count - 1; i >= 0; i--)
        {
            var designSample = Design_Sample[i];

            // Both loops run over the whole list and each pair is seen twice, so the cost grows
            // with the square of the count.
            for (int j = Design_Sample.Count - 1; j >= 0; j--)
            {
                Design_Sample duplicate = Design_Sample[j];
                // The Oid comparison skips an entry matched against itself, and so also any two
                // entries that share an Oid. Example: links L0 and L1, both Unchanged, same
                // SampleOid; the outer loop takes L1 first and flags it because L0 is live, then
                // L0 finds only the flagged L1 and stays.
                if (!designSample.Oid.Equals(duplicate.Oid)
                    && designSample.SampleOid == duplicate.SampleOid 
                    && designSample.TrackingState == TrackingState.Unchanged
                    && duplicate.TrackingState != TrackingState.Deleted)
                {
                    // The inner loop keeps running after a match, so the same entry can be flagged
                    // more than once.
                    designSample.SetTrackingStateToDeleted();
                }
            }
        }
    }

    #endregion
}
