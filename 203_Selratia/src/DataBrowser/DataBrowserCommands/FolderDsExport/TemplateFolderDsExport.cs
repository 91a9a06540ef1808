/*
 * Exports a template folder by loading its result data set through the shared helper for the given
 * format, then serializing the folder and results into a pipe-separated clipboard string.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public static class TemplateFolderDsExport
{
    public static string CopyTemplateFolder(
        FolderDS fds,
        string stringKeyForDataCheckClipBoard,
        COPY_EXPORT_FORMAT copyExportFormat,
        string dbInfo)
    {
        var resultds = FolderDsImportExportShared.GetResultDataSet(fds, copyExportFormat);

        return FolderDsImportExportShared.GetClipboardString(
            [fds, resultds],
            stringKeyForDataCheckClipBoard,
            dbInfo
        );
    }
}
