/*
 * Passes the standard, image, brand item and measurement points to the base response and sets the
 * three added values once in the constructor; they have no setters, so they cannot change
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// Standard points of an image with their own identity, creation time and averaging flag.
/// </summary>
public class StandardPointsDetailsResponseDto : StandardPointResponseDto, IStandardPointsDetailsResponseDto
{
    /// <summary>
    /// oid is this record's own identity, separate from standardOid, which the base keeps with the
    /// other ids.
    /// </summary>
    public StandardPointsDetailsResponseDto(Guid oid, Guid standardOid, Guid imageOid, Guid brandItemOid,
        IEnumerable<PointResponseDto> measurementPoints, DateTime createdAt, bool measureAverage)
        : base(standardOid, imageOid, brandItemOid, measurementPoints)
    {
        Oid = oid;
        CreatedAt = createdAt;
        MeasureAverage = measureAverage;
    }

    public Guid Oid { get; }
    public DateTime CreatedAt { get; }
    public bool MeasureAverage { get; }
}
