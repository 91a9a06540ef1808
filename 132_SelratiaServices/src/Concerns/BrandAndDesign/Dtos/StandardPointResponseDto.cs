/*
 * Immutable object linking one standard, one image and one brand item to their measurement points.
 * The points carry a ConcreteConverter attribute naming the concrete point array type behind the
 * interface-typed collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// The measurement points of one standard on one brand item image.
/// </summary>
public class StandardPointResponseDto : IStandardPointResponseDto
{
    public StandardPointResponseDto(Guid standardOid, Guid imageOid, Guid brandItemOid,
        IEnumerable<PointResponseDto> measurementPoints)
    {
        StandardOid = standardOid;
        ImageOid = imageOid;
        BrandItemOid = brandItemOid;
        // Points are copied into a new list; null gives an empty collection.
        MeasurementPoints = measurementPoints?.ToList() ?? [];
    }

    public Guid StandardOid { get; }
    public Guid ImageOid { get; }
    public Guid BrandItemOid { get; }

    [JsonConverter(typeof(ConcreteConverter<PointResponseDto[]>))]
    public IReadOnlyCollection<IPointResponseDto> MeasurementPoints { get; }
}
