/*
 * Persisted point or region on an artwork sample, with type and shape codes and a position and
 * size stored as nullable numbers, linked to its Artwork_Sample by Oid. SetArtworkSample stores
 * the reference and copies the sample's Oid, but a null argument leaves the old key in place.
 * CreateNewGuids renews only this point's own Oid and optionally marks it Added, and
 * UncoupleItemsForExport does nothing.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Measurement_Point : ModelBase, ICloneableDetailEntity
{
    [ModelProperty(PropertyAlias = "ArSaOi")]
    public Guid ArtworkSampleOid
    {
        get => artworkSampleOid;
        set => SetValuePersistent(ref artworkSampleOid, value);
    }
    private Guid artworkSampleOid;
    
    [ModelProperty(PropertyAlias = "Ty")]
    public int? Type
    {
        get => type;
        set => SetValuePersistent(ref type, value);
    }
    private int? type;

    [ModelProperty(PropertyAlias = "Sh")]
    public int? Shape
    {
        get => shape;
        set => SetValuePersistent(ref shape, value);
    }
    private int? shape;

    [ModelProperty(PropertyAlias = "XCo")]
    public double? XCoord
    {
        get => xCoord;
        set => SetValuePersistent(ref xCoord, value);
    }
    private double? xCoord;

    [ModelProperty(PropertyAlias = "YCo")]
    public double? YCoord
    {
        get => yCoord;
        set => SetValuePersistent(ref yCoord, value);
    }
    private double? yCoord;

    [ModelProperty(PropertyAlias = "Wi")]
    public double? Width
    {
        get => width;
        set => SetValuePersistent(ref width, value);
    }
    private double? width;

    [ModelProperty(PropertyAlias = "He")]
    public double? Height
    {
        get => height;
        set => SetValuePersistent(ref height, value);
    }
    private double? height;

    
    [ReverseNavigationProperty(PropertyAlias = "ArSa")]
    public virtual Artwork_Sample ArtworkSample
    {
        get => artworkSample;
        set => SetValue(ref artworkSample, value); 
    }
    private Artwork_Sample artworkSample;

    /// <summary>
    /// Example: after setting sample A and then null, ArtworkSample is null while ArtworkSampleOid
    /// still holds A's Oid.
    /// </summary>
    public void SetArtworkSample(Artwork_Sample newArtworkSample)
    {
        ArtworkSample = newArtworkSample;
        
        if(newArtworkSample != null)
            ArtworkSampleOid = newArtworkSample.Oid;
    }


    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // ArtworkSampleOid keeps its value here; a re-keyed parent sample's new Oid reaches this
        // point only if other code copies it.
        Oid = SequentialGuidCreator.NewGuid();
        
        if(setTrackingStateAdded)
            TrackingState = TrackingState.Added;
    }

    public void UncoupleItemsForExport()
    {
    }
}
