/*
 * Plain holder for six Spectro strings, each starting empty; internal accessors hide them from
 * other assemblies, which reach them via WebPlatformSpectroClientState.
 */
namespace Selratia.Biz.AppState.SpectroServer
{
    public class WebPlatformSpectroClientStateKeeper
    {
        public WebPlatformSpectroClientStateKeeper() { }

        internal string SpectroPlatform { get; set; } = "";

        internal string SpectroPlatformSecret { get; set; } = "";

        internal string SpectroServerToken { get; set; } = "";

        internal string SpectroServerRefreshToken { get; set; } = "";

        internal string SpectroServerUrl { get; set; } = "";

        internal string IotHubUri { get; set; } = "";
    }
}
