/*
 * Runs ReportConverterMain on a temporary report file that holds a base64-encoded XML layout. It
 * checks that a run with the expected converter id rewrites the file, still in base64, with the
 * controls kept. A run with any other id must throw and leave the file's bytes as they were. Each
 * test deletes its temp file in finally.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ReportConverter.Startup;
using Xunit;

public class ReportConverterTests
{
    /// <summary>
    /// A minimal report layout with a report, a detail band and a single labelled control, so the
    /// rewritten output can be searched for that control.
    /// </summary>
    private const string Layout = "<control type=\"DevExpress.XtraReports.UI.XtraReport\" name=\"R\"><control type=\"DevExpress.XtraReports.UI.DetailBand\" name=\"Detail\" bounds=\"0,0,650,100\"><control type=\"DevExpress.XtraReports.UI.XRLabel\" name=\"l1\" text=\"Hello\" bounds=\"10,10,100,20\" /></control></control>";

    [Fact]
    public async Task Converter_rewrites_the_report_file_with_the_xml_layout()
    {
        var file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, Convert.ToBase64String(Encoding.UTF8.GetBytes(Layout)));
            // The fixed converter id is passed as a command-line argument, along with the file to
            // convert in place.
            await new ReportConverterMain().StartAsync(new[] { "--report-converter-id", "47EAC011-B98C-46FA-B38B-A4EED5D2C867", "--report-file", file }, CancellationToken.None);
            var xml = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file)));
            Assert.Contains("name=\"l1\" text=\"Hello\"", xml);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public async Task Converter_refuses_to_run_without_the_callers_id()
    {
        var file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, Convert.ToBase64String(Encoding.UTF8.GetBytes(Layout)));
            // ThrowsAsync<Exception> matches only the exact Exception type. A random id must fail
            // with exactly that type.
            await Assert.ThrowsAsync<Exception>(() => new ReportConverterMain().StartAsync(new[] { "--report-converter-id", Guid.NewGuid().ToString(), "--report-file", file }, CancellationToken.None));
            // The file is compared with the original base64 text, which shows that a refused run
            // writes nothing.
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(Layout)), File.ReadAllText(file));
        }
        finally { File.Delete(file); }
    }
}
