/*
 * Link entity joining a Design to a Standard sample by their Oids, with navigation references kept
 * alongside the persisted keys. The Set methods assign the reference and copy its Oid, but a null
 * argument leaves the old key in place. CreateNewGuids re-keys this link and its sample and
 * refreshes SampleOid, and it needs Sample to be loaded.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Design_Sample : ModelBase, ICloneableDetailEntity, IDeletable
{
    [ModelProperty(PropertyAlias = "DeOi")]
    public Guid DesignOid
    {
        get => designOid;
        set => SetValuePersistent(ref designOid, value);
    }
    private Guid designOid;
    
    [ModelProperty(PropertyAlias = "SaOi")]
    public Guid SampleOid
    {
        get => sampleOid;
        set => SetValuePersistent(ref sampleOid, value);
    }
    private Guid sampleOid;
    
    [ReverseNavigationProperty(PropertyAlias = "De")]
    public virtual Design Design
    {
        get => design;
        set => SetValue(ref design, value); 
    }
    private Design design;

    [ReverseNavigationProperty(PropertyAlias = "Sa")]
    public virtual Standard Sample
    {
        get => sample;
        set => SetValue(ref sample, value); 
    }
    private Standard sample;


    public void SetDesign(Design newDesign)
    {
        Design = newDesign;
        
        if(newDesign != null)
            DesignOid = newDesign.Oid;
    }

    public void SetSample(Standard newSample)
    {
        Sample = newSample;
        
        if(newSample != null)
            SampleOid = newSample.Oid;
    }

    /// <summary>
    /// DesignOid is left unchanged here.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();
        if(setTrackingStateAdded)
            TrackingState = TrackingState.Added;
        
        Sample.CreateNewGuids(setTrackingStateAdded);
        // This must follow the sample's re-keying, otherwise the key would still point at the
        // sample's old Oid.
        SampleOid = Sample.Oid;
    }

    public void UncoupleItemsForExport()
    {
        Sample.UncoupleItemsForExport();
    }

    public void SetTrackingStateToDeleted()
    {
        // A link marked Added keeps that state instead of being marked Deleted.
        if (TrackingState != TrackingState.Added)
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
