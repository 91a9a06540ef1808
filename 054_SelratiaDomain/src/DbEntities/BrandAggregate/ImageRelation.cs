/*
 * Persisted link from an Image to a row in another table, identified by a foreign key Oid and a
 * table name. SetImage keeps the Image reference and ImageOid in step, including clearing the key
 * on null, while CreateNewGuids only renews this link's own Oid.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
namespace Selratia.Domain.DbEntities.BrandAggregate;

public class ImageRelation : ModelBase, ICloneableDetailEntity
{
    [ModelProperty(PropertyAlias = "ImOi")]
    public Guid? ImageOid
    {
        get => imageOid;
        set => SetValuePersistent(ref imageOid, value);
    }
    private Guid? imageOid;

    [ModelProperty(PropertyAlias = "FoKeOi")]
    public Guid? ForeignKeyOid
    {
        get => fkOid;
        set => SetValuePersistent(ref fkOid, value);
    }
    private Guid? fkOid;

    [ModelProperty(PropertyAlias = "FoKeTa")]
    public string? ForeignKeyTable
    {
        get => fkTable;
        set => SetValuePersistent(ref fkTable, value);
    }
    private string? fkTable;
    
    [ModelProperty(PropertyAlias = "Im")]
    public virtual Image? Image
    {
        get => image;
        set => SetValue(ref image, value);
    }
    private Image? image;

    public void SetImage(Image? newImage)
    {
        Image = newImage;
        
        // Unlike the other Set methods in this aggregate, null also clears the key, so the link is
        // detached from any image.
        if(newImage != null)
            ImageOid = newImage.Oid;
        else
            ImageOid = null;
    }


    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // ImageOid is not changed here; Image.CreateNewGuids resets it after calling this.
        Oid = SequentialGuidCreator.NewGuid();
        
        if(setTrackingStateAdded)
            TrackingState = TrackingState.Added;
    }

    /// <summary>
    /// Drops the Image reference for export; ImageOid is kept.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        Image = null;
    }
}
