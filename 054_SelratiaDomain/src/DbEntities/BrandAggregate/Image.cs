/*
 * Persisted image entity holding pixel data, format details, a preview rectangle and a hash key,
 * plus collections of artworks and of relations that point to it. Each scalar property setter goes
 * through SetValuePersistent, while the two collections are created lazily on first access so they
 * are never null. CreateNewGuids gives the image and every relation fresh Oids and repoints each
 * relation's ImageOid to the new image Oid. UncoupleItemsForExport lets each relation drop its
 * Image reference.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Image : ModelBase, ICloneableDetailEntity
{
    [ModelProperty(PropertyAlias = "Se")]
    public int? Sequence
    {
        get => sequence;
        set => SetValuePersistent(ref sequence, value);
    }
    private int? sequence;

    [ModelProperty(PropertyAlias = "MiTy")]
    public string? MimeType
    {
        get => mimeType;
        set => SetValuePersistent(ref mimeType, value);
    }
    private string? mimeType;

    [ModelProperty(PropertyAlias = "Wi")]
    public int? Width
    {
        get => width;
        set => SetValuePersistent(ref width, value);
    }
    private int? width;

    [ModelProperty(PropertyAlias = "He")]
    public int? Height
    {
        get => height;
        set => SetValuePersistent(ref height, value);
    }
    private int? height;

    [ModelProperty(PropertyAlias = "PiFo")]
    public int? PixelFormat
    {
        get => pixelFormat;
        set => SetValuePersistent(ref pixelFormat, value);
    }
    private int? pixelFormat;

    [ModelProperty(PropertyAlias = "So")]
    public string? Source
    {
        get => source;
        set => SetValuePersistent(ref source, value);
    }
    private string? source;

    [ModelProperty(PropertyAlias = "Da")]
    public byte[]? Data
    {
        get => data;
        set => SetValuePersistent(ref data, value);
    }
    private byte[]? data;

    [ModelProperty(PropertyAlias = "Re")]
    public string? Remarks
    {
        get => remarks;
        set => SetValuePersistent(ref remarks, value);
    }
    private string? remarks;

    [ModelProperty(PropertyAlias = "PrX")]
    public int? PreviewX
    {
        get => previewX;
        set => SetValuePersistent(ref previewX, value);
    }
    private int? previewX;

    [ModelProperty(PropertyAlias = "PrY")]
    public int? PreviewY
    {
        get => previewY;
        set => SetValuePersistent(ref previewY, value);
    }
    private int? previewY;

    [ModelProperty(PropertyAlias = "PrWi")]
    public int? PreviewWidth
    {
        get => previewWidth;
        set => SetValuePersistent(ref previewWidth, value);
    }
    private int? previewWidth;

    [ModelProperty(PropertyAlias = "PrHe")]
    public int? PreviewHeight
    {
        get => previewHeight;
        set => SetValuePersistent(ref previewHeight, value);
    }
    private int? previewHeight;

    [ModelProperty(PropertyAlias = "Ha")]
    public string? Hashkey
    {
        get => hashkey;
        set => SetValuePersistent(ref hashkey, value);
    }
    private string? hashkey;

    [ReverseNavigationProperty(PropertyAlias = "Ar")]
    public virtual ManualTrackingCollection<Artwork> Artworks => artworks ??= [];
    private ManualTrackingCollection<Artwork>? artworks;

    [ModelProperty(PropertyAlias = "ImRe")]
    public virtual ManualTrackingCollection<ImageRelation> ImageRelations => imageRelations ??= [];
    private ManualTrackingCollection<ImageRelation>? imageRelations;



    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // This is assigned before the loop, so each relation receives the new Oid rather than the
        // old one.
        Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
            TrackingState = TrackingState.Added;

        // Artworks are not re-keyed here; only ImageRelations are walked.
        foreach (ImageRelation imageRelation in ImageRelations)
        {
            // Re-keying a relation only gives it a new Oid and an optional Added state; its image
            // key is set on the next line.
            imageRelation.CreateNewGuids(setTrackingStateAdded);
            imageRelation.ImageOid = Oid;
        }
    }

    public void UncoupleItemsForExport()
    {
        // Only relations are uncoupled; the Artworks collection and this image's own data are left
        // as they are.
        foreach (ImageRelation imageRelation in ImageRelations)
        {
            imageRelation.UncoupleItemsForExport();
        }
    }
}
