/*
 * Reads L, a, b, C and h from an export sample row and builds a color from whichever pair is
 * complete. NaN marks a missing value.
 */
using Selratia.Biz.Datasets;
using Selratia.Colorimetry;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.ImportExport;

public class CieLabFromExportSampleDsExtractor
{
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;

    public CieLabFromExportSampleDsExtractor(IColorCoordinateCalculator colorCoordinateCalculator)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
    }

    /// <summary>
    /// Checks run in this order: a NaN L gives null; a and b both present take priority over C and
    /// h. For example, L=50, a=NaN, b=10, C=20, h=30 uses LCh.
    /// </summary>
    public IColorCoordLabCh GetColor(ExportSampleDS.SampleRow sampleRow)
    {
        sampleRow.GetLabCh(out double l, out double a, out double b, out double c, out double h);

        if (double.IsNaN(l))
        {
            return null;
        }

        // If neither a/b nor C/h is complete, the method falls through to return null.
        if (!double.IsNaN(a) && !double.IsNaN(b))
        {
            return colorCoordinateCalculator.LabChFromLab(l, a, b);
        }

        if (!double.IsNaN(c) && !double.IsNaN(h))
        {
            return colorCoordinateCalculator.LabChFromLCh(l, c, h);
        }

        return null;
    }
}
