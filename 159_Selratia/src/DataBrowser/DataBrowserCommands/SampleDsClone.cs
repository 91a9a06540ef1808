/*
 * Clones samples for the clipboard by gathering the listed OIDs into an ExportSamples.
 * CommandSampleClone.CloneSamples then produces the string from it together with the database info
 * XML.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.Collections.Generic;
    using Selratia.BusinessObject.Export;
    using Selratia.Domain.Constants;
    using Selratia.Framework.Architecture;
    using Selratia.Library.Backend.Abstractions.Interfaces;

    public class SampleDsClone : ISampleDsClone
    {
        public string CloneSamples(
            List<Guid> sampleOids,
            string clipboardKey,
            OverrideFatalError sampleCopyErrorHandler)
        {
            // A null OID list is rejected before anything is exported.
            Check.ArgumentNullCheck(sampleOids, nameof(sampleOids), "CloneSamples");

            var exportSamples = new ExportSamples();
            exportSamples.AddSamples(sampleOids);
            var ds = CommandBase.CreateDatabaseInfoDs();
            string xml = ds.GetXml();
            return CommandSampleClone.CloneSamples(exportSamples, sampleCopyErrorHandler, clipboardKey, xml);
        }
    }
}
