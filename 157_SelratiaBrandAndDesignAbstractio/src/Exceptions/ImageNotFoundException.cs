/*
 * Reports a missing image as HTTP 400 with code BD4 and keeps its oid in ImageOid for handlers.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ImageNotFoundException : HttpException
{
    public Guid ImageOid { get; }

    public ImageNotFoundException(Guid imageOid) : base($"Image with Oid {imageOid} not found", 400, ErrorCode.BD4)
    {
        ImageOid = imageOid;
    }
}
