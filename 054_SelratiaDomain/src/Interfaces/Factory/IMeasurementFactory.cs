/*
 * Declares a parameterless CreateMeasurement besides the base entity factory members.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IMeasurementFactory : IEntityFactoryBase<Measurement>
    {
        Measurement CreateMeasurement();
    }
}
