/*
 * Entity that ties a standard, an image and a brand item to a set of measurement points plus an
 * averaging flag. New instances get a sequential Guid and the UTC time, and the methods add to,
 * replace, filter or clear the point set.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using Selratia.BrandAndDesign.Backend.Services;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class StandardPoints : IEntity
{
    [Required] public Guid Oid { get; }
    [Required] public DateTime CreatedAt { get; private set; }
    [Required] public Guid StandardOid { get; private set; }
    [Required] public Guid ImageOid { get; private set; }
    [Required] public Guid BrandItemOid { get; private set; }
    
    [Required] public bool MeasureAverage { get; private set; }
    [Required] public ISet<MeasurePoint> Points { get; private set; }

    private StandardPoints(Guid oid, DateTime createdAt, Guid standardOid, Guid imageOid,
        Guid brandItemOid, bool measureAverage, ISet<MeasurePoint> points)
    {
        Oid = oid;
        CreatedAt = createdAt;
        StandardOid = standardOid;
        ImageOid = imageOid;
        BrandItemOid = brandItemOid;
        MeasureAverage = measureAverage;
        Points = points;
    }

    public StandardPoints(Guid standardOid, Guid imageOid, Guid brandItemOid, bool measureAverage, ISet<MeasurePoint> points) :
        this(SequentialGuidCreatorStatic.NewGuid(), DateTime.UtcNow, standardOid, imageOid, brandItemOid, measureAverage, points)
    {
    }

    public void AddMeasurementPoint(MeasurePoint measurePoint)
    {
        // MeasurePoint does not override equality, so the set rejects only the same instance, not
        // a different point with equal fields.
        Points.Add(measurePoint);
    }

    public void UpdateStandardPoint(bool measureAverage, ISet<MeasurePoint> points)
    {
        MeasureAverage = measureAverage;
        // Keeps the caller's set reference, so later changes made through either side affect both.
        Points = points;
    }

    public StandardPoints RemoveMeasurementPoints(IEnumerable<Guid> pointOids)
    {
        var itemsToRemove = Points.Where(point => pointOids.Contains(point.Oid));
        // Builds a new HashSet rather than editing the old one; ids that are not found are
        // ignored.
        Points = Points.Except(itemsToRemove).ToHashSet();
        return this;
    }

    public void ResetMeasurementPoints()
    {
        Points.Clear();
    }
}
