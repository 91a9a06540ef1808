/*
 * Immutable response object for one brand item: the constructor copies the given values into
 * get-only properties. The images carry a ConcreteConverter attribute naming the concrete image
 * array type behind the interface-typed collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// A brand item inside a B2BWsAbstractBrandDetailsResponseDto, with image references only.
/// </summary>
public class B2BWsBrandItemResponseDto : IB2BWsBrandItemResponseDto
{
    public B2BWsBrandItemResponseDto(Guid oid, string name, Guid brandOid, ISet<Guid> standardOids,
        IEnumerable<ImageResponseDto> images)
    {
        Oid = oid;
        Name = name;
        BrandOid = brandOid;
        // The standard OIDs keep the caller's set as passed, and may be null.
        StandardOids = standardOids;
        // Images are copied into a new list; null gives an empty collection.
        Images = images?.ToList() ?? [];
    }

    public Guid Oid { get; }
    public string Name { get; }
    public Guid BrandOid { get; }
    public ISet<Guid> StandardOids { get; }

    [JsonConverter(typeof(ConcreteConverter<ImageResponseDto[]>))]
    public IReadOnlyCollection<IImageResponseDto> Images { get; }
}
