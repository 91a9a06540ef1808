/*
 * Spectro server client state that stores nothing itself: each property reads and writes the
 * injected keeper, so instances sharing a keeper see the same values. InitAsync fills the
 * platform, secret, server URL and IoT hub URI from local service settings; the two token
 * properties change only when callers set them.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Biz.AppState.SpectroServer
{
    public class WebPlatformSpectroClientState : IWebPlatformSpectroClientState
    {
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Holds the actual values; this class only forwards to it.
        /// </summary>
        private readonly WebPlatformSpectroClientStateKeeper webPlatformSpectroClientStateKeeper;

        public WebPlatformSpectroClientState(IObjectFactory objectFactory, WebPlatformSpectroClientStateKeeper webPlatformSpectroClientStateKeeper)
        {
            this.objectFactory = objectFactory;
            this.webPlatformSpectroClientStateKeeper = webPlatformSpectroClientStateKeeper;
        }

        /// <summary>
        /// Until it runs, the four settings-backed properties read as the keeper's empty defaults.
        /// </summary>
        public async Task InitAsync(CancellationToken ct = default)
        {
            var svc = objectFactory.Create<ILocalServiceSettingsReadService>();
            var svcs = await svc.GetSpectroServerSettingsAsync(ct);
            // A null settings object or null field becomes "", so e.g. having no stored settings
            // clears all four values, including ones set earlier, while the tokens keep theirs.
            this.SpectroPlatform = svcs?.SpectroPlatform ?? "";
            this.SpectroPlatformSecret = svcs?.SpectroPlatformSecret ?? "";
            this.SpectroServerUrl = svcs?.SpectroServerUrl ?? "";
            this.IotHubUri = svcs?.IotHubUri ?? "";
        }

        public string SpectroPlatform
        {
            get => webPlatformSpectroClientStateKeeper.SpectroPlatform;
            set => webPlatformSpectroClientStateKeeper.SpectroPlatform = value;
        }

        public string SpectroPlatformSecret
        {
            get => webPlatformSpectroClientStateKeeper.SpectroPlatformSecret;
            set => webPlatformSpectroClientStateKeeper.SpectroPlatformSecret = value;
        }

        /// <summary>
        /// Not touched by InitAsync; whatever a caller stores stays in the keeper.
        /// </summary>
        public string SpectroServerToken
        {
            get => webPlatformSpectroClientStateKeeper.SpectroServerToken;
            set => webPlatformSpectroClientStateKeeper.SpectroServerToken = value;
        }

        public string SpectroServerRefreshToken
        {
            get => webPlatformSpectroClientStateKeeper.SpectroServerRefreshToken;
            set => webPlatformSpectroClientStateKeeper.SpectroServerRefreshToken = value;
        }

        public string SpectroServerUrl
        {
            get => webPlatformSpectroClientStateKeeper.SpectroServerUrl;
            set => webPlatformSpectroClientStateKeeper.SpectroServerUrl = value;
        }

        public string IotHubUri
        {
            get => webPlatformSpectroClientStateKeeper.IotHubUri;
            set => webPlatformSpectroClientStateKeeper.IotHubUri = value;
        }
    }
}
