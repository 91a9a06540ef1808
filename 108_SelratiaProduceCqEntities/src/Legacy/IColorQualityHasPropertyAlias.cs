/*
 * Requires a readable string PropertyAlias; the interface declares no setter.
 */
namespace Selratia.Produce.Cq.Entities.Legacy
{
    public interface IColorQualityHasPropertyAlias
    {
        public string PropertyAlias { get; }
    }
}
