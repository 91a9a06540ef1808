/*
 * Parses command-line flags and checks a fixed converter id. It then reads a Base64-encoded report
 * from the given file, converts it to XML layout and overwrites the same file with the Base64
 * result, printing a completion marker last.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.ReportConverter.Startup
{
    public class ReportConverterMain
    {
        public async Task StartAsync(string[] args, CancellationToken ct)
        {
            Console.WriteLine("Starting report converter main.");

            var reportConverterId = "";
            var tempReportFileName = "";
            // Each flag takes the next argument as its value. A flag in the last position is
            // ignored, and a repeated flag keeps its last value.
            for (int i = 0; i < args.Length; i++)
            {
                if(args[i] == "--report-converter-id" && args.Length > i+1)
                {
                    reportConverterId = args[i+1];
                }

                if(args[i] == "--report-file" && args.Length > i+1)
                {
                    tempReportFileName = args[i+1];
                }
            }

            // A missing or malformed id fails TryParse, so those cases and any non-matching id
            // stop the run before the file is touched.
            if(!Guid.TryParse(reportConverterId, out var passedInId) || passedInId != new Guid("47EAC011-B98C-46FA-B38B-A4EED5D2C867"))
            {
                Console.WriteLine("Could not read command line arguments for report conversion. id: '{0}'", reportConverterId);
                throw new Exception("Invalid arguments (not allowed)");
            }

            if(string.IsNullOrWhiteSpace(tempReportFileName))
            {
                Console.WriteLine("Could not read command line arguments for report conversion. report-file: '{0}'", tempReportFileName);
                throw new Exception("Invalid input arguments - could not find '/report:'");
            }

            Console.WriteLine("Start to read file: '{0}'", tempReportFileName);
            // The file holds Base64 text that is decoded to bytes. Invalid Base64 throws
            // FormatException, which propagates to the caller.
            var reportStreamInput = new MemoryStream(Convert.FromBase64String(File.ReadAllText(tempReportFileName)));
            var reportOutput = await new ReportConversionService().ConvertFromCodeDomToXmlAsync(reportStreamInput).ConfigureAwait(false);

            var outputBase64 = Convert.ToBase64String(reportOutput.ToArray());
            Console.WriteLine("Report converted: '{0}'", outputBase64);
            File.WriteAllText(tempReportFileName, outputBase64);
            Console.WriteLine("--completed-report");
        }
    }
}
