/*
 * Immutable response object for one brand or sub-brand: the constructor copies the given values
 * into get-only properties. The brand items carry a ConcreteConverter attribute naming the
 * concrete item array type behind the interface-typed collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// A brand or sub-brand as the brand and design backend's B2B web service endpoint returns it.
/// </summary>
public class B2BWsAbstractBrandDetailsResponseDto : IB2BWsAbstractBrandDetailsResponseDto
{
    public B2BWsAbstractBrandDetailsResponseDto(Guid oid, string name, Guid folderOid, bool isBrand,
        IEnumerable<B2BWsBrandItemResponseDto> brandItems)
    {
        Oid = oid;
        Name = name;
        FolderOid = folderOid;
        IsBrand = isBrand;
        // Items are copied into a new list, so later changes to the passed sequence don't show;
        // null gives an empty collection, never null.
        BrandItems = brandItems?.ToList() ?? [];
    }

    public Guid Oid { get; }
    public string Name { get; }
    public Guid FolderOid { get; }
    public bool IsBrand { get; }

    [JsonConverter(typeof(ConcreteConverter<B2BWsBrandItemResponseDto[]>))]
    public IReadOnlyCollection<IB2BWsBrandItemResponseDto> BrandItems { get; }
}
