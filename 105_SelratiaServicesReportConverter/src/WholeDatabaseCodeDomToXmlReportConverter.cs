/*
 * Converts the stored report designs of every report type into XML and saves them back to the
 * repository. One task per report type loads that type's ReportSettings, sends each non-empty,
 * non-XML design through ICodeDomToXmlReportConverter, and saves the whole list. All type tasks
 * run concurrently and are awaited together. Errors are caught per report, per type and overall
 * and are only logged, so a failed report keeps its old design while the others carry on.
 */
namespace Selratia.Services.ReportConverter;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

public class WholeDatabaseCodeDomToXmlReportConverter : IWholeDatabaseCodeDomToXmlReportConverter
{
    private readonly IColibriLoggerSingleton      logger;
    private readonly IReportSettingsRepository    reportSettingsRepository;
    private readonly ICodeDomToXmlReportConverter codeDomToXmlReportConverter;

    public WholeDatabaseCodeDomToXmlReportConverter(IColibriLoggerSingleton logger, IReportSettingsRepository reportSettingsRepository, ICodeDomToXmlReportConverter codeDomToXmlReportConverter)
    {
        this.logger                    = logger;
        this.reportSettingsRepository  = reportSettingsRepository;
        this.codeDomToXmlReportConverter = codeDomToXmlReportConverter;
    }

    public async Task ConvertAllReportSettingsOnDatabaseAsync(CancellationToken ct)
    {
        try
        {
            this.logger.Info("Starting to convert all DevExpress ReportSettings to the new XML format.");
            var reportTypes = ReportTypeSafe.GetAll();
            var tasks       = new List<Task>();
            foreach(var reportTypeSafe in reportTypes)
            {
                // Each type runs on its own task, so several child converter processes can run at
                // the same time through the shared converter instance.
                var task = Task.Run(async () => { await this.ConvertReportSettingsOnDatabaseAsync(reportTypeSafe, ct); }, ct);
                tasks.Add(task);
            }

            // Every per-type method catches its own errors, so this catch mostly sees cancellation
            // before a task has started.
            await Task.WhenAll(tasks).ConfigureAwait(false);
            this.logger.Info("Finished converting all DevExpress ReportSettings to the new XML format.");
        }
        catch(Exception ex)
        {
            this.logger.Error( "Converting all DevExpress reports on the database from CodeDOM to XML failed.", ex);
        }
    }

    private async Task ConvertReportSettingsOnDatabaseAsync(ReportTypeSafe reportTypeSafe, CancellationToken ct)
    {
        try
        {
            var filter = new ReportSettingsFilterSet();
            filter.AddReportTypes(reportTypeSafe.TypeEnum);
            // The filter restricts the query to the single type handled by this task, so no report
            // is converted twice across tasks.
            IList<ReportSettings> reports = await this.reportSettingsRepository.GetByFilterAsync(filter, ct).ConfigureAwait(false);

            this.logger.DebugFormat("Loading '{0}' ReportSettings of type '{1}'.", reports.Count, reportTypeSafe.TypeEnum);
            foreach(ReportSettings reportSettings in reports)
            {
                try
                {
                    // Skipped designs are left unchanged but are still part of the list that gets
                    // saved.
                    if(reportSettings.ReportDesign == null || reportSettings.ReportDesign.Length == 0)
                    {
                        this.logger.DebugFormat("No report design on report '{0}' ({1}).", reportSettings.Name, reportSettings.Oid);
                        continue;
                    }

                    var stream = new MemoryStream(reportSettings.ReportDesign);
                    // The design is decoded only to detect its format; the converter still
                    // receives the raw bytes through the same stream.
                    var xml    = Encoding.UTF8.GetString(stream.ToArray());
                    // The marker may appear anywhere, in any letter case; for example, a design
                    // containing "<?XML version" is treated as already converted.
                    if (xml.Contains("<?xml", StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.logger.DebugFormat("Report design on report '{0}' ({1}) is already converted.", reportSettings.Name, reportSettings.Oid);
                        continue;
                    }
                    // Whitespace cannot contain "<?xml", so running this check after the XML check
                    // skips the same designs.
                    if(string.IsNullOrWhiteSpace(xml))
                    {
                        this.logger.DebugFormat("Report design on report '{0}' ({1}) is empty.", reportSettings.Name, reportSettings.Oid);
                        continue;
                    }

                    Stream                  convertedReportFileStream    = await this.codeDomToXmlReportConverter.ConvertReportAsync(stream, ct).ConfigureAwait(false);
                    MemoryStream convertedMemoryStream = new MemoryStream();
                    await convertedReportFileStream.CopyToAsync(convertedMemoryStream, ct).ConfigureAwait(false);
                    // This changes only the in-memory entity; the change is persisted by the
                    // single save after the loop.
                    reportSettings.ReportDesign  = convertedMemoryStream.ToArray();
                }
                catch(Exception ex)
                {
                    // After a failure the report keeps its original design bytes and is saved as
                    // it was.
                    this.logger.ErrorFormat("Converting report setting '{0}' ({1}) failed. Error: {2}.", reportSettings.Name, reportSettings.Oid, ex);
                }
            }

            // One save per type writes every loaded report, converted or not; if loading or saving
            // throws, the whole type is logged as failed.
            await this.reportSettingsRepository.SaveAsync(reports, ct).ConfigureAwait(false);
            this.logger.DebugFormat("Successfully saved '{0}' ReportSettings of type '{1}'.", reports.Count, reportTypeSafe.TypeEnum);
        }
        catch(Exception e)
        {
            this.logger.ErrorFormat("Converting report settings types '{0}' failed with error '{1}'.", reportTypeSafe.TypeEnum, e);
        }
    }
}
