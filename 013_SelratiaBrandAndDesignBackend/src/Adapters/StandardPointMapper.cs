/*
 * Converts a StandardPoints domain entity into its response object, copying its scalar fields in
 * order and turning each domain point into a PointResponseDpo.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Adapters;

public static class StandardPointMapper
{
    public static StandardPointsDetailsResponseDpo Map(StandardPoints entity) =>
        new(
            entity.Oid,
            entity.CreatedAt,
            entity.StandardOid,
            entity.ImageOid,
            entity.BrandItemOid,
            entity.MeasureAverage,
            entity.Points.Select(point =>
                new PointResponseDpo(
                    point.Oid,
                    point.X,
                    point.Y,
                    point.Label,
                    point.Comment,
                    point.SortOrder))
                .ToList().AsReadOnly()
        );
}
