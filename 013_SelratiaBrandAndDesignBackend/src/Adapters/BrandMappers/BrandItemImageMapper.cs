/*
 * Builds the add-image response from a BrandItemImage, copying only its Oid, brand item Oid and
 * name; blob, dimensions and type are not carried over.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public static class BrandItemImageMapper
{
    public static AddImageToBrandItemResponseDpo Map(BrandItemImage from)
    {
        var addImageToBrandItemResponseDto = new AddImageToBrandItemResponseDpo
        {
            Oid = from.Oid,
            BrandItemOid = from.BrandItemOid,
            Name = from.Name,
        };
        return addImageToBrandItemResponseDto;
    }
}
