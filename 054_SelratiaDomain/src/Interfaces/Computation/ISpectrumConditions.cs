/*
 * Declares a mutable record of measurement conditions identified by a Guid. It uses strings for
 * specular, geometry, mode, units, origin, instrument and aperture, and integers for first value,
 * step, value count and cut-off.
 */
using System;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrumConditions
{
    Guid SpectrumConditionsOid { get; set; }
    string Specular { get; set; }
    string Geometry { get; set; }
    string Mode { get; set; }
    /// <summary>
    /// FirstValue, Step and ValuesCount match the integer inputs of
    /// IResolutionStringHelper.ResolutionString.
    /// </summary>
    int FirstValue { get; set; }
    int Step { get; set; }
    int ValuesCount { get; set; }
    string XUnit { get; set; }
    string YUnit { get; set; }
    string Origin { get; set; }
    string InstrumentSupplier { get; set; }
    string InstrumentType { get; set; }
    string InstrumentSerialNumber { get; set; }
    string OriginInfo { get; set; }
    string Aperture { get; set; }
    int CutOff { get; set; }
}
