/*
 * Exports samples as a tab-separated ArtPro ink table. For each sample it writes CMYK values
 * converted through a LittleCMS Lab-to-CMYK transform, RGB values from the color coordinate
 * calculator, and the original Lab values. The private worker writes the header and then one line
 * per sample, reporting progress and checking cancellation after each one. The synchronous entry
 * point calls the worker with neither progress nor cancellation, while the async one runs it on a
 * started task. Closing the writer also closes the caller's stream.
 */
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Icc.Abstractions.Interfaces;
using System.Runtime.CompilerServices;


namespace Selratia.Services.ImportExport.Esko;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class InkBookExporter : IInkBookExporter
{
    private ILcms littleCms;

    public InkBookExporter(ILcms littleCms)
    {
        this.littleCms = littleCms;
    }
    public string Version()
    {
        Console.WriteLine("InkBookExporter Version:0.0");
        return "0.0";
    }
    /// <summary>
    /// Each sample's Lab value feeds two calculations: the color calculator gives the RGB columns,
    /// and the LittleCMS transform gives the CMYK columns.
    /// </summary>
    private void DoWriteInkBookToStream(string bookName, ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        Console.WriteLine("InkBookExporter WriteInkBookToStream: " + bookName + " samples:" + samples.Count);

        // A token that is already canceled stops the export before the writer is created or
        // anything is written.
        if (cancellationToken.IsCancellationRequested) { Console.WriteLine("! InkBookExporter already Canceled!"); cancellationToken.ThrowIfCancellationRequested(); }

        // The writer is created without leaveOpen, so Close at the end or on cancellation also
        // closes the stream passed in.
        StreamWriter streamWriter = new(stream);
        var light = lightFactory.GetInstance(Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.R4001031, Selratia.Domain.Constants.StdIlluminantObserver.D50TwoDegree, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown);

        streamWriter.WriteLine("Artpro Ink Table File v1.0");
        streamWriter.WriteLine("Name" + "\t\t\t\t\t" + bookName + "\t\t" + "Cyvavo Ltd" + "\t\t\t\t");
        streamWriter.WriteLine("#Colors" + "\t\t\t\t\t" + samples.Count + "\t\t\t\t\t\t\t");
        streamWriter.WriteLine("Height" + "\t\t\t\t\t" + "7" + "\t\t\t\t\t\t\t");
        streamWriter.WriteLine("CMYK" + "\t\t\t\t\t\t\t\t\t\t\t\t");
        streamWriter.WriteLine("RGB" + "\t\t\t\t\t\t\t\t\t\t\t\t");
        // Unlike the color book, the ink table declares a LAB column group and ends the header
        // with a line holding one tab.
        streamWriter.WriteLine("LAB" + "\t\t\t\t\t\t\t\t\t\t\t\t");
        streamWriter.WriteLine("\t");

        var i = 0;
        var max = samples.Count();
        foreach (var sample in samples)
        {
            // A null Lab component becomes 0 before both the RGB calculation and the CMYK
            // transform.
            var l = sample.L ?? 0;
            var A = sample.a ?? 0;
            var B = sample.b ?? 0;
            // The calculation uses the fixed D50, 2° light, and its R, G and B values go straight
            // into the output line.
            var colorCoord = colorCoordinateCalculator.ColorCoordFromLab(l, A, B, light);
            //LittleCMS labToCmykTransform must match the lab values (e.g its illuminant)
            double[] labColor = [l, A, B];
            double[] cmyk = [];
            // The transform result is indexed 0 to 3, so it must yield four channels.
            littleCms.CmsDoTransform(labToCmykTransform, labColor, out cmyk);
            var c = cmyk[0];
            var m = cmyk[1];
            var y = cmyk[2];
            var k = cmyk[3];
            Console.WriteLine("InkBookExporter Sample:" + sample.Name + " " + c.ToString() + " " + m.ToString() + " " + y.ToString() + " " + k.ToString() + "; " + l.ToString() + " " + A.ToString() + " " + B.ToString());

            // The name is written without a line break, so it and the formatted values that follow
            // form a single line.
            streamWriter.Write("DALTELIX " + sample.Name);
            // After two fixed columns, CMYK and Lab are written with at most two decimals and RGB
            // is rounded to whole numbers in the current culture. For example, an R of 127.6
            // prints as 128.
            streamWriter.WriteLine("\t45\t0\t" + "{0:##0.##}" + "\t" + "{1:##0.##}" + "\t" + "{2:##0.##}" + "\t" + "{3:##0.##}" + "\t" + "{4:##0}" + "\t" + "{5:##0}" + "\t" + "{6:##0}" + "\t" + "{7:##0.##}" + "\t" + "{8:##0.##}" + "\t" + "{9:##0.##}", c, m, y, k, colorCoord.R, colorCoord.G, colorCoord.B, l, A, B);
            //{0:##0.##} a placeholder string where variables are inserted later on.
            //\t - tab
            //## - 2 digits
            //. - a decimal separator
            //## - 2 digits after decimal separator
            //{x} - x is index of replaced string
            i++;
            // The current count goes from 1 to the sample count, so the last report equals the
            // maximum.
            progress?.Report(new ProgressInformation($"Ink Book exporter: sample: {sample.Name}", Selratia.Domain.Constants.ProgressInfoType.Ok, currentProgress: i, progressMaximum: max));
            if (cancellationToken.IsCancellationRequested)
            {
                Console.WriteLine("! InkBookExporter Canceled!");
                // Closing before the cancellation exception keeps the lines written so far and
                // closes the stream.
                streamWriter.Close();
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        streamWriter.Close();
    }
    public void WriteInkBookToStream(string bookName, ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory)
    {
        // Without a token or progress reporter, this call always runs to the end or to an
        // exception.
        DoWriteInkBookToStream(bookName, samples, stream, labToCmykTransform, colorCoordinateCalculator, lightFactory);
    }
    public async Task WriteInkBookToStreamAsync(string bookName, ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory, IProgress<ProgressInformation>? progress, CancellationToken cancellationToken = default)
    {
        // The lambda captures every argument; the worker runs only after Start and not at
        // construction.
        var task = new Task(() => DoWriteInkBookToStream(bookName, samples, stream, labToCmykTransform, colorCoordinateCalculator, lightFactory, progress, cancellationToken));

        Console.WriteLine("WriteInkBookToStreamAsync Start");
        task.Start();
        Console.WriteLine("WriteInkBookToStreamAsync Started {0}", task.Id);

        // Awaiting the task rethrows any worker exception, including OperationCanceledException,
        // to the caller.
        await task.ConfigureAwait(true);
    }
}
