/*
 * Collects every sample of the given folders into one SampleBO, together with the full shade and
 * dependent samples they reference, and serializes it for the clipboard or an export. Dependents
 * are merged before the folder's own samples, and constraints are switched on only once everything
 * is merged. Shared blobs are loaded before the switch on the format picks Default clipboard text,
 * Cviz XML, permission-checked CXF through the delegate, or template XML. Any other format yields
 * an empty string.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer.SharedBlob;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Permissions;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public static class SampleFolderDsExport
{
    /// <summary>
    /// Callback that turns the collected samples into CXF text; it receives the error callback so
    /// it can report problems itself.
    /// </summary>
    public delegate string ExportCxf(SampleBO standards,
        OverrideErrorOrWarning overrideErrorOrWarning);

    #region CopyDataSourceFolder

    /// <summary>
    /// Copies the specified folder to the clipboard
    /// </summary>
    public static string CopySampleFolder(
        FolderDS fds,
        COPY_EXPORT_FORMAT copyExportFormatInternal,
        string stringKeyForDataCheckClipBoardInternal,
        string dbInfoXml,
        OverrideErrorOrWarning overrideErrorOrWarning,
        ExportCxf cxfExporter)
    {
        var sampleBo = new SampleBO();
        var m = new FastDataSetMerger(sampleBo);

        foreach (var row in fds.Folder)
        {
            var sampleDs = Samples.GetSamplesByFolder(row.Folder_OID);

            // add all full shade samples
            foreach (var sample in sampleDs.Sample)
            {
                var ds = Samples.GetSamplesByFullShadeSample(sample.Sample_OID);
                m.Merge(ds);

                // Each column listed in DependentSampleNames holds the OID of another sample; null
                // columns are skipped.
                foreach (string columnName in FolderDsImportExportShared.DependentSampleNames)
                {
                    if (!sample.IsNull(columnName))
                    {
                        Guid oid = (Guid)sample[columnName];
                        // A dependent is fetched only if it is neither merged yet nor part of this
                        // folder, since the folder's samples are merged afterwards anyway.
                        if (sampleBo.Sample.FindBySample_OID(oid) == null &&
                            sampleDs.Sample.FindBySample_OID(oid) == null)
                        {
                            var dependingSampleDs = Samples.GetSample(oid);
                            m.Merge(dependingSampleDs);
                        }
                    }
                }
            }

            // important, dataDuplication Service and Batch copy dependents sample before parent samples
            m.Merge(sampleDs);
        }

        // Constraints are enabled only after all merges, so intermediate merges whose references
        // are not yet satisfied do not fail. In ADO.NET, enabling them throws a
        // ConstraintException if any row still violates one.
        sampleBo.EnforceConstraints = true;

        SharedBlobManager.LoadSharedBlobIfNeeded(sampleBo.Sample, true);

        switch (copyExportFormatInternal)
        {
            case COPY_EXPORT_FORMAT.Default:
                return GetClipboardString(
                    [fds, sampleBo],
                    stringKeyForDataCheckClipBoardInternal,
                    dbInfoXml
                );

            case COPY_EXPORT_FORMAT.Cviz:
                CVizSampleBO cvizSampleBo = new CVizSampleBO(sampleBo);

                return cvizSampleBo.GetXml();

            case COPY_EXPORT_FORMAT.CXF:
                if (!ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal
                        .HasColibriPermission(Permission.CxfExportAllowed))
                {
                    overrideErrorOrWarning(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                    return "";
                }

                return cxfExporter(sampleBo, overrideErrorOrWarning);

            case COPY_EXPORT_FORMAT.Template:
                // The template output is the sample XML prefixed by a fixed identifier and a pipe.
                return "{864F535C-A86C-4701-8CC1-06BBABF47571}|" + sampleBo.GetXml();

            default:
                return "";
        }
    }
    #endregion

    /// <summary>
    /// Return the content of the given data sets as a string, which can be send to the clipboard.
    /// </summary>
    /// <param name="dataSets">The datasets which should be exported to the clipboard.</param>
    /// <param name="stringKeyForDataCheckClipBoard">The key for the info which data is contained in the clipboard</param>
    /// <param name="dbInfoXml">The xml metadata of the database</param>
    private static string GetClipboardString(System.Data.DataSet[] dataSets, string stringKeyForDataCheckClipBoard, string dbInfoXml)
    {
        // Result layout for key K, data sets A and B and metadata M: K|A\n|B\n|M, with each data
        // set compressed into the builder.
        System.Text.StringBuilder strInfo = new System.Text.StringBuilder(1024);

        strInfo.Append(stringKeyForDataCheckClipBoard);
        strInfo.Append('|');

        foreach (var dataSet in dataSets)
        {
            StreamCompressor.Compress(dataSet, strInfo);
            strInfo.Append("\n");
            strInfo.Append('|');
        }

        strInfo.Append(dbInfoXml); //metaData
        return strInfo.ToString();
    }
}
