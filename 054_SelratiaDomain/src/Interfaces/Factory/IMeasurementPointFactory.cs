/*
 * Declares a parameterless CreateMeasurement_Point besides the base entity factory members.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IMeasurementPointFactory : IEntityFactoryBase<Measurement_Point>
    {
        Measurement_Point CreateMeasurement_Point();
    }
}
