/*
 * Describes one spectral curve: jagged double data, curve type, over-black flag and specular mode.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

public interface ISpectralCurve
{
    string Name { get; }
    Guid Oid { get; }
    Guid? AssociatedMeasurementOid { get; }
    double[][] Data { get; }
    SpectrumCurveType CurveType { get; }
    bool IsOverBlack { get; }
    SpectralCurveSpecularEnum Specular { get; }
}

public enum SpectralCurveSpecularEnum
{
    /// <summary>
    /// Zero, the enum default, maps to Undefined rather than a real mode.
    /// </summary>
    Undefined = 0,
    Included = 1,
    Excluded = 2
}
