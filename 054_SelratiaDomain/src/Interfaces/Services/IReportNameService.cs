/*
 * Declares report file naming. Sample and recipe report base names are built without an extension,
 * and GetReportExtension supplies the extension separately.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.Interfaces.Services;

public interface IReportNameService
{
    string GetSampleReportFileNameWithoutExtension(Result result);

    string GetRecipeReportFileNameWithoutExtension(Result result, IPreviewSearchResult searchResult, IColorantSetPreview colorantSetPreview);

    string GetReportExtension();
}
