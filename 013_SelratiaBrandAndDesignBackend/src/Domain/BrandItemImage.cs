/*
 * Entity holding an uploaded image's bytes, pixel size, type and owning brand item. Both public
 * constructors assign a new sequential Guid and the current UTC time, and one of them copies
 * another image onto a given brand item.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using Selratia.BrandAndDesign.Backend.Services;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class BrandItemImage : IEntity
{
    [Required] public Guid Oid { get;}
    [Required] public string Name{ get; private set; }
    [Required] public byte[] ImageBlob { get; private set; }
    [Required] public Guid BrandItemOid { get; private set; }
    [Required] public DateTime CreatedAt { get; private set; }
    [Required] public int Height { get; private set; }
    [Required] public int Width { get; private set; }
    [Required] public BrandItemImageTypeEnum Type { get; private set; }
    
    private BrandItemImage(Guid oid, string name, byte[] imageBlob, Guid brandItemOid, DateTime createdAt, int height, int width, BrandItemImageTypeEnum type)
    {
        Oid = oid;
        Name = name;
        ImageBlob = imageBlob;
        BrandItemOid = brandItemOid;
        CreatedAt = createdAt;
        Height = height;
        Width = width;
        Type = type;
    }
    
    /// <summary>
    /// The copy shares the source's byte array reference and keeps its name, size and type, but
    /// gets its own Oid and creation time.
    /// </summary>
    public BrandItemImage(BrandItemImage image, Guid brandItemOid) : this(SequentialGuidCreatorStatic.NewGuid(), image.Name, image.ImageBlob,
        brandItemOid, DateTime.UtcNow, image.Height, image.Width, image.Type)
    {
    }
    
    /// <summary>
    /// Width comes before height here but is passed on in the private constructor's order. The
    /// stored Type is the type's enum, so a .jfif file is stored as Jpeg.
    /// </summary>
    public BrandItemImage(string name, int width, int height , BrandItemImageType brandItemImageType, byte[] imageBlob, Guid brandItemOid) :
        this(SequentialGuidCreatorStatic.NewGuid(), name, imageBlob, brandItemOid, DateTime.UtcNow, height, width, brandItemImageType.ImageTypeEnum)
    {
    }
}
