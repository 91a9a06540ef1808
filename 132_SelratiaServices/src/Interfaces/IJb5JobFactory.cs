using Selratia.Domain;
using Selratia.Services.ImportExport.Jb5;
using Selratia.Services.ImportExport.Jb5.Model;

namespace Selratia.Services.Interfaces;

/// <summary>
/// Defines a factory for creating JB5 job descriptors.
/// </summary>
public interface IJb5JobFactory
{
    /// <summary>
    /// Gets the JB5 version.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>The JB5 version.</returns>
    Jb5Version GetJb5Version(byte[] data);

    /// <summary>
    /// Creates a JB5 job descriptor from a stream.
    /// </summary>
    /// <param name="jb5Stream">The JB5 stream.</param>
    /// <param name="jobName">The job name.</param>
    /// <param name="serialisationPath">The serialization path.</param>
    /// <param name="defaultJb5SpectrumCondition">The default JB5 spectrum condition.</param>
    /// <param name="progress">The progress.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The JB5 descriptor.</returns>
    public Jb5Descriptor CreateFromStream(
        Stream jb5Stream,
        string jobName,
        string serialisationPath,
        Jb5SpectrumCondition defaultJb5SpectrumCondition,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken);

    /// <summary>
    /// Creates a JB5 job descriptor from a byte array.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="jobName">The job name.</param>
    /// <param name="serialisationPath">The serialization path.</param>
    /// <param name="defaultJb5SpectrumCondition">The default JB5 spectrum condition.</param>
    /// <param name="progress">The progress.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The JB5 descriptor.</returns>
    public Jb5Descriptor CreateFromByteArray(
        byte[] data,
        string jobName,
        string serialisationPath,
        Jb5SpectrumCondition defaultJb5SpectrumCondition,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken);
}
