/*
 * Immutable, logic-free IColorCoordinateData record filled through object initializers. Unlike
 * ColorCoordinateReport it computes nothing, so every value, including Name and SpectrumData, is
 * exactly what the creator supplies, and unset members keep their defaults of zero or null.
 */
using Selratia.Domain.Interfaces.Biz.Reporting;

namespace Selratia.Domain.Reporting
{
    public class ColorCoordinateReportBasic : IColorCoordinateData
    {
        public string Illuminant { get; init; }
        public int Observer { get; init; }
        public double L { get; init; }
        public double a { get; init; }
        public double b { get; init; }
        public double C { get; init; }
        public double h { get; init; }
        public double X { get; init; }
        public double Y { get; init; }
        public double Z { get; init; }
        public double x { get; init; }
        public double y { get; init; }
        public double L_hunter { get; init; }
        public double a_hunter { get; init; }
        public double b_hunter { get; init; }
        public double Contrast { get; init; }
        public string Name { get; init; }
        public ISpectrumData SpectrumData { get; init; }
    }
}
