/*
 * Preview element carrying a settable report type enum value.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewReportSettings : IPreviewElement
{
    ReportTypeEnum ReportType { get; set; }
}
