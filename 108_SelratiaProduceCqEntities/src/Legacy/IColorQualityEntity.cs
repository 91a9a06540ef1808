/*
 * Hides the inherited read-only Oid behind a settable one declared with new.
 */
namespace Selratia.Produce.Cq.Entities.Legacy
{
    public interface IColorQualityEntity<TOid> : IColorQualityHasReadableOid<TOid>
    {
        new TOid Oid { get; set; }
    }
}
