/*
 * Abstract data kind that holds two spectra, SCI and SCE. TypeEnum is fixed to SciSce, so
 * subclasses supply only the two collections.
 */
using System.Collections.Generic;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2.MeasurementTypes;

public abstract class ReadOnlySpectroSciSce : IReadOnlySpectroData
{
    public abstract IReadOnlyCollection<double> SciSpectralData { get; }
    public abstract IReadOnlyCollection<double> SceSpectralData { get; }
    public SpectroDataEnum TypeEnum => SpectroDataEnum.SciSce;
}
