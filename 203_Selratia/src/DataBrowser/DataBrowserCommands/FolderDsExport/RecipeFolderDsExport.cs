/*
 * Turns the results held in a folder into a clipboard or export string in the requested format.
 * CopyRecipeFolder loads the folder's result data set first, then branches. For Cviz and both CXF
 * formats, GetSampleBo rebuilds a SampleBO from the sample XML stored on each result row. Every
 * other format sends the folder, result and custom property data sets to the shared clipboard
 * serializer. The CXF branches check a user permission first and report a missing one through the
 * error callback.
 */
using System.Data;
using System.IO;
using System.Xml;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Permissions;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public static class RecipeFolderDsExport
{
    public static string CopyRecipeFolder(
        FolderDS fds,
        OverrideErrorOrWarning overrideErrorOrWarning,
        COPY_EXPORT_FORMAT copyExportFormat,
        SampleFolderDsExport.ExportCxf cxfExporter,
        ExportCxf3 cxf3Exporter,
        string stringKeyForDataCheckClipBoard,
        string dbInfo)
    {
        var resultds = FolderDsImportExportShared.GetResultDataSet(fds, copyExportFormat);

        if (copyExportFormat == COPY_EXPORT_FORMAT.Cviz)
        {
            var cvizSampleBo = ColorVizCopyRule(resultds);

            return cvizSampleBo.GetXml();
        }
        // CXF export ---------------------------------------------------------------------------------------------
        if (copyExportFormat == COPY_EXPORT_FORMAT.CXF)
        {
            // Without the CXF export permission, the user is warned through the callback and an
            // empty string is returned instead of an exception.
            if (!ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal
                    .HasColibriPermission(Permission.CxfExportAllowed))
            {
                overrideErrorOrWarning(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                return "";
            }

            var standardsBo = GetSampleBo(resultds);

            return cxfExporter(standardsBo, overrideErrorOrWarning);
        }

        if (copyExportFormat == COPY_EXPORT_FORMAT.CXF3)
        {
            if (!ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal
                    .HasColibriPermission(Permission.Cxf3ExportAllowed))
            {
                overrideErrorOrWarning(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                return "";
            }

            var standardsBo = GetSampleBo(resultds);

            // Unlike the CXF delegate, the CXF3 exporter takes a third flag, passed here as false.
            return cxf3Exporter(standardsBo, overrideErrorOrWarning, false);
        }

        // Other export formats -----------------------------------------------------------------------------------
        var prds = new PropertiesDS();

        using (CustomPropertiesDO cpDo = new CustomPropertiesDO())
        {
            // Custom properties are looked up per result, keyed by the Result_OID column, so the
            // properties data set covers only this folder's results.
            cpDo.GetProperty(prds, resultds.Result, resultds.Result.Result_OIDColumn);
        }

        return FolderDsImportExportShared.GetClipboardString(
            [fds, resultds, prds],
            stringKeyForDataCheckClipBoard,
            dbInfo
        );
    }

    private static CVizSampleBO ColorVizCopyRule(ResultDS resultDs) =>
        new CVizSampleBO(GetSampleBo(resultDs));

    private static SampleBO GetSampleBo(ResultDS resultDs)
    {
        var sampleBo = new SampleBO();
        var m = new FastDataSetMerger(sampleBo);

        // there maybe more than one record for a result, if samples were unpaired
        ResultDS.ResultRow prevResultRow = null;
        var dv = new DataView(resultDs.Result);
        // Sorting by OID groups the rows of one result together, and Sequence DESC puts the row
        // with the highest sequence first. For rows A/1 and A/2, A/2 is read and A/1 is skipped by
        // the check below.
        dv.Sort = "Result_OID, Sequence DESC";

        for (int i = 0; i < dv.Count; i++)
        {
            var resultRow = (ResultDS.ResultRow)dv[i].Row;

            // Only the first row of each Result_OID group is processed. Later rows of the same
            // result only update prevResultRow.
            if (prevResultRow == null || !Equals(resultRow["Result_OID"], prevResultRow["Result_OID"]))
            {
                var dependentSampleBo = new SampleBO();
                // DependingSamples holds the result's samples as XML, which is read into a fresh
                // SampleBO for each result.
                dependentSampleBo.ReadXml(new XmlTextReader(new StringReader(resultRow.DependingSamples)));

                for (int j = 0; j < dependentSampleBo.Sample.Count; j++)
                {
                    // A full shade sample is merged once; one whose OID is already in the output
                    // is not merged again.
                    if (dependentSampleBo.Sample[j].SampleType == (int)SAMPLE_TYPE.FULLSHADE_SMPL
                        && sampleBo.Sample.FindBySample_OID(dependentSampleBo.Sample[j].Sample_OID) == null)
                    {
                        // there may an sample wit the same ID for a R9000 sample and so we have to copy them anyway
                        var ds = dependentSampleBo.SelectSamples_BySample_OID([dependentSampleBo.Sample[j].Sample_OID]);
                        m.Merge(ds);
                    }
                }

                // The physical sample takes precedence over the predicted one. The copied sample
                // is renamed to the result's name before merging.
                if (!resultRow.IsPhysical_Sample_OIDNull())
                {
                    var sds = dependentSampleBo.SelectSamples_BySample_OID([resultRow.Physical_Sample_OID]);
                    sds.Sample[0].Name = resultRow.Name;
                    m.Merge(sds);
                }
                else if (!resultRow.IsPredicted_Sample_OIDNull())
                {
                    var sds = dependentSampleBo.SelectSamples_BySample_OID([resultRow.Predicted_Sample_OID]);
                    sds.Sample[0].Name = resultRow.Name;
                    m.Merge(sds);
                }
            }

            prevResultRow = resultRow;
        }

        return sampleBo;
    }
}
