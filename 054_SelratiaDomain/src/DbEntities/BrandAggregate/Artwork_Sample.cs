/*
 * Links an Artwork to a sample Standard and owns the Measurement_Point entries recorded for that
 * pairing. Each link is held twice, as an Oid scalar and as a navigation reference, and the Set
 * methods keep the two in step. CreateNewGuids and UncoupleItemsForExport walk down into the
 * sample and every measurement point, so both need Sample to be set first.
 */
#region

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;

#endregion

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Artwork_Sample : ModelBase, ICloneableDetailEntity
{
    private Guid artworkOid;

    private Guid sampleOid;

    [ModelPropertyAttribute(PropertyAlias = "ArOi")]
    public Guid ArtworkOid
    {
        get => artworkOid;
        set => SetValuePersistent(ref artworkOid, value);
    }

    [ModelPropertyAttribute(PropertyAlias = "SaOi")]
    public Guid SampleOid
    {
        get => sampleOid;
        set => SetValuePersistent(ref sampleOid, value);
    }

    #region Navigational Properties

    private Artwork artwork;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Ar")]
    public virtual Artwork Artwork
    {
        get => artwork;
        set => SetValue(ref artwork, value);
    }

    /// <summary>
    /// Created empty on first read, so MeasurementPoint never returns null.
    /// </summary>
    private ManualTrackingCollection<Measurement_Point> measurementPoint;

    [ModelPropertyAttribute(PropertyAlias = "MePo")]
    public virtual ManualTrackingCollection<Measurement_Point> MeasurementPoint => measurementPoint ??= [];

    private SampleAggregate.Standard sample;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Sa")]
    public virtual SampleAggregate.Standard Sample
    {
        get => sample;
        set => SetValue(ref sample, value);
    }

    #endregion

    /// <summary>
    /// Assigns the reference first, then copies its Oid; passing null clears Artwork but leaves
    /// ArtworkOid at its previous value. SetSample follows the same rule.
    /// </summary>
    public void SetArtwork(Artwork newArtwork)
    {
        Artwork = newArtwork;
        if (newArtwork != null)
        {
            ArtworkOid = newArtwork.Oid;
        }
    }

    public void SetSample(SampleAggregate.Standard newSample)
    {
        Sample = newSample;
        if (newSample != null)
        {
            SampleOid = newSample.Oid;
        }
    }

    /// <summary>
    /// The back-reference is set on the point before it joins the collection; a null argument
    /// throws on that first call.
    /// </summary>
    public void AddMeasurementPoint(Measurement_Point newMeasurementPoint)
    {
        newMeasurementPoint.SetArtworkSample(this);
        MeasurementPoint.Add(newMeasurementPoint);
    }

    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        // SampleOid is copied only after the sample has regenerated its own Oid, otherwise the
        // link would keep pointing at the old one.
        Sample.CreateNewGuids(setTrackingStateAdded);
        SampleOid = Sample.Oid;

        foreach (var item in MeasurementPoint)
        {
            item.CreateNewGuids(setTrackingStateAdded);
        }
    }
    
    public void UncoupleItemsForExport()
    {
        Sample.UncoupleItemsForExport();

        foreach (var measurementPoint in MeasurementPoint)
        {
            measurementPoint.UncoupleItemsForExport();
        }
    }
}
