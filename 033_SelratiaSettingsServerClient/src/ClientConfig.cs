/*
 * Holds the settings-server client's credentials and endpoints. Authority inserts TenantId into a
 * login-authority template using invariant culture, and IsComplete reports whether the four values
 * used for token acquisition are all set.
 */
using System.Globalization;

namespace Selratia.SettingsServer.Client
{
    public class ClientConfig
    {
        private const string Instance = "https://login.microsoftonline.com/{0}";

        public string? ClientId { get; set; }

        public string? ClientSecret { get; set; }

        public string? TenantId { get; set; }

        public string? ApplicationUriScope { get; set; }

        public string? ApplicationUri { get; set; }

        public string? ApiKey { get; set; }

        public string Authority =>
            string.Format(CultureInfo.InvariantCulture, Instance, TenantId);

        public bool IsComplete =>
            ClientId != null && ClientSecret != null && TenantId != null && ApplicationUriScope != null;
    }
}
