/*
 * Immutable IMeasurementData record set through object initializers, with no logic of its own. It
 * holds one measurement's header details, its list of colour coordinate entries and a rendered
 * spectrum chart as raw bytes.
 */
namespace Selratia.Domain.Reporting
{
    using Selratia.Domain.Interfaces.Biz.Reporting;

    public class MeasurementDataBasic : IMeasurementData
    {
        public string Name { get; init; }
        public List<IColorCoordinateData> ColorCoordinateData { get; init; }
        public string UserName { get; init; }
        public DateTime Date { get; init; }
        public string Geometry { get; init; }
        public string Instrument { get; init; }
        public string SerialNo { get; init; }
        public string Aperture { get; init; }
        public string Specular { get; init; }
        public string Resolution { get; init; }
        public string FilterType { get; init; }
        public byte[] SpectrumChartImage { get; init; }
    }
}
