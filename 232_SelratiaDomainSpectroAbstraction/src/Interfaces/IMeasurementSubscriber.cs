namespace Selratia.Domain.SpectroAbstraction.Interfaces
{
    /// <summary>
    /// A view model that registers with IMeasurementApiV1 for measurements, selected-spectro and
    /// metadata changes; the API keys each registration by its subscriber.
    /// </summary>
    public interface IMeasurementSubscriber
    {
    }
}
