/*
 * Carries one optional relative ink film thickness for export, and null means no value.
 */
using Selratia.Domain.Interfaces.Biz.ImportExport;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportThicknessInfo : IExportThicknessInfo
{
    public ExportThicknessInfo(double? relativeInkFilmThickness)
    {
        RelativeInkFilmThickness = relativeInkFilmThickness;
    }

    public double? RelativeInkFilmThickness { get; }
}
