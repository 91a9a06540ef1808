namespace Selratia.Domain.Interfaces.Domain
{
    public interface IModifiable
    {
        /// <summary>
        ///     This makes it impossible to discern new child entities from
        ///     those that were already there.
        /// </summary>
        void SetTrackingStateToModified();
    }
}
