/*
 * Converts a report layout from a stream into XML layout form by loading it into this report
 * instance and saving it back out. The input is buffered first, and failures are logged and
 * rethrown so the caller still sees them.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DevExpress.XtraReports.Configuration;
using DevExpress.XtraReports.UI;

namespace Selratia.ReportConverter.Startup
{
    public class ReportConversionService : XtraReport
    {
        public async Task<MemoryStream> ConvertFromCodeDomToXmlAsync(Stream reportStream)
        {
            try
            {
                var reportInputMemoryStream = new MemoryStream();
                // Copying into a memory stream rewound to zero gives LoadLayout an input that
                // starts at its first byte.
                await reportStream.CopyToAsync(reportInputMemoryStream).ConfigureAwait(false);
                reportInputMemoryStream.Position = 0;

                // NOTE: Don't move this lower, it's a requirement before loading the report here: https://documentation.devexpress.com/#XtraReports/DevExpressXtraReportsConfigurationSettings_AllowCodeDomLayoutDeserializationtopic
                Settings.Default.AllowCodeDomLayoutDeserialization = true;
                LoadLayout(reportInputMemoryStream);

                var reportResultMemoryStream = new MemoryStream();
                SaveLayoutToXml(reportResultMemoryStream);
                // Rewound so the caller reads the XML from the beginning.
                reportResultMemoryStream.Position = 0;

                return reportResultMemoryStream;
            }
            catch(Exception e)
            {
                Console.WriteLine("Could not convert from CodeDOM to XML. {0}", e);
                throw;
            }
        }
    }
}
