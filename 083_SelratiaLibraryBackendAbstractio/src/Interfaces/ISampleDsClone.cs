namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Interface for cloning samples with derivative data for measurements (to prepare cross sectional comparison)
/// </summary>
public interface ISampleDsClone
{
    /// <summary>
    /// Clones all samples with derivative data, and returns a stringified version of the xml.
    /// </summary>
    string CloneSamples(List<Guid> sampleOids, string clipboardKey, OverrideFatalError sampleCopyErrorHandler);
}
