using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Service for handling and retrieving measurements data
/// </summary>
public interface IMeasurementService
{
    /// <summary>
    /// Retrieves the Lab values from the first overwhite spectrum in the list.
    /// </summary>
    IColorCoordLabCh GetLab(IList<OverwhiteSpectrum> spectra);
}
