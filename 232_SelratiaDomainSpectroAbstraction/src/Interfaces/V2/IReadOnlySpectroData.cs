/*
 * Common base for measurement data. In the shown subclasses, TypeEnum reports Single or SciSce.
 */
using Selratia.Domain.SpectroAbstraction.Interfaces.V2.MeasurementTypes;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2
{
    public interface IReadOnlySpectroData
    {
        SpectroDataEnum TypeEnum { get; }
    }
}
