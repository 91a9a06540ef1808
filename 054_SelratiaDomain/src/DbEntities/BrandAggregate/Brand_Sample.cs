/*
 * Join entity pairing a Brand with a sample Standard, each side kept both as an Oid and as a
 * navigation reference.
 */
#region

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;

#endregion

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Brand_Sample : ModelBase, ICloneableDetailEntity
{
    private Guid brandOid;

    private Guid sampleOid;

    [ModelPropertyAttribute(PropertyAlias = "BrOi")]
    public Guid BrandOid
    {
        get => brandOid;
        set => SetValuePersistent(ref brandOid, value);
    }

    [ModelPropertyAttribute(PropertyAlias = "SaOi")]
    public Guid SampleOid
    {
        get => sampleOid;
        set => SetValuePersistent(ref sampleOid, value);
    }

    #region Navigational Properties

    private Brand brand;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Br")]
    public virtual Brand Brand
    {
        get => brand;
        set => SetValue(ref brand, value);
    }

    private Standard sample;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Sa")]
    public virtual Standard Sample
    {
        get => sample;
        set => SetValue(ref sample, value);
    }

    #endregion

    /// <summary>
    /// The reference is assigned before the Oid is copied; null clears Brand and leaves BrandOid
    /// unchanged. SetSample follows the same rule.
    /// </summary>
    public void SetBrand(Brand newBrand)
    {
        Brand = newBrand;
        if (newBrand != null)
        {
            BrandOid = newBrand.Oid;
        }
    }

    public void SetSample(Standard newSample)
    {
        Sample = newSample;
        if (newSample != null)
        {
            SampleOid = newSample.Oid;
        }
    }

    /// <summary>
    /// Only the link's own Oid changes; BrandOid and the references stay, and Brand.CreateNewGuids
    /// repoints BrandOid right after this call.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    /// <summary>
    /// Delegates to the sample, so Sample must be set or this throws.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        Sample.UncoupleItemsForExport();
    }
}
