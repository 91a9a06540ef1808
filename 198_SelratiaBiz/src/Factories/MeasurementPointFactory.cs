/*
 * Creates blank Measurement_Point entities through the shared base, each with a new sequential Oid
 * and the Added state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class MeasurementPointFactory : EntityFactoryBase<Measurement_Point>, IMeasurementPointFactory
    {
        #region IMeasurementPointFactory

        public Measurement_Point CreateMeasurement_Point()
        {
            return Create();
        }

        #endregion
    }
}
