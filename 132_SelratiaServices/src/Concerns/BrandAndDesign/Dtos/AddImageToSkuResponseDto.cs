/*
 * Mutable response that carries the optional id, the owning brand item's id and the name of an
 * image added to a brand item.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class AddImageToSkuResponseDto : IAddImageToBrandItemResponseDto
{
    public Guid? Oid { get; set; }
    public Guid? BrandItemOid { get; set; }
    public string? Name { get; set; }
}
