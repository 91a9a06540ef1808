using System.Collections.Generic;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// Provides API for spectrometers that need a stack of reference standards
/// for an additional transmission correction.
/// </summary>
public interface ICanSetReferenceStandards
{
    /// <summary>
    /// Sets the reference standards that are used to correct
    /// the transmission, if a spectrometer uses such an antiflux principle.
    /// </summary>
    IList<double[]> ReferenceStandardSpectralDataList { set; }
}
