/*
 * Abstract data kind that holds one spectrum. TypeEnum is fixed to Single, so subclasses supply
 * only SpectralData.
 */
using System.Collections.Generic;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2.MeasurementTypes;

public abstract class ReadOnlySpectroSingle : IReadOnlySpectroData
{
    public abstract IReadOnlyCollection<double> SpectralData { get; }

    public SpectroDataEnum TypeEnum => SpectroDataEnum.Single;
}
