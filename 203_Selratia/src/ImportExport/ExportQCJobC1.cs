using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject.Export;
using Selratia.QC.Model;

namespace Selratia.ImportExport;

/// <summary>
/// Enterprise export of QC jobs (used by the data browser command and the QC window):
/// the jobs' QC data flattened by ExportQCJobEnterprise into an ExportQCJobDS and written to the
/// user's QC job export file (UserSettings.ExportQCJobFile) - through the user's QC job export
/// style sheet (UserSettings.ExportQCJobStyleSheet) when one is set, else as the data set's own
/// XML, as the sample and recipe exports write theirs.
/// </summary>
public class ExportQCJobC1
{
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ExportQCJobC1));

    /// <summary>
    /// Exports one job; see Export(ICollection&lt;IJob&gt;).
    /// </summary>
    public bool Export(IJob job)
    {
        return Export(new List<IJob> { job });
    }

    /// <summary>
    /// Exports the jobs into the export file; false when there is no job, no export file is set
    /// or writing fails (the error is logged).
    /// </summary>
    public bool Export(ICollection<IJob> jobs)
    {
        var jobList = jobs?.Where(j => j != null).ToList() ?? new List<IJob>();
        if (jobList.Count == 0)
        {
            return false;
        }

        var settings = UserSettings.Instance;
        string exportFile = settings.ExportQCJobFile;
        if (string.IsNullOrEmpty(exportFile))
        {
            Log.Warn("No QC job export file set in the user settings - nothing exported.");
            return false;
        }

        try
        {
            var export = new ExportQCJobEnterprise();
            export.AddQcDatas(jobList.Select(j => (IQCData)new QcData(j)));
            export.CalculateExportData();
            var exportDs = export.ExportQcJobDs;

            string styleSheet = settings.ExportQCJobStyleSheet;
            if (string.IsNullOrEmpty(styleSheet))
            {
                exportDs.WriteXml(exportFile);
            }
            else
            {
                var transform = new XslCompiledTransform();
                transform.Load(styleSheet);
                using var input = XmlReader.Create(new StringReader(exportDs.GetXml()));
                using var output = File.CreateText(exportFile);
                transform.Transform(input, null, output);
            }

            Log.Info($"{jobList.Count} QC job(s) exported to {exportFile}");
            return true;
        }
        catch (Exception ex)
        {
            Log.Error($"QC job export to {exportFile} failed: {ex.Message}", ex);
            return false;
        }
    }
}
