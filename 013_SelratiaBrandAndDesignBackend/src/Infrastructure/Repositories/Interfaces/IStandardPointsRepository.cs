/*
 * Standard points repository that adds image-scoped lookups, deletes all points for an image, and
 * removes a given list in bulk.
 */
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IStandardPointsRepository : IRepository<StandardPoints>
{
    public void DeleteStandardPointsByImageOid(Guid imageOid);
    public IEnumerable<StandardPoints> GetByImageOid(Guid imageOid);
    /// <summary>
    /// Narrows the image lookup to the points that also belong to one standard.
    /// </summary>
    public IEnumerable<StandardPoints> GetByImageOidAndStandardOid(Guid imageOid, Guid standardOid);

    public void RemoveRange(List<StandardPoints> imageStandardPoints);
}
