/*
 * One-method contract: SetTrackingStateToDeleted takes no arguments and returns nothing.
 */
namespace Selratia.Produce.Cq.Entities.Legacy
{
    public interface IColorQualityDeletable
    {
        void SetTrackingStateToDeleted();
    }
}
