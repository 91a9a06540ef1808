/*
 * Settable spectro server settings; with no constructor, each string stays null until it is
 * assigned.
 */
namespace Selratia.Domain.Tuples;

public class SpectroServerSettingsDto
{
    public string SpectroPlatform { get; set; }
    public string SpectroPlatformSecret { get; set; }
    public string SpectroServerUrl { get; set; }
    public string IotHubUri { get; set; }
    public string EMeasDownloadPathAuthority { get; set; }
    public string EMeasDownloadAbsolutePath { get; set; }
    public string EMeasDownloadFileName { get; set; }
}
