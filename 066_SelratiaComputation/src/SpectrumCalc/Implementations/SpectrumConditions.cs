/*
 * A plain settable record of spectrum metadata such as grid, units, instrument and aperture,
 * exposed through ISpectrumConditions; it checks none of its values.
 */
namespace Selratia.Computation.SpectrumCalc.Implementations;

using System;
using Selratia.Domain.Interfaces.Computation;

/// <summary>
/// The spectrum conditions.
/// </summary>
public class SpectrumConditions : ISpectrumConditions
{
    public Guid SpectrumConditionsOid { get; set; }

    public string Specular { get; set; }

    public string Geometry { get; set; }

    public string Mode { get; set; }

    /// <summary>
    /// FirstValue, Step and ValuesCount describe the wavelength grid, but nothing here keeps
    /// ValuesCount consistent with the other two.
    /// </summary>
    public int FirstValue { get; set; }

    public int Step { get; set; }

    public int ValuesCount { get; set; }

    public string XUnit { get; set; }

    public string YUnit { get; set; }

    public string Origin { get; set; }

    public string InstrumentSupplier { get; set; }

    public string InstrumentType { get; set; }

    public string InstrumentSerialNumber { get; set; }

    public string OriginInfo { get; set; }

    public string Aperture { get; set; }

    public int CutOff { get; set; }
}
