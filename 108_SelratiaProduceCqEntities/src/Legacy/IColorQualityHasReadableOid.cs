/*
 * Exposes a getter-only Oid whose type, TOid, the implementer chooses.
 */
namespace Selratia.Produce.Cq.Entities.Legacy
{
    public interface IColorQualityHasReadableOid<TOid>
    {
        TOid Oid { get; }
    }
}
