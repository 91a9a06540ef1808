/*
 * Produces clipboard text for samples given by OID. The samples are loaded through a
 * ColibriSampleGridView, and each row is wrapped as an ISample backed by its own dataset and added
 * to an ExportSamples. SampleCopy then formats the set with the default format and the database
 * info XML.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Domain.Constants;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class SampleDsExportToClipboard : ISampleDsExportToClipboard
    {
        public string Copy(List<Guid> oids, OverrideErrorOrWarning overrideErrorOrWarning)
        {
            var sampleGridView = new ColibriSampleGridView(oids);
            var exportSamples = new ExportSamples();
            foreach (SampleDS.SampleRow sampleRow in sampleGridView.SampleBo.Sample)
            {
                ISample sample = new SampleImpl((SampleBO)sampleRow.Table.DataSet, sampleRow);
                exportSamples.AddSample(sample, true, null);
            }

            var ds = CommandBase.CreateDatabaseInfoDs();
            string xml = ds.GetXml();
            // This key literal is the same one SampleDsPaste passes when pasting.
            return SampleCopy.GetCopyString(exportSamples, "{9191E212-59E2-4091-8AF3-AE27412B93F9}", COPY_EXPORT_FORMAT.Default, xml,
                overrideErrorOrWarning);
        }
    }
}
