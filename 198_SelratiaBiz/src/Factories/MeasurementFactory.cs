/*
 * Creates blank Measurement entities, each with a new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;


namespace Selratia.Biz.Factories
{
    public class MeasurementFactory : EntityFactoryBase<Measurement>, IMeasurementFactory
    {
        #region IMeasurementFactory

        public Measurement CreateMeasurement()
        {
            return Create();
        }

        #endregion
    }
}
