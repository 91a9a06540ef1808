/*
 * Exposes one measurement's read-only report data: who took it and when, instrument settings as
 * display strings, and the color coordinates it yields.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface IMeasurementData
    {
        string Name { get; }
        /// <summary>
        /// The property has no setter, but List&lt;T&gt; is mutable, so callers can still add or
        /// remove coordinates.
        /// </summary>
        List<IColorCoordinateData> ColorCoordinateData { get; }
        string UserName { get; }
        DateTime Date { get; }
        string Geometry { get; } //d/8 normal, CRI, with/without UV
        string Instrument { get; }
        string SerialNo { get; }
        string Aperture { get; }
        string Specular { get; }
        string Resolution { get;}
        string FilterType { get; }
    }
}
