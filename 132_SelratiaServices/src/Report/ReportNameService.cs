/*
 * Builds report file names. Recipe and sample reports both take the result's Name as it is, and
 * the extension is always ".pdf".
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Report;

public class ReportNameService : IReportNameService {
    /// <summary>
    /// The search result and colorant preview are not used here. The method is virtual, so a
    /// subclass can use them.
    /// </summary>
    public virtual string GetRecipeReportFileNameWithoutExtension(Result result,
                                                                   IPreviewSearchResult searchResult,
                                                                   IColorantSetPreview colorantSetPreview) {
        return result.Name;
    }

    public virtual string GetSampleReportFileNameWithoutExtension(Result result) {
        return result.Name;
    }

    public string GetReportExtension() {
        return ".pdf";
    }
}
