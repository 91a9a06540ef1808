/*
 * Declares a parameterless factory method for Units formulation-parameter entities.
 */
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Domain.Interfaces.Factory;

public interface IUnitsFactory : IEntityFactoryBase<Units>
{
    Units CreateUnits();
}
