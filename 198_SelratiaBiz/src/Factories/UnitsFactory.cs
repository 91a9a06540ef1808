/*
 * Creates new Units entities of the formulation parameters blob by delegating to the inherited
 * base Create.
 */
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class UnitsFactory : EntityFactoryBase<Units>, IUnitsFactory
    {
        public Units CreateUnits()
        {
            return Create();
        }
    }
}
