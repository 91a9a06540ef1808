/*
 * Setting names produced with nameof, so each string always matches its member name exactly.
 */
namespace Selratia.Domain.Constants;

public static class SpectroServerConstants
{
    public const string SpectroPlatform = nameof(SpectroPlatform);
    public const string SpectroPlatformSecret = nameof(SpectroPlatformSecret);
    public const string SpectroServerUrl = nameof(SpectroServerUrl);

    public const string IotHubUri = nameof(IotHubUri);

}
