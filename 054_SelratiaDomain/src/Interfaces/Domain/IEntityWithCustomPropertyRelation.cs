/*
 * Guid-keyed entity whose custom properties live in a manually tracked collection that can be
 * replaced through a setter.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IEntityWithCustomPropertyRelation : IEntity<Guid>
    {
        ManualTrackingCollection<Property> Properties { get; set; }
    }
}
