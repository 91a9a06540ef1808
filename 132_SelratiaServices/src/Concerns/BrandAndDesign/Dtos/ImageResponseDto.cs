/*
 * Immutable image response holding the image id, its owning brand item's id and its name.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class ImageResponseDto : IImageResponseDto
{
    public ImageResponseDto(Guid oid, Guid brandItemOid, string name)
    {
        Oid = oid;
        BrandItemOid = brandItemOid;
        Name = name;
    }

    public Guid Oid { get; }
    public Guid BrandItemOid { get; }
    public string Name { get; }
}
