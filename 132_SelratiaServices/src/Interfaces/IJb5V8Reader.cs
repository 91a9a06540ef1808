using Selratia.Domain;
using Selratia.Services.ImportExport.Jb5.Model;

namespace Selratia.Services.Interfaces
{
    /// <summary>
    /// Converts a JB5 v8 file.
    /// </summary>
    public interface IJb5V8Reader
    {
        /// <summary>
        /// Converts the JB5 data into a <see cref="Jb5Descriptor"/>.
        /// </summary>
        /// <param name="jobName">Name of the job.</param>
        /// <param name="data">The JB5 data.</param>
        /// <param name="defaultJb5SpectrumCondition">The default JB5 spectrum condition.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="debugSerialisationPath">The debug serialization path.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>The job descriptor.</returns>
        Jb5Descriptor Convert(
            string jobName,
            byte[] data,
            Jb5SpectrumCondition defaultJb5SpectrumCondition,
            IProgress<ProgressInformation> progress,
            string debugSerialisationPath,
            CancellationToken ct);
    }
}
