using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;

using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using System.Threading.Tasks;
using Selratia.Icc.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Writes samples as an Adobe Swatch Exchange color book.
    /// </summary>
    public interface IColorBookExporter
    {
        /// <summary>
        /// Wrties the samples of the given folder to a color book Adobe Swatch Exchange format
        /// The exported samples include spot colors and process mixed colors.
        /// </summary>
        /// <param name="bookName">Color book name</param>
        /// <param name="samples">The samples</param>
        /// <param name="stream">Output Stream</param>
        /// <param name="labToCmykTransform">Lab to Cmyk transformed</param>
        /// <param name="colorCoordinateCalculator">ColorCoordinateCalculator</param>
        /// <param name="lightFactory">LightFactory</param>
        /// <param name="progress">optional progress notifications</param>
        /// <param name="cancellationToken">optional cancellationToken</param>
        /// <returns>A task resolving when the sample book was written</returns>
        Task WriteColorBookToStreamAsync(string bookName, System.Collections.Generic.ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Wrties the samples of the given folder to a color book Adobe Swatch Exchange format
        /// The exported samples include spot colors and process mixed colors.
        /// </summary>
        /// <param name="bookName">Color book name</param>
        /// <param name="samples">The samples</param>
        /// <param name="stream">Output Stream</param>
        /// <param name="labToCmykTransform">Lab to Cmyk transformed</param>
        /// <param name="colorCoordinateCalculator">ColorCoordinateCalculator</param>
        /// <param name="lightFactory">LightFactory</param>
        void WriteColorBookToStream(string bookName, System.Collections.Generic.ICollection<Sample> samples, Stream stream, ICmsHTransform labToCmykTransform, IColorCoordinateCalculator colorCoordinateCalculator, ILightFactory lightFactory);

        /// <summary>
        /// Version of the exporter
        /// </summary>
        /// <returns>Version string</returns>
        string Version();
    }
}
