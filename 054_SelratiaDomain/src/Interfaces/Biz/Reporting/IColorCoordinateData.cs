/*
 * Read-only reporting data for one color under a given illuminant and observer. It holds CIE L a b
 * and C h, X Y Z, x y chromaticity, Hunter L a b, contrast, a name and optional spectrum data.
 */
namespace Selratia.Domain.Interfaces.Biz.Reporting;

public interface IColorCoordinateData
{
    string? Illuminant { get; }
    int Observer { get; }
    double L { get; }
    double a { get; }
    double b { get; }
    double C { get; }
    double h { get; }
    double X { get; }
    double Y { get; }
    double Z { get; }
    double x { get; }
    double y { get; }

    double L_hunter { get; }
    double a_hunter { get; }
    double b_hunter { get; }

    double Contrast { get; }
    string? Name { get; }
    ISpectrumData? SpectrumData { get; }
}
