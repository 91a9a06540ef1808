/*
 * Carries a nullable relative ink film thickness for export.
 */
namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportThicknessInfo
{
    double? RelativeInkFilmThickness { get; }
}
