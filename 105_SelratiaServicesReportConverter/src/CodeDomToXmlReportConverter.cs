/*
 * Converts a report design stream by handing it to an external converter executable through a
 * temporary file, then returns the converted bytes. The input is copied, Base64-encoded and
 * written to a randomly named file in the directory from the path provider. The child process gets
 * that file path as an argument, and its standard output is gathered into a StringBuilder that the
 * polling loop reads. Once the completion marker appears, the same file is read back as Base64,
 * deleted and decoded into a new MemoryStream. Any failure is logged together with the gathered
 * output and rethrown, with that output as the exception message.
 */
namespace Selratia.Services.ReportConverter;

using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.WindowsProcess;

public class CodeDomToXmlReportConverter : ICodeDomToXmlReportConverter
{
    private readonly IColibriLoggerSingleton                  logger;
    private readonly ICodeDomToXmlReportConverterPathProvider codeDomToXmlReportConverterPathProvider;
    /// <summary>
    /// Pause between two polls of the child process; the constructor fixes it at 200 ms.
    /// </summary>
    private readonly TimeSpan                                 waitTime;

    public CodeDomToXmlReportConverter(IColibriLoggerSingleton logger, ICodeDomToXmlReportConverterPathProvider codeDomToXmlReportConverterPathProvider)
    {
        this.logger                               = logger;
        this.codeDomToXmlReportConverterPathProvider = codeDomToXmlReportConverterPathProvider;
        this.waitTime                             = TimeSpan.FromMilliseconds(200);
    }

    public async Task<Stream> ConvertReportAsync(Stream inputStream, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(inputStream);

        // Declared outside the try so the catch block can still log whatever the child printed
        // before the failure and use it as the message.
        StringBuilder processOutput = new StringBuilder();

        try
        {
            var memoryStream = new MemoryStream();
            // Rewinds the input so the whole stream is copied even if the caller has already read
            // from it; this requires a seekable stream.
            inputStream.Position = 0;
            await inputStream.CopyToAsync(memoryStream, ct).ConfigureAwait(false);

            // Base64 keeps the file as text; the result is read back from the same file and
            // decoded from Base64 the same way.
            var                 fileContentAsBase64 = Convert.ToBase64String(memoryStream.ToArray());            
            var                 directoryPath = codeDomToXmlReportConverterPathProvider.GetTempFileDirectory();
            string              executableDirectory = codeDomToXmlReportConverterPathProvider.GetExecutableDirectory();
            string              executablePath = Path.Combine(executableDirectory, "ReportConverter", "Selratia.ReportConverter.Startup.exe");
            // GetTempFileDirectory already ends in a backslash, so plain concatenation yields a
            // full path.
            var tempFilePath = directoryPath + GetRandomFileName();
            this.logger.DebugFormat("Temp file path for report conversion: '{0}'", tempFilePath);
            await File.WriteAllTextAsync(tempFilePath, fileContentAsBase64, ct).ConfigureAwait(false);

            using(var processRunner = new ChildProcessRunner())
            {
                // The file path is wrapped in quotes so that a directory containing spaces still
                // arrives as one argument.
                IChildProcess childProcess = processRunner.PrepareChildProcess(executablePath)
                                                          .WithArguments(@"--report-converter-id", $"\"47EAC011-B98C-46FA-B38B-A4EED5D2C867\"", @"--report-file", $"\"{tempFilePath}\"")
                                                          .WithStdOutReader((_, args) => {
                                                              // Runs on the reader's callback while the loop below
                                                              // reads the builder; a null line is stored as an
                                                              // empty line.
                                                              processOutput.AppendLine(args.Data ?? "");
                                                          }).Start();
                // Polls every 200 ms until the output shows an exception or the completion marker.
                // Exiting without printing either ends the loop with an error one poll later, so
                // output still on its way from the exited process is read first.
                var wasConverterRunning = true;
                // The loop is left only by the marker, by an exception or by cancellation; the
                // check after the loop tells the last case apart.
                while(ct.IsCancellationRequested == false)
                {
                    await Task.Delay(this.waitTime, ct);
                    var isConverterRunning = childProcess.IsRunning;
                    this.logger.DebugFormat("Is report converter running: {0}", isConverterRunning);
                    var earlyOutputCompletedReport = processOutput.ToString();
                    if(this.logger.IsDebugEnabled)
                    {
                        this.logger.DebugFormat("Process output of converter: {0}", earlyOutputCompletedReport);
                    }
                    // Checked before the marker, so output holding both "Exception" and
                    // "--completed-report" throws instead of finishing.
                    if(earlyOutputCompletedReport.Contains("Exception"))
                    {
                        this.logger.ErrorFormat("Error output of converter: {0}", earlyOutputCompletedReport);
                        throw new Exception(earlyOutputCompletedReport);
                    }
                    if(earlyOutputCompletedReport.Contains("--completed-report"))
                    {
                        this.logger.DebugFormat("Report finished marker read. Stopping sub-process.");
                        break;
                    }
                    if(!isConverterRunning && !wasConverterRunning)
                    {
                        throw new Exception("Report converter exited without completing the conversion.");
                    }
                    wasConverterRunning = isConverterRunning;
                }
            }
            
            // Reached after a normal break too, so cancellation that arrives just after the marker
            // still aborts before the file is read.
            ct.ThrowIfCancellationRequested();                        

            // The converter is expected to have overwritten the input file with the converted
            // report in Base64; otherwise this returns the original design unchanged.
            var generatedConvertedReportFileContentAsBase64 = await File.ReadAllTextAsync(tempFilePath, ct);
            // A failed delete is only logged, because the converted content is already held in
            // memory.
            try
            {
                File.Delete(tempFilePath);
            }
            catch(Exception e)
            {
                this.logger.Error("Could not delete temp file of report conversion.", e);
            }

            return new MemoryStream(Convert.FromBase64String(generatedConvertedReportFileContentAsBase64));
        }
        catch(Exception ex)
        {
            this.logger.Error( "Could not convert the given report file.", ex);
            this.logger.ErrorFormat("DevExpress report conversion output: {0}", processOutput.ToString());
            // The inner exception keeps the original cause, while the message carries the
            // converter's full output.
            throw new Exception(processOutput.ToString(), ex);
        }
    }

    /// <summary>
    /// 24 non-zero random bytes give 32 Base64 characters with no padding. Adding "_", a
    /// 36-character GUID and ".TempReport" makes an 80-character name. '+' and '/' are replaced
    /// because '/' would act as a path separator.
    /// </summary>
    private static string GetRandomFileName()
    {
        byte[] randomBytes = new byte[24];
        RandomNumberGenerator.Create().GetNonZeroBytes(randomBytes);

        string randomStringBase64 = Convert.ToBase64String(randomBytes);
        var    fileName           = $"{randomStringBase64}_{Guid.NewGuid()}.TempReport";

        return fileName.Replace('=', '_')
                       .Replace('+', '_')
                       .Replace('/', '_');
    }
}
