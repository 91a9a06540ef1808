/*
 * Exports samples as a tab-separated ArtPro color book. Each sample's Lab value is converted to
 * CMYK through a LittleCMS transform that the caller supplies. The worker method writes a fixed
 * header and four fixed process separations, then one line of CMYK values for each sample. Both
 * public entry points call this worker: the synchronous one has no progress reporting or
 * cancellation, and the async one runs it on a started task. The writer closes the target stream
 * when it finishes.
 */
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Icc.Abstractions.Interfaces;
using System.Runtime.CompilerServices;


namespace Selratia.Services.ImportExport.Esko;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ColorBookExporter : IColorBookExporter
{
    /// <summary>
    /// This is the LittleCMS wrapper that applies the Lab-to-CMYK transform to each sample.
    /// </summary>
    private readonly ILcms littleCms;

    public ColorBookExporter(ILcms littleCms)
    {
        this.littleCms = littleCms;
    }
    public string Version()
    {
        Console.WriteLine("ColorBookExporter Version:0.0");
        return "0.0";
    }

    /// <summary>
    /// Writes the whole book in one pass. Progress is reported after each sample, and cancellation
    /// is checked before the first write and after each sample.
    /// </summary>
    private void DoWriteColorBookToStream(string bookName, ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        Console.WriteLine("ColorBookExporter WriteColorBookToStream: " + bookName + " samples:" + samples.Count);

        if (cancellationToken.IsCancellationRequested) { Console.WriteLine("! ColorBookExporter already Canceled!"); cancellationToken.ThrowIfCancellationRequested(); }

        // The writer does not set leaveOpen, so closing it at the end or on cancellation also
        // closes the caller's stream.
        StreamWriter streamWriter = new(stream);
        // The light is fixed to D50 with a 2° observer; the comment further down expects the
        // transform to match this illuminant.
        var light = lightFactory.GetInstance(Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.R4001031, Selratia.Domain.Constants.StdIlluminantObserver.D50TwoDegree, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown);

        streamWriter.WriteLine("ArtPro Color Book File v1.0");
        // The header rows are padded with fixed runs of tabs, and the Height row always carries 7.
        streamWriter.WriteLine("Name" + "\t\t\t\t\t" + bookName + "\t\t" + "Cyvavo Ltd" + "\t\t\t\t");
        streamWriter.WriteLine("#Colors" + "\t\t\t\t\t" + samples.Count + "\t\t\t\t\t\t\t");
        streamWriter.WriteLine("Height" + "\t\t\t\t\t" + "7" + "\t\t\t\t\t\t\t");
        streamWriter.WriteLine("CMYK" + "\t\t\t\t\t\t\t\t\t\t\t\t");
        streamWriter.WriteLine("RGB" + "\t\t\t\t\t\t\t\t\t\t\t\t");
        streamWriter.WriteLine("");

        // These four separation rows are written unchanged for every book, whatever the samples
        // are.
        streamWriter.WriteLine("Separation" + "\t" + "Cyan" + "\t" + "15" + "\t0\t100\t0\t0\t0\t0\t140\t220");
        streamWriter.WriteLine("Separation" + "\t" + "Magenta" + "\t" + "75" + "\t0\t0\t100\t0\t0\t200\t0\t100");
        streamWriter.WriteLine("Separation" + "\t" + "Yellow" + "\t" + "0" + "\t0\t0\t0\t100\t0\t250\t230\t0");
        streamWriter.WriteLine("Separation" + "\t" + "Black" + "\t" + "45" + "\t0\t0\t0\t0\t100\t15\t15\t15");
        streamWriter.WriteLine("");

        var i = 0;
        var max = samples.Count();

        foreach (var sample in samples)
        {
            // A missing L, a or b component is treated as 0 for both the color calculation and the
            // transform.
            var l = sample.L ?? 0;
            var A = sample.a ?? 0;
            var B = sample.b ?? 0;
            colorCoordinateCalculator.ColorCoordFromLab(l, A, B, light);
            //LittleCMS labToCmykTransform must match the lab values (e.g its illuminant)
            double[] labColor = [l, A, B];
            double[] cmyk = [];
            // The output is read as four channels in the order C, M, Y, K, so the transform must
            // produce CMYK output.
            littleCms.CmsDoTransform(labToCmykTransform, labColor, out cmyk);
            var c = cmyk[0];
            var m = cmyk[1];
            var y = cmyk[2];
            var k = cmyk[3];
            Console.WriteLine("ColorBookExporter Sample:" + sample.Name + " " + c.ToString() + " " + m.ToString() + " " + y.ToString() + " " + k.ToString() + "; " + l.ToString() + " " + A.ToString() + " " + B.ToString());

            // Values are formatted in the current culture with at most two decimals. For example,
            // 5.0 prints as 5 and 0.126 prints as 0.13, after the sample name.
            streamWriter.WriteLine("DALTELIX {4}\t{0:##0.##}\t{1:##0.##}\t{2:##0.##}\t{3:##0.##}", c, m, y, k, sample.Name);
            i++;
            // Progress counts processed samples against the collection's count. For example, the
            // third of ten samples reports 3 of 10.
            progress?.Report(new ProgressInformation($"Ink Book exporter: sample: {sample.Name}", Selratia.Domain.Constants.ProgressInfoType.Ok, currentProgress: i, progressMaximum: max));
            //{0:##0.##} a placeholder string where variables are inserted later on.
            //\t - tab
            //## - 2 digits
            //. - a decimal separator
            //## - 2 digits after decimal separator
            //{x} - x is index of replaced string

            if (cancellationToken.IsCancellationRequested)
            {
                Console.WriteLine("! ColorBookExporter Canceled!");
                // Closing before throwing flushes the lines written so far and closes the stream,
                // so the output is a partial book.
                streamWriter.Close();
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        streamWriter.Close();
    }

    public void WriteColorBookToStream(string bookName, ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory)
    {
        // This path passes no progress reporter and uses the default token, so it cannot be
        // canceled.
        DoWriteColorBookToStream(bookName, samples, stream, labToCmykTransform, colorCoordinateCalculator, lightFactory);
    }

    public async Task WriteColorBookToStreamAsync(string bookName, ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory,
        IProgress<ProgressInformation>? progress, CancellationToken cancellationToken = default)
    {
        // The task is created unstarted and then started explicitly, so the worker runs on the
        // thread pool; its exceptions, including cancellation, surface at the await.
        var task = new Task(() => DoWriteColorBookToStream(bookName, samples, stream, labToCmykTransform, colorCoordinateCalculator, lightFactory, progress, cancellationToken));

        Console.WriteLine("WriteColorBookToStreamAsync Start");
        task.Start();
        Console.WriteLine("WriteColorBookToStreamAsync Started {0}", task.Id);
        // Continuing on the captured context brings control back to the caller's synchronization
        // context after the export finishes.
        await task.ConfigureAwait(true);
    }
}
