using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

/// <summary>
/// Copies report template folders together with their stored images.
/// </summary>
public static class ReportTemplateFolderDsExport
{
    public static string CopyReportTemplateFolder(
        FolderDS fds,
        string stringKeyForDataCheckClipBoard,
        string dbInfo)
    {
        var myReportTemplateDs = GetReportSettingsDataSet(fds);

        ImageDO imageDO = new ImageDO();
        var myDataset = new ImageDS();

        foreach (var myReportTemplateRow in myReportTemplateDs.ReportSettings)
        {
            // Images are collected per report template into one ImageDS, so a folder with no
            // templates yields an empty image set.
            imageDO.GetImages(myDataset, myReportTemplateRow.ReportSettings_OID);
        }

        imageDO.Dispose();

        return FolderDsImportExportShared.GetClipboardString(
            [fds, myReportTemplateDs, myDataset],
            stringKeyForDataCheckClipBoard,
            dbInfo
        );
    }

    /// <summary>
    /// Return an Dataset containing data for export a report template folder.
    /// </summary>
    /// <returns>The Primary  DataSet</returns>
    private static ReportSettingsDS GetReportSettingsDataSet(FolderDS fds)
    {
        var b = InplaceBlobber.Instance;

        // Make sure all the data is loaded in the dataset before returning it.
        // This is important for cross threading.
        var myDataset = new ReportSettingsDS();
        var reportSettingsDO = new ReportSettingsDO();

        foreach (var row in fds.Folder)
        {
            var tempDataset = new ReportSettingsDS();
            reportSettingsDO.GetReportSettingsByFolder(tempDataset, row.Folder_OID);
            // Each folder is read into a fresh data set and then merged, so rows from several
            // folders add up in one result.
            DataSetHelper.FastMerge(myDataset, tempDataset);
        }

        reportSettingsDO.Dispose();

        // Blobs are loaded now rather than on first access.
        b.PreloadAllBlobs(myDataset.ReportSettings);
        return myDataset;
    }
}
